/*
 * Checks that a new CommonViewModel fills its anchor, background-music and template lists from
 * JSON saved in the settings store. The test writes one-item collections under numbered keys: 1 to
 * 12 for anchors and music, 1 to 13 for templates. Only then does it construct the model, because
 * the lists are read when the model is created. It then reads each list back by property name and
 * compares fields.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using Xunit;
using 语音合成助手.Common;
using 语音合成助手.Models;
using 语音合成助手.Utils;

namespace 语音合成助手.Tests
{
    public class CommonViewModelTests
    {
        /// <summary>
        /// Reads a property of the model by its name, such as "anchorDatas3", and casts it to T. An
        /// unknown name makes GetProperty return null, which fails the test with a
        /// NullReferenceException.
        /// </summary>
        private static T List<T>(CommonViewModel model, string name) => (T)typeof(CommonViewModel).GetProperty(name).GetValue(model);

        [Fact]
        public void PanelsFillFromTheSettingsCache()
        {
            var samples = new ObservableCollection<DubbingAnchorSampleModel>
            {
                new DubbingAnchorSampleModel("1", "开心样音", "开心", "happy", "http://s/1.wav", "tx_1", "智靖", "http://i/1.png", "../Assets/Images/Mood/happy.png"),
            };
            // Counts to 13 because templates have a thirteenth slot that anchors and music lack.
            for (int n = 1; n <= 13; n++)
            {
                if (n <= 12)
                {
                    var anchors = new ObservableCollection<DubbingAnchorModel>
                    {
                        new DubbingAnchorModel("tx_" + n, "主播" + n, "1", "http://a/" + n, "desc", "", "", "1", "1", "zh", "", "http://i/" + n, "", "0", n == 1 ? samples : null),
                    };
                    UserInfo.UpdateSettingString("AnchorDatas" + n, JsonConvert.SerializeObject(anchors));
                    var tracks = new ObservableCollection<BackgroundMusicModel> { new BackgroundMusicModel("" + n, "音乐" + n, "http://m/" + n) };
                    UserInfo.UpdateSettingString("BackgroundMusicDatas" + n, JsonConvert.SerializeObject(tracks));
                }
                var templates = new ObservableCollection<TemplateModel> { new TemplateModel("模板" + n, "文案" + n) };
                UserInfo.UpdateSettingString("TemplateDatas" + n, JsonConvert.SerializeObject(templates));
            }

            // Constructed after every key has been written, so the constructor finds the seeded
            // data.
            var model = new CommonViewModel();

            for (int n = 1; n <= 13; n++)
            {
                if (n <= 12)
                {
                    // Assert.Single fails on an empty list or on extra items, so missing or
                    // leftover data also shows up.
                    var anchor = Assert.Single(List<ObservableCollection<DubbingAnchorModel>>(model, "anchorDatas" + n));
                    Assert.Equal(("tx_" + n, "主播" + n, "http://a/" + n), (anchor.id, anchor.name, anchor.url));
                    var track = Assert.Single(List<ObservableCollection<BackgroundMusicModel>>(model, "backgroundMusicDatas" + n));
                    Assert.Equal(("音乐" + n, "http://m/" + n), (track.name, track.url));
                }
                var template = Assert.Single(List<ObservableCollection<TemplateModel>>(model, "templateDatas" + n));
                Assert.Equal(("模板" + n, "文案" + n), (template.title, template.text));
            }
            var sample = Assert.Single(model.anchorDatas1[0].samples);
            Assert.Equal(("开心", "happy", "http://s/1.wav", "智靖"), (sample.name, sample.style, sample.url, sample.anchorName));
            // The pause choices are fixed, and their order matters: nine entries running from 0.1
            // to 10 seconds.
            Assert.Equal(new[] { "0.1秒", "0.2秒", "0.3秒", "0.5秒", "1秒", "2秒", "3秒", "5秒", "10秒" }, model.insertPauseDatas);
        }
    }
}
