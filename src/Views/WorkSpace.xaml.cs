/*
 * Runs the text-to-speech workspace. The user edits text and inserts bracket markup for pauses,
 * the 儿 suffix and chosen pinyin. The anchor, background music and incoming text arrive through
 * static Delegate_* events, and the last anchor is restored from user settings on load. Preview
 * (PrePlay) synthesizes one frame, plays it and synthesizes the next while it plays; PlayStopped
 * then advances playback frame by frame. ShowSynth synthesizes every frame, gets one combined URL
 * when there is more than one frame, and passes the result on through Delegate_TransferData. All
 * of these paths share the static splitData and the isEmotionAnchor flag.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Newtonsoft.Json.Linq;
using 语音合成助手.Api;
using 语音合成助手.Common;
using 语音合成助手.Models;
using 语音合成助手.Utils;

namespace 语音合成助手.Views
{
    /// <summary>
    /// workspace.xaml 的交互逻辑
    /// </summary>
    public partial class WorkSpace : UserControl
    {
        /// <summary>
        /// When true, Synth, ShowSynth and the SVIP checks use dubbingAnchorSampleModel; when false
        /// they use dubbingAnchorModel. Each anchor event sets it.
        /// </summary>
        bool isEmotionAnchor = false;
        /// <summary>
        /// The anchor in use until an anchor event or the restored setting in WorkSpace_Loaded
        /// replaces it.
        /// </summary>
        DubbingAnchorModel dubbingAnchorModel = new DubbingAnchorModel(
            "tx_101018",
            "智靖",
            "1",
            "https://cdn.voice.example/audio/voicepersion/tx_101018_i.mp3",
            "大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",
            null,
            null,
            "1",
            "1,10,12",
            "zh",
            "低音炮,有磁性",
            "https://cdn.voice.example/app/anchor_icon1/man_153.png",
            null,
            "0",
            null,
            false,
            "0",
            "0"
        );
        DubbingAnchorSampleModel dubbingAnchorSampleModel;
        public BackgroundMusicModel backgroundMusicModel;
        /// <summary>
        /// Static, so every WorkSpace instance shares it. Each preview, audition or synth run
        /// replaces it, and PlayStopped reads whatever split is current to decide the next frame.
        /// </summary>
        private static SplitDataModel splitData;
        /// <summary>
        /// Updated by Text_SelectionChanged and read by RhoticAccent, PolyphonicWord,
        /// SelectedPinyin and AuditionSentence.
        /// </summary>
        String selectedText = "";

        /// <summary>
        /// Found once, when the control is built, among the application's open windows; it is null
        /// if no MainWindow exists at that moment.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public WorkSpace()
        {
            InitializeComponent();
            DataContext = new Common.CommonViewModel();
            // A value of "1" resets the buttons to idle and stops the background music; any other
            // value treats one frame as finished and lets PlayStopped move to the next.
            Delegate_PlayStopped.Get += current =>
            {
                if ("1" == current)
                {
                    ChangePlayStatus("-1");
                    NAudioBgmPlayerUtil.Instance.DisPose();
                }
                else
                {
                    //一轮播放结束，准备下一轮
                    PlayStopped();
                }
            };
            // The subscriptions and the restore are done on Loaded, when the named elements such
            // as anchorIcon and anchorName exist.
            Loaded += WorkSpace_Loaded;
        }
        private void WorkSpace_Loaded(object sender, RoutedEventArgs e)
        {
            //监听主播切换事件，添加到界面上
            Delegate_DubbingAnchor.Get += dubbingAnchorModel_ =>
            {
                // A regular anchor clears the emotion flag, so synthesis goes back to
                // dubbingAnchorModel.
                dubbingAnchorModel = dubbingAnchorModel_;
                isEmotionAnchor = false;
                anchorIcon.ImageSource = new BitmapImage(new Uri(dubbingAnchorModel_.icon, UriKind.Absolute));
                anchorName.Text = dubbingAnchorModel_.name;
                anchorName.ToolTip = dubbingAnchorModel_.name;
            };
            Delegate_DubbingAnchorSample.Get += dubbingAnchorSampleModel_ =>
            {
                dubbingAnchorSampleModel = dubbingAnchorSampleModel_;
                // A sample (emotion) anchor sets the flag, so Synth sends its id, degree and
                // style; the label shows anchorName-name.
                isEmotionAnchor = true;
                anchorIcon.ImageSource = new BitmapImage(new Uri(dubbingAnchorSampleModel_.icon, UriKind.Absolute));
                anchorName.Text = dubbingAnchorSampleModel_.anchorName+"-"+ dubbingAnchorSampleModel_.name;
                anchorName.ToolTip = dubbingAnchorSampleModel_.anchorName + "-" + dubbingAnchorSampleModel_.name;
            };
            Delegate_BackgroundMusic.Get += backgroundMusicModel_ =>
            {
                backgroundMusicModel = backgroundMusicModel_;
                backgroundMusicName.Text = backgroundMusicModel_.name;
            };
            // Handled the same way as Delegate_BackgroundMusic: both set the model used by
            // SplitText for bgmUrl and update the label.
            Delegate_BackgroundMusic_.Get += backgroundMusicModel_ =>
            {
                backgroundMusicModel = backgroundMusicModel_;
                backgroundMusicName.Text = backgroundMusicModel_.name;
            };
            Delegate_Text.Get += text =>
            {
                this.text.Text = text;
                _mainWindow.checkedMenu_1();
            };
            //恢复我使用的最后一个主播
            string anchorId = UserInfo.GetSettingString("anchorId");
            string anchorName_ = UserInfo.GetSettingString("anchorName");
            // Both the stored id and the stored name must be non-empty; otherwise the default
            // anchor stays.
            if (anchorId == null || "" == anchorId || anchorName_ == null || "" == anchorName_)
            {
                return;
            }

            JObject result;
            try
            {
                // If parsing fails, the message is shown and the default anchor stays.
                result = JObject.Parse(UserInfo.GetSettingString("AnchorDatas"));
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
                // Without valid stored anchor data the default anchor is kept.
                return;
            }
            // An entry must match both the id and the name. Each match is applied in turn, so with
            // duplicates the last one wins; with no match the default stays.
            foreach (var item in ((JArray)result["anchors"]).Cast<JObject>()
                .Select(anchorData => new { anchor = anchorData["anchor"] })
                .Where(a => a.anchor["id"].ToString() == anchorId && a.anchor["name"].ToString() == anchorName_)
                .Select(a => new DubbingAnchorModel(a.anchor["id"].ToString(), a.anchor["name"].ToString(), a.anchor["vaild"].ToString(), a.anchor["url"].ToString(), a.anchor["desc"].ToString(), a.anchor["country"].ToString(), a.anchor["price"].ToString(), a.anchor["gender"].ToString(), a.anchor["type"].ToString(), a.anchor["lg"].ToString(), a.anchor["character"].ToString(), a.anchor["icon"].ToString(), a.anchor["tag"].ToString(), a.anchor["issvip"].ToString(), null, false, "0","0")))
            {
                dubbingAnchorModel = item;
                isEmotionAnchor = false;
                anchorIcon.ImageSource = new BitmapImage(new Uri(item.icon, UriKind.Absolute));
                anchorName.Text = item.name;
                anchorName.ToolTip = item.name;
            }
        }
        private void Text_SelectionChanged(object sender, RoutedEventArgs e)
        {
            selectedText = ((HandyControl.Controls.TextBox)sender).SelectedText;
        }
        private void InsertPause(object sender, RoutedEventArgs e)
        {
            InsertPausePopup.IsOpen = true;
        }
        private void SelectedPauseTime(object sender, RoutedEventArgs e)
        {
            String selectedPauseValue = ((FrameworkElement)sender).DataContext as string;
            // Inserts "[value]" at the caret without replacing any selection; for a DataContext of
            // "x" the text gains "[x]".
            this.text.Text = this.text.Text.Insert(this.text.SelectionStart, "[" + selectedPauseValue + "]");

            InsertPausePopup.IsOpen = false;
        }

        private void RhoticAccent(object sender, RoutedEventArgs e)
        {
            if (selectedText.Length == 1)
            {
                // Only a single selected character is accepted; for a selection "花" the selection
                // becomes "花[儿]".
                text.SelectedText = selectedText + "[儿]";
            }
            else
            {
                MessageBox.Show("请先指定内容，使用单字进行转化");
            }
        }
        private void PolyphonicWord(object sender, RoutedEventArgs e)
        {
            if (selectedText.Length == 1)
            {
                // A null result returns silently. A list with one reading also does nothing,
                // because the popup is shown only for more than one.
                var pinyinlist = PinyinHelper.GetPinYinArray(selectedText);
                if (pinyinlist == null)
                {
                    return;
                }

                if (pinyinlist.Count > 1)
                {
                    //多音字
                    this.PYItems.ItemsSource = pinyinlist;
                    // The popup grows by 35 per reading: with 3 readings the popup is 105 + 105 =
                    // 210 and the border is 200.
                    this.PinYinPopup.Height = 105 + pinyinlist.Count * 35;
                    this.PinYinBorder.Height = 95 + pinyinlist.Count * 35;
                    this.PinYinText.Text = "‘" + selectedText + "’";

                    this.PinYinPopup.IsOpen = true;
                }
            }
            else
            {
                MessageBox.Show("请先指定内容，使用单字进行识别");
            }
        }
        private void SelectedPinyin(object sender, RoutedEventArgs e)
        {
            var itemPinyin = sender as Button;
            if (itemPinyin != null)
            {
                string pinyin = itemPinyin.Content.ToString();
                this.PinYinPopup.IsOpen = false;
                // Replaces the selection with a bracket pair; selecting "行" and clicking "hang2"
                // gives "[行=hang2]".
                this.text.SelectedText = "[" + selectedText + "=" + pinyin + "]";

            }
        }

        /// <summary>
        /// 试听部分文本
        /// </summary>
        private async void AuditionSentence(object sender, RoutedEventArgs e)
        {
            // The checks run in order: a selection exists, login and SVIP, an audio device is
            // present, and length is at most 300 characters.
            if (selectedText.Length < 1)
            {
                MessageBox.Show("请先指定内容，进行试听", "");
                return;
            }
            //判断是否登录
            if (!CheckLoginAndSVip())
            {
                return;
            }
            //判断系统是否有可用音频设备
            if (!CheckAudioDevice())
            {
                return;
            }
            if (selectedText.Length > 300)
            {
                MessageBox.Show("试听文本不可超过300字");
                return;
            }
            ChangePlayStatus("0");
            // A one-frame split built from the filtered selection, with no task id and no
            // background music.
            splitData = new SplitDataModel(1,1,1,new string[] { FilterTextUtil.filterText(selectedText) }, new string[1] , "",  "","");
            if (!await Synth())
            {
                // On failure, Playing stops both players and returns the buttons to idle.
                Playing(null, null);
                return;
            }
            NAudioPlayerUtil.Instance.Play(splitData.urlArray[0], true);
            ChangePlayStatus("1");
        }

        private void Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ("" == this.text.Text)
            {
                textCount.Text = "0";
            }
            else
            {
                // The counter shows raw Text.Length, including any bracket markup.
                textCount.Text = this.text.Text.Length.ToString();
            }
        }
        /// <summary>
        /// 关闭提示框
        /// </summary>
        private void CloseNotify(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.notify.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void ClearText(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show("是否清空文本", "语音合成助手", MessageBoxButton.YesNo);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }
            this.text.Text = "";
            this.textCount.Text = "0";
        }
        /// <summary>
        /// 文本字数上限改变
        /// </summary>
        public void ChangeTextMaxLength(string status)
        {
            if ("1" == status)
            {
                // A status of "1" allows 10000 characters; any other value allows 5000.
                this.text.MaxLength = 10000;
                this.textMaxLength.Text = "10000";
            }
            else
            {
                this.text.MaxLength = 5000;
                this.textMaxLength.Text = "5000";
            }
        }
        /// <summary>
        /// 更改背景音乐
        /// </summary>
        public void BackgroundMusic_Change(BackgroundMusicModel backgroundMusicModel_)
        {
            this.backgroundMusicName.Text = backgroundMusicModel_.name;
            this.backgroundMusicModel = backgroundMusicModel_;
        }
        /// <summary>
        /// 清除背景音乐
        /// </summary>
        private void BackgroundMusic_Clear(object sender, RoutedEventArgs e)
        {
            this.backgroundMusicName.Text = "添加背景音乐";
            // The url is empty, so SplitText passes "" as bgmUrl and PrePlay starts no background
            // music.
            this.backgroundMusicModel = new BackgroundMusicModel("", "添加背景音乐", "");
            // The cleared model is also broadcast to all Delegate_BackgroundMusic subscribers,
            // including this control's own handler.
            Delegate_BackgroundMusic.Send = new BackgroundMusicModel("", "添加背景音乐", "");
            this.BackgroundMusic_StopPlayMusic();
        }
        /// <summary>
        /// 上传背景音乐
        /// </summary>
        private void BackgroundMusic_Upload(object sender, RoutedEventArgs e)
        {
            if (!CheckLoginAndVip())
            {
                return;
            }
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Title = "语音合成助手-选择音乐";
            openFileDialog.RestoreDirectory = true;
            // Only one file can be chosen, because only one piece of music is used.
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = "mp3文件|*.mp3";

            // ShowDialog returns a nullable bool; cancelling gives false and nothing is uploaded.
            if ((bool)openFileDialog.ShowDialog())
            {
                // The upload call runs synchronously between the two loading calls, so the UI
                // waits for it.
                _mainWindow.ShowLoadingUpload();
                string fileName = openFileDialog.FileName;
                // The name drops only the extension, so "my.song.mp3" becomes "my.song".
                string music_name = System.IO.Path.GetFileNameWithoutExtension(fileName);
                DateTime now = DateTime.Now;
                // The key holds the unpadded year, month and day plus the user id, "_" and the Unix
                // time in milliseconds, so no two uploads share a key.
                var url = AliyunOssUtil.upload("web2/music/" + now.Year + "/" + now.Month + "/" + now.Day + "/" + APP.UserId + "_" + DateTimeOffset.Now.ToUnixTimeMilliseconds() + ".mp3", fileName);
                _mainWindow.CloseLoadingUpload();
                backgroundMusicName.Text = music_name;
                backgroundMusicModel = new BackgroundMusicModel("", music_name, url.ToString());
                Delegate_BackgroundMusic.Send = new BackgroundMusicModel("", music_name, url.ToString());
            }
            // The voice player is stopped whether or not a file was chosen.
            this.BackgroundMusic_StopPlayMusic();
        }
        /// <summary>
        /// 停止播放背景音乐
        /// </summary>
        private void BackgroundMusic_Stop(object sender, RoutedEventArgs e)
        {
            this.BackgroundMusic_StopPlayMusic();
        }
        private void BackgroundMusic_StopPlayMusic()
        {
            // Only the voice player is disposed; the background music player is separate and is
            // untouched here.
            NAudioPlayerUtil.Instance.DisPose();
        }
        /// <summary>
        /// 点击配音
        /// </summary>
        private async void ShowSynth(object sender, RoutedEventArgs e)
        {
            // ShowSynth checks in this order: non-empty text, logged in, SVIP if the anchor needs
            // it, then an audio device.
            if ("" == text.Text)
            {
                MessageBox.Show("请输入配音内容");
                return;
            }
            //未登录
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                //打开登录窗口
                _mainWindow.ShowLoginPopup(null, null);
                return;
            }            
            // The same SVIP rule as CheckLoginAndSVip, except that a failure opens
            // showSvipSavePopup instead.
            if (isEmotionAnchor || "1" == dubbingAnchorModel.issvip)
            {
                //不是svip
                if ("1" != UserInfo.GetSettingString("isinsvip"))
                {
                    showSvipSavePopup.IsOpen = true;
                    return;
                }
            }

            //判断系统是否有可用音频设备
            if (!CheckAudioDevice())
            {
                return;
            }
            // Any running preview is stopped first, so the shared splitData can be replaced
            // safely.
            Playing(null, null);
            _mainWindow.ShowLoadingSynth();

            splitData = await this.SplitText();
            if (null == splitData)
            {
                Playing(null, null);
                _mainWindow.CloseLoadingSynth();
                return;
            }
            // Frames are synthesized one after another, and Synth reads currentSynthFrame each
            // time. For 3 frames, if the counter starts at 1, the loop requests frames 1, 2 and 3
            // (indexes 0 to 2), and any failure aborts the whole run.
            for (int i = 0; i < splitData.totalFrames; i++)
            {
                if (!await Synth())
                {
                    Playing(null, null);
                    _mainWindow.CloseLoadingSynth();
                    return;
                }
                splitData.currentSynthFrame++;
            }
            //合成后如果只有一个音频文件就不必再调用完整链接请求了
            if (1 == splitData.totalFrames)
            {
                //直接赋值
                splitData.intactUrl = splitData.urlArray[0];
            }
            else
            {
                //请求合成的合音频
                if (!await this.getIntactUrl())
                {
                    Playing(null,null);
                    _mainWindow.CloseLoadingSynth();
                    return;
                }
            }
            _mainWindow.CloseLoadingSynth();
            //在配音管理做好所有信息
            String anchorId = isEmotionAnchor ? dubbingAnchorSampleModel.id : dubbingAnchorModel.id;
            // For a sample anchor, only its anchorName is passed, without the sample's own name.
            String anchorName = isEmotionAnchor ? dubbingAnchorSampleModel.anchorName : dubbingAnchorModel.name;
            // The slider value is converted with Convert.ToInt32, which rounds a fractional value
            // to the nearest integer.
            int speechSpeed = Convert.ToInt32(this.speechSpeed.Value);
            // Hands anchor, speed, text and the final URL to subscribers through the static
            // delegate before the main window shows the synth page.
            Delegate_TransferData.Send = new TransferData(anchorId, anchorName, speechSpeed.ToString(), text.Text, splitData.intactUrl);
            _mainWindow.ShowSynth();
        }
        /// <summary>
        /// 获取完整音频链接
        /// </summary>
        private async Task<bool> getIntactUrl()
        {
            // The same fixed advance settings that Synth sends.
            var advance = new JObject
            {
                { "afterTextTime", "" },
                { "beforeTextTime", "" },
                { "loopTime", "-1" },
                { "musicEndTime", -1 },
                { "musicStartTime", 0 },
                { "musicVolumeRatio", "1" },
                { "textInterval", "1" },
                { "textVolumeRatio", "1" }
            };
            var request = new JObject
            {
                { "advance", advance },
                { "currentFrame", splitData.totalFrames - 1 },
                { "totalFrame", splitData.totalFrames },
                { "taskId", splitData.taskId }
            };
            JObject res = await RequestApi.ConnectAudio(request);
            if (null == res)
            {
                MessageBox.Show("获取完整音频失败，请重试！");
                return false;
            }
            // Only a null reply counts as failure; the returned intactOssUrl becomes the result
            // ShowSynth passes on.
            splitData.intactUrl = res["intactOssUrl"].ToString();
            return true;
        }

        /// <summary>
        /// 判断系统是否有可用音频设备
        /// </summary>
        public bool CheckAudioDevice()
        {
            using NAudio.CoreAudioApi.MMDeviceEnumerator enumerator = new NAudio.CoreAudioApi.MMDeviceEnumerator();
            using NAudio.CoreAudioApi.MMDeviceCollection mmDevices = enumerator.EnumerateAudioEndPoints(NAudio.CoreAudioApi.DataFlow.Render,NAudio.CoreAudioApi.DeviceState.Active);
            // Counts only active render (output) endpoints; recording devices do not count.
            if (mmDevices.Count > 0)
            {
                return true;
            }
            else
            {
                MessageBox.Show("系统暂无可用音频设备导致本次播放失败，建议检查耳机等设备是否接入、检查声卡驱动、重启客户端或重启电脑");
                return false;
            }
            
        }
        /// <summary>
        /// 对文本进行分段，用于合成
        /// </summary>
        private async Task<SplitDataModel> SplitText()
        {
            string oriText = FilterTextUtil.filterText(this.text.Text);
            // Text of 300 characters or fewer becomes one local frame without a server call;
            // longer text is split by RequestApi.SplitText.
            if (oriText.Length <= 300)
            {
                return new SplitDataModel(1, 1, 1, new string[] { oriText }, new string[1], "", backgroundMusicModel == null ? "" : backgroundMusicModel.url, "");
            }
            else
            {
                var reponse = await RequestApi.SplitText(new JObject
                {
                    { "text", oriText }
                });
                // Without a reply there is no split, and the caller stops.
                if (null == reponse)
                {
                    return null;
                }
                var totalFrames = (int)reponse["totalFrames"];
                // OfType<string> drops null entries, so this array can hold fewer items than
                // totalFrames.
                var serverUris = ((JArray)reponse["serverUri"]).Select(j => (string)j).OfType<string>().ToArray();
                // totalFrames empty slots, which Synth fills one frame at a time.
                var textArray = new string[totalFrames];
                var taskId = reponse["taskId"].ToString();
                // serverUris take the position that the short branch gives to its one-element text
                // array, and the empty textArray takes the position of its one-slot second array.
                return new SplitDataModel(
                    1,
                    1,
                    totalFrames,
                    serverUris,
                    textArray,
                    taskId,
                    backgroundMusicModel==null?"": backgroundMusicModel.url,
                    ""
                );
            }
        }
        /// <summary>
        /// Preview plays frame 1 as soon as it is synthesized and requests frame 2 while it plays;
        /// PlayStopped handles the rest.
        /// </summary>
        private async void PrePlay(object sender, RoutedEventArgs e)
        {
            if ("" == this.text.Text)
            {
                MessageBox.Show("请输入配音内容");
                return;
            }
            //判断是否登录
            if (!CheckLoginAndSVip())
            {
                return;
            }
            //判断系统是否有可用音频设备
            if (!CheckAudioDevice())
            {
                return;
            }
            ChangePlayStatus("0");
            splitData = await this.SplitText();
            // The || stops early: Synth is not called when the split failed.
            if (null == splitData || !await Synth())
            {
                Playing(null, null);
                return;
            }
            NAudioPlayerUtil.Instance.Play(splitData.urlArray[0], true);
            if (splitData.bgmUrl != null && "" != splitData.bgmUrl)
            {
                // Background music starts together with the first frame and is stopped in
                // PlayStopped after the last frame.
                NAudioBgmPlayerUtil.Instance.Play(splitData.bgmUrl);
            }
            ChangePlayStatus("1");
            if (splitData.totalFrames == 1)
            {
                return;
            }
            //将切换到第二帧
            splitData.currentSynthFrame = 2;
            //请求合成的第二音频部分
            if (!await Synth())
            {
                Playing(null, null);
                return;
            }
        }
        private void Playing(object sender, RoutedEventArgs e)
        {
            // Acts as the common reset: it disposes both players and puts the buttons back to
            // idle.
            NAudioPlayerUtil.Instance.DisPose();
            NAudioBgmPlayerUtil.Instance.DisPose();
            ChangePlayStatus("-1");
        }
        /// <summary>
        /// 一个声音播放完后请求合成下一个音频
        /// </summary>
        private async void PlayStopped()
        {
            this.ChangePlayStatus("-1");
            //只分成了一帧
            if (splitData.totalFrames == 1)
            {
                //背景音乐停止播放
                NAudioBgmPlayerUtil.Instance.DisPose();
                return;
            }
            // The next frame's URL must already be in urlArray, because Synth wrote it one step
            // ahead.
            if (splitData.currentPlayFrame < splitData.totalFrames)
            {
                ChangePlayStatus("0");
                splitData.currentPlayFrame++;
                //然后播放音频
                NAudioPlayerUtil.Instance.Play(splitData.urlArray[splitData.currentPlayFrame - 1], true);
                ChangePlayStatus("1");
            }
            else
            {
                //播放完了啊
                NAudioBgmPlayerUtil.Instance.DisPose();
            }
            // Checked again after the increment, so the frame after the one now playing is
            // synthesized during its playback.
            if (splitData.currentPlayFrame < splitData.totalFrames)
            {
                splitData.currentSynthFrame++;
                //没有合成完
                if (!await Synth())
                {
                    Playing(null, null);
                    return;
                }
            }
        }
        /// <summary>
        /// Synthesizes the single frame at currentSynthFrame (1-based) and stores its URL at the
        /// matching zero-based index of urlArray.
        /// </summary>
        private async Task<bool> Synth()
        {
            var advance = new JObject
            {
                { "afterTextTime", "" },
                { "beforeTextTime", "" },
                { "loopTime", "-1" },
                { "musicEndTime", -1 },
                { "musicStartTime", 0 },
                { "musicVolumeRatio", "1" },
                { "textInterval", "1" },
                { "textVolumeRatio", "1" }
            };
            JObject data = await RequestApi.Synth(new JObject
            {
                { "advance", advance },
                { "anchor", isEmotionAnchor ? dubbingAnchorSampleModel.id : dubbingAnchorModel == null ? "tx_101018" : dubbingAnchorModel.id },
                { "anchorVolume", 100 },
                { "speed", Convert.ToInt32(this.speechSpeed.Value) },
                { "bgMusic", "" },
                { "gender", "" },
                { "isEmotion", !isEmotionAnchor ? 0 : 1 },
                { "degree", !isEmotionAnchor ? "" : dubbingAnchorSampleModel.degree },
                { "style", !isEmotionAnchor ? "" : dubbingAnchorSampleModel.style },

                { "currentFrame", splitData.currentSynthFrame - 1 },
                { "totalFrame", splitData.totalFrames },
                { "text", splitData.textArray[splitData.currentSynthFrame - 1] },
                { "taskId", splitData.taskId }
            });
            if (null == data)
            {
                return false;
            }
            // A reply with no "code" key counts as success; a code other than "200" shows the
            // server message.
            if (data.ContainsKey("code") && "200" != data["code"].ToString())
            {
                MessageBox.Show(data["message"].ToString());
                return false;
            }
            splitData.urlArray[splitData.currentSynthFrame - 1] = data["ossMp3Url"].ToString();
            return true;
        }
        private void ChangePlayStatus(string status)
        {
            // "-1" means idle, "0" loading and "1" playing; any other value leaves the three
            // buttons as they are.
            if (status == "-1")
            {
                prePlay.Visibility = System.Windows.Visibility.Visible;
                playLoading.Visibility = System.Windows.Visibility.Collapsed;
                playing.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (status == "0")
            {
                prePlay.Visibility = System.Windows.Visibility.Collapsed;
                playLoading.Visibility = System.Windows.Visibility.Visible;
                playing.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (status == "1")
            {
                prePlay.Visibility = System.Windows.Visibility.Collapsed;
                playLoading.Visibility = System.Windows.Visibility.Collapsed;
                playing.Visibility = System.Windows.Visibility.Visible;
            }
        }
        private bool CheckLoginAndVip()
        {
            if (UserInfo.GetSettingString("userid") == null ||("" == UserInfo.GetSettingString("userid")))
            {
                _mainWindow.ShowLoginPopup(null, null);
                return false;
            }
            // Either vipStatus or isinsvip equal to "1" passes; SVIP counts as VIP here.
            if ("1" != UserInfo.GetSettingString("vipStatus") && "1" != UserInfo.GetSettingString("isinsvip"))
            {
                _mainWindow.ShowVipPopup(null, null);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 检查登录及svip
        /// </summary>
        private bool CheckLoginAndSVip()
        {
            if (UserInfo.GetSettingString("userid") == null || ("" == UserInfo.GetSettingString("userid")))
            {
                _mainWindow.ShowLoginPopup(null, null);
                return false;
            }
            // Emotion anchors and anchors with issvip "1" require isinsvip "1"; other anchors need
            // only a login.
            if (isEmotionAnchor || "1" == dubbingAnchorModel.issvip)
            {
                //不是svip
                if ("1" != UserInfo.GetSettingString("isinsvip"))
                {
                    showSvipAnchorPopup.IsOpen = true;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Svip主播弹窗界面试听
        /// </summary>
        private async void AuditionButton(object sender, RoutedEventArgs e)
        {
            // Reached from the SVIP popup, so it skips the SVIP check and plays a short sample
            // instead.
            showSvipAnchorPopup.IsOpen = false;
            if (!CheckAudioDevice())
            {
                return;
            }
            string oriText = "";
            string filteredText = FilterTextUtil.filterText(this.text.Text);
            // Limits the audition to the first 50 filtered characters; a 120-character text is cut
            // to 50.
            if (filteredText.Length > 50)
            {
                oriText = filteredText.Substring(0, 50);
            }
            else
            {
                oriText = filteredText;
            }
            ChangePlayStatus("0");
            // A one-frame split with no background music, so only the voice plays.
            splitData = new SplitDataModel(1,1,1,new string[] { oriText }, new string[1],"","","");
            if (!await Synth())
            {
                Playing(null, null);
                return;
            }
            NAudioPlayerUtil.Instance.Play(splitData.urlArray[0], true);
            if (splitData.bgmUrl != null && "" != splitData.bgmUrl)
            {
                NAudioBgmPlayerUtil.Instance.Play(splitData.bgmUrl);
            }
            ChangePlayStatus("1");
        }

        /// <summary>
        /// 展示支持Vip弹窗
        /// </summary>
        private void ShowSvipPopup(object sender, RoutedEventArgs e)
        {
            // Closes both SVIP popups before opening the main window's SVIP purchase popup.
            showSvipAnchorPopup.IsOpen = false;
            showSvipSavePopup.IsOpen = false;
            _mainWindow.ShowVipPopup_Svip();
        }
        private void Anchor_Stop(object sender, RoutedEventArgs e)
        {
            // Stops only the voice player; background music keeps playing.
            NAudioPlayerUtil.Instance.DisPose();
        }
    }
}
