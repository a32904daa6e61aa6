/*
 * Builds the shared data behind the app's pickers: voice anchors sorted into twelve category
 * lists, text templates into thirteen, background music into twelve, a fixed list of pause
 * lengths, and the current anchor with two display strings. The constructor starts four loaders.
 * Each of the first three checks UserInfo settings for cached JSON and rebuilds its lists from it
 * when the first key of its group is filled. Otherwise it fetches through RequestApi, sorts the
 * result into its lists on the WPF dispatcher thread and writes every list back to settings for
 * later runs. The three scalar properties report changes through onPropertyChanged from
 * ViewModelBase.
 */
using System;
using System.Net.Http;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using HandyControl.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using WPFDevelopers;
using WPFDevelopers.Controls;
using System.Runtime.CompilerServices;
using System.Windows.Documents;
using System.Windows;
using 语音合成助手.Api;
using 语音合成助手.Models;
using 语音合成助手.Utils;

namespace 语音合成助手.Common
{
    /// <summary>
    /// View model holding the lookup lists and the current selection. Every collection is created
    /// empty when its field initialiser runs, so bindings have an instance before any loader runs.
    /// The network path then fills these instances in place, while the cached path assigns new
    /// instances deserialized from settings.
    /// </summary>
    public class CommonViewModel : ViewModelBase
    {
        //临时数据，语速音高等需要保存，以便下次进来展示
        private DubbingAnchorModel anchor = new DubbingAnchorModel("tx_101018", "智靖", "1", "https://txcdn.peiyinapp.com/audio/voicepersion/tx_101018_i.mp3", "大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。", null, null, "1", "1,10,12", "zh", "低音炮,有磁性", "https://txcdn.peiyinapp.com/app/anchor_icon1/man_153.png", null,"0",null,false ,"0","0");
        /// <summary>
        /// 当前选中主播
        /// </summary>
        public DubbingAnchorModel Anchor
        {
            // Returns the selected anchor, which starts as a DubbingAnchorModel built from fixed
            // literal values, so there is a selection before any list loads.
            get => anchor;
            set
            {
                // The value is stored as given with no equality or null check, so assigning the
                // same instance or null still raises the notification below.
                anchor = value;
                // The literal must stay equal to the property name, or bound views never learn of
                // the change.
                onPropertyChanged("Anchor");
            }
        }

        /// <summary>
        /// Starts as the same text as the default anchor's name, so the description matches the
        /// initial selection.
        /// </summary>
        private string anchorDescription = "智靖";
        /// <summary>
        /// 当前主播描述
        /// </summary>
        public string AnchorDescription
        {
            get => anchorDescription;
            set
            {
                // The field is written before the notification, so a listener that reads the
                // property in its handler gets the new text.
                anchorDescription = value;
                onPropertyChanged("AnchorDescription");
            }
        }

        /// <summary>
        /// Starts with a fixed default name. The setter follows the same write-then-notify order as
        /// the other two properties.
        /// </summary>
        private string userName = "张三";
        /// <summary>
        /// 战队链接时的用户昵称
        /// </summary>
        public string UserName
        {
            get => userName;
            set
            {
                userName = value;
                onPropertyChanged("UserName");
            }
        }
        #region 语音播音选择
        //情感朗诵
        public ObservableCollection<DubbingAnchorModel> anchorDatas1 { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        //亲切/竞技
        public ObservableCollection<DubbingAnchorModel> anchorDatas2 { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        //悬疑/解说
        public ObservableCollection<DubbingAnchorModel> anchorDatas3 { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        //诙谐/娱乐
        public ObservableCollection<DubbingAnchorModel> anchorDatas4 { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        //浑厚/情感
        public ObservableCollection<DubbingAnchorModel> anchorDatas5 { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        //悦耳/相声
        public ObservableCollection<DubbingAnchorModel> anchorDatas6 { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        //阴阳怪气
        public ObservableCollection<DubbingAnchorModel> anchorDatas7 { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        //磁性动听
        public ObservableCollection<DubbingAnchorModel> anchorDatas8 { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        //甜美治愈
        public ObservableCollection<DubbingAnchorModel> anchorDatas9 { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        //专业配音
        public ObservableCollection<DubbingAnchorModel> anchorDatas10 { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        //通用播音
        public ObservableCollection<DubbingAnchorModel> anchorDatas11 { get; set; } = new ObservableCollection<DubbingAnchorModel>();
        //多音神技
        public ObservableCollection<DubbingAnchorModel> anchorDatas12 { get; set; } = new ObservableCollection<DubbingAnchorModel>();

        #endregion


        #region 模板数据

        //热门推荐
        public ObservableCollection<TemplateModel> templateDatas1 { get; set; } = new ObservableCollection<TemplateModel>();
        //广告营销
        public ObservableCollection<TemplateModel> templateDatas2 { get; set; } = new ObservableCollection<TemplateModel>();
        //自媒体
        public ObservableCollection<TemplateModel> templateDatas3 { get; set; } = new ObservableCollection<TemplateModel>();
        //绕口令
        public ObservableCollection<TemplateModel> templateDatas4 { get; set; } = new ObservableCollection<TemplateModel>();
        //解说
        public ObservableCollection<TemplateModel> templateDatas5 { get; set; } = new ObservableCollection<TemplateModel>();
        //配音
        public ObservableCollection<TemplateModel> templateDatas6 { get; set; } = new ObservableCollection<TemplateModel>();
        //教育
        public ObservableCollection<TemplateModel> templateDatas7 { get; set; } = new ObservableCollection<TemplateModel>();
        //朗诵/说书
        public ObservableCollection<TemplateModel> templateDatas8 { get; set; } = new ObservableCollection<TemplateModel>();
        //娱乐
        public ObservableCollection<TemplateModel> templateDatas9 { get; set; } = new ObservableCollection<TemplateModel>();
        //方言
        public ObservableCollection<TemplateModel> templateDatas10 { get; set; } = new ObservableCollection<TemplateModel>();
        //影视
        public ObservableCollection<TemplateModel> templateDatas11 { get; set; } = new ObservableCollection<TemplateModel>();
        //小说
        public ObservableCollection<TemplateModel> templateDatas12 { get; set; } = new ObservableCollection<TemplateModel>();
        //配乐
        public ObservableCollection<TemplateModel> templateDatas13 { get; set; } = new ObservableCollection<TemplateModel>();


        #endregion

        #region 音乐数据

        //轻音乐
        public ObservableCollection<BackgroundMusicModel> backgroundMusicDatas1 { get; set; } = new ObservableCollection<BackgroundMusicModel>();
        //儿童
        public ObservableCollection<BackgroundMusicModel> backgroundMusicDatas2 { get; set; } = new ObservableCollection<BackgroundMusicModel>();
        //广告类
        public ObservableCollection<BackgroundMusicModel> backgroundMusicDatas3 { get; set; } = new ObservableCollection<BackgroundMusicModel>();
        //轻快
        public ObservableCollection<BackgroundMusicModel> backgroundMusicDatas4 { get; set; } = new ObservableCollection<BackgroundMusicModel>();
        //新闻类
        public ObservableCollection<BackgroundMusicModel> backgroundMusicDatas5 { get; set; } = new ObservableCollection<BackgroundMusicModel>();
        //抒情
        public ObservableCollection<BackgroundMusicModel> backgroundMusicDatas6 { get; set; } = new ObservableCollection<BackgroundMusicModel>();
        //温情
        public ObservableCollection<BackgroundMusicModel> backgroundMusicDatas7 { get; set; } = new ObservableCollection<BackgroundMusicModel>();
        //悠闲
        public ObservableCollection<BackgroundMusicModel> backgroundMusicDatas8 { get; set; } = new ObservableCollection<BackgroundMusicModel>();
        //治愈
        public ObservableCollection<BackgroundMusicModel> backgroundMusicDatas9 { get; set; } = new ObservableCollection<BackgroundMusicModel>();
        //纯音乐
        public ObservableCollection<BackgroundMusicModel> backgroundMusicDatas10 { get; set; } = new ObservableCollection<BackgroundMusicModel>();
        //新闻快讯
        public ObservableCollection<BackgroundMusicModel> backgroundMusicDatas11 { get; set; } = new ObservableCollection<BackgroundMusicModel>();
        //建筑
        public ObservableCollection<BackgroundMusicModel> backgroundMusicDatas12 { get; set; } = new ObservableCollection<BackgroundMusicModel>();

        #endregion

        #region 插入停顿

        /// <summary>
        /// Filled by initInsertPauseDatas with nine ascending labels; unlike the other groups it is
        /// never read from settings or fetched.
        /// </summary>
        public ObservableCollection<string> insertPauseDatas { get; set; } = new ObservableCollection<string>();

        #endregion

        public CommonViewModel()
        {
            // The three data loaders are async void, so each runs synchronously up to its first
            // await. When settings already hold cached JSON, the lists are assigned before the
            // constructor returns. On the network path the constructor returns while the request
            // is pending, and the lists fill later on the dispatcher.
            initAnchoDatas();
            initSampleTemplateDatas();
            // Each loader touches only its own group of collections and settings keys, so their
            // relative order does not change the result.
            initBackgroundMusicDatas();
            // This method contains no await, so the pause list is always complete when
            // construction finishes.
            initInsertPauseDatas();
        }

        /// <summary>
        /// Loads the twelve anchor lists, either from the AnchorDatas1 to AnchorDatas12 settings or
        /// from RequestApi.getAnchorDatas. Anchors can land in several lists at once because their
        /// type field may carry several category codes.
        /// </summary>
        private async void initAnchoDatas()
        {
            var data = UserInfo.GetSettingString("AnchorDatas1");
            // Only the first key decides the branch. A non-empty AnchorDatas1 makes the method
            // read all twelve keys, because the network path below writes them together in one
            // pass.
            if (data != "" && data != null)
            {
                // Each stored value must be a JSON array. The cast to JArray and ToObject rebuild
                // the models from the property names Json.NET wrote when the lists were
                // serialized.
                JArray obj1 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("AnchorDatas1"));
                anchorDatas1 = obj1.ToObject<ObservableCollection<DubbingAnchorModel>>();

                JArray obj2 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("AnchorDatas2"));
                anchorDatas2 = obj2.ToObject<ObservableCollection<DubbingAnchorModel>>();

                JArray obj3 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("AnchorDatas3"));
                anchorDatas3 = obj3.ToObject<ObservableCollection<DubbingAnchorModel>>();

                JArray obj4 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("AnchorDatas4"));
                anchorDatas4 = obj4.ToObject<ObservableCollection<DubbingAnchorModel>>();

                JArray obj5 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("AnchorDatas5"));
                anchorDatas5 = obj5.ToObject<ObservableCollection<DubbingAnchorModel>>();

                JArray obj6 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("AnchorDatas6"));
                anchorDatas6 = obj6.ToObject<ObservableCollection<DubbingAnchorModel>>();

                JArray obj7 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("AnchorDatas7"));
                anchorDatas7 = obj7.ToObject<ObservableCollection<DubbingAnchorModel>>();

                JArray obj8 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("AnchorDatas8"));
                anchorDatas8 = obj8.ToObject<ObservableCollection<DubbingAnchorModel>>();

                JArray obj9 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("AnchorDatas9"));
                anchorDatas9 = obj9.ToObject<ObservableCollection<DubbingAnchorModel>>();

                JArray obj10 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("AnchorDatas10"));
                anchorDatas10 = obj10.ToObject<ObservableCollection<DubbingAnchorModel>>();

                JArray obj11 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("AnchorDatas11"));
                anchorDatas11 = obj11.ToObject<ObservableCollection<DubbingAnchorModel>>();

                JArray obj12 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("AnchorDatas12"));
                anchorDatas12 = obj12.ToObject<ObservableCollection<DubbingAnchorModel>>();


                // Returning here skips the request entirely, so once cached the lists are not
                // refreshed by this method.
                return;
            }

            // The result is indexed with string keys below, so it must be a JSON object whose
            // anchors member holds the array of anchor entries.
            var anchorDatas = await RequestApi.getAnchorDatas();
            // Task.Run leaves the current thread and Dispatcher.Invoke brings the work back onto
            // the UI thread, blocking until it finishes. The additions must run there because WPF
            // throws when a collection bound to a view is changed from a thread other than the
            // dispatcher's.
            await System.Threading.Tasks.Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    // Each element must be an object with anchor and sample members. If anchors is
                    // absent or not an array, the loop fails before any list is filled or saved.
                    foreach (JObject s in (JArray)anchorDatas["anchors"])
                    {
                        // anchor carries the voice's own fields and sample its example clips. Both
                        // are read by key, so both must be present.
                        JToken anchor = s["anchor"];
                        JToken sample = s["sample"];
                        // A fresh sample list is created per anchor, so clips never leak from one
                        // anchor to the next.
                        ObservableCollection<DubbingAnchorSampleModel> samples = new ObservableCollection<DubbingAnchorSampleModel>();
                        foreach (JToken j in sample)
                        {
                            // Every sample copies its parent anchor's id, name and icon and
                            // derives an image path from its style. For example, style x gives
                            // ../Assets/Images/Mood/x.png. The keys degree, desc, name, style and
                            // url must all exist, because a missing key yields null and ToString
                            // then throws.
                            DubbingAnchorSampleModel sampleModel = new DubbingAnchorSampleModel(
                                j["degree"].ToString(),
                                j["desc"].ToString(), j["name"].ToString(),
                                j["style"].ToString(), j["url"].ToString(),
                                anchor["id"].ToString(), anchor["name"].ToString(),
                                anchor["icon"].ToString(), $"../Assets/Images/Mood/{j["style"].ToString()}.png");
                            samples.Add(sampleModel);
                        }

                        // Fifteen arguments in the order the DubbingAnchorModel constructor takes
                        // them, ending with the sample list built above. Each anchor key is read
                        // the same way as the sample keys, so a missing one throws.
                        DubbingAnchorModel anchoModel = new DubbingAnchorModel(
                            anchor["id"].ToString(), anchor["name"].ToString(),
                            anchor["vaild"].ToString(), anchor["url"].ToString(),
                            anchor["desc"].ToString(), anchor["country"].ToString(),
                            anchor["price"].ToString(), anchor["gender"].ToString(),
                            anchor["type"].ToString(), anchor["lg"].ToString(),
                            anchor["character"].ToString(), anchor["icon"].ToString(),
                            anchor["tag"].ToString(), anchor["issvip"].ToString(),
                            samples);
                        // type is a comma-separated list of category codes, and the same model
                        // instance is added to every list whose code appears. Tracing "1,10,12":
                        // "1" goes to anchorDatas7, "10" to anchorDatas5 and "12" to anchorDatas1.
                        // A code outside 1 to 12, or one with surrounding spaces, matches nothing.
                        // A repeated code adds the anchor twice to that list.
                        foreach (String t in anchor["type"].ToString().Split(','))
                        {
                            // Codes do not follow list order (code 12 feeds the first list). Every
                            // check is a separate if, so each token is compared against all twelve
                            // codes.
                            if (t == "12")
                            {
                                anchorDatas1.Add(anchoModel);
                            }
                            if (t == "7")
                            {//亲切/竞技
                                anchorDatas2.Add(anchoModel);
                            }
                            if (t == "8")
                            {//悬疑/解说
                                anchorDatas3.Add(anchoModel);
                            }
                            if (t == "9")
                            {//诙谐/娱乐
                                anchorDatas4.Add(anchoModel);
                            }
                            if (t == "10")
                            {//浑厚/情感
                                anchorDatas5.Add(anchoModel);
                            }
                            if (t == "4")
                            {//悦耳/相声
                                anchorDatas6.Add(anchoModel);
                            }
                            if (t == "1")
                            {//阴阳怪气
                                anchorDatas7.Add(anchoModel);
                            }
                            if (t == "2")
                            {//磁性动听
                                anchorDatas8.Add(anchoModel);
                            }
                            if (t == "6")
                            {//甜美治愈
                                anchorDatas9.Add(anchoModel);
                            }
                            if (t == "5")
                            {//专业配音
                                anchorDatas10.Add(anchoModel);

                            }
                            if (t == "11")
                            {//通用播音
                                anchorDatas11.Add(anchoModel);
                            }
                            if (t == "3")
                            {//多音神技
                                anchorDatas12.Add(anchoModel);
                            }


                        }

                    }

                    // Saving happens only after the loop, so every list is complete when written.
                    // The whole raw response also goes under AnchorDatas, a key the cached branch
                    // above does not read.
                    UserInfo.UpdateSettingString("AnchorDatas", JsonConvert.SerializeObject(anchorDatas));
                    // Each list is serialized on its own key so that the cached branch can rebuild
                    // it with one DeserializeObject and ToObject call per key.
                    UserInfo.UpdateSettingString("AnchorDatas1", JsonConvert.SerializeObject(anchorDatas1));
                    UserInfo.UpdateSettingString("AnchorDatas2", JsonConvert.SerializeObject(anchorDatas2));
                    UserInfo.UpdateSettingString("AnchorDatas3", JsonConvert.SerializeObject(anchorDatas3));
                    UserInfo.UpdateSettingString("AnchorDatas4", JsonConvert.SerializeObject(anchorDatas4));
                    UserInfo.UpdateSettingString("AnchorDatas5", JsonConvert.SerializeObject(anchorDatas5));
                    UserInfo.UpdateSettingString("AnchorDatas6", JsonConvert.SerializeObject(anchorDatas6));
                    UserInfo.UpdateSettingString("AnchorDatas7", JsonConvert.SerializeObject(anchorDatas7));
                    UserInfo.UpdateSettingString("AnchorDatas8", JsonConvert.SerializeObject(anchorDatas8));
                    UserInfo.UpdateSettingString("AnchorDatas9", JsonConvert.SerializeObject(anchorDatas9));
                    UserInfo.UpdateSettingString("AnchorDatas10", JsonConvert.SerializeObject(anchorDatas10));
                    UserInfo.UpdateSettingString("AnchorDatas11", JsonConvert.SerializeObject(anchorDatas11));
                    UserInfo.UpdateSettingString("AnchorDatas12", JsonConvert.SerializeObject(anchorDatas12));
                });
            });

        }

        /// <summary>
        /// Same cache-or-fetch flow as the anchor loader, for the thirteen template lists. Here
        /// each item carries a single category code, so it lands in at most one list.
        /// </summary>
        private async void initSampleTemplateDatas()
        {
            var data = UserInfo.GetSettingString("TemplateDatas1");
            // Only TemplateDatas1 is tested; a non-empty value makes the method read all thirteen
            // template keys.
            if (data != null && data != "")
            {
                // Each stored value must be an array of TemplateModel objects, in the shape the
                // network path below wrote them.
                JArray obj1 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas1"));
                templateDatas1 = obj1.ToObject<ObservableCollection<TemplateModel>>();

                JArray obj2 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas2"));
                templateDatas2 = obj2.ToObject<ObservableCollection<TemplateModel>>();


                JArray obj3 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas3"));
                templateDatas3 = obj3.ToObject<ObservableCollection<TemplateModel>>();


                JArray obj4 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas4"));
                templateDatas4 = obj4.ToObject<ObservableCollection<TemplateModel>>();


                JArray obj5 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas5"));
                templateDatas5 = obj5.ToObject<ObservableCollection<TemplateModel>>();


                JArray obj6 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas6"));
                templateDatas6 = obj6.ToObject<ObservableCollection<TemplateModel>>();


                JArray obj7 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas7"));
                templateDatas7 = obj7.ToObject<ObservableCollection<TemplateModel>>();


                JArray obj8 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas8"));
                templateDatas8 = obj8.ToObject<ObservableCollection<TemplateModel>>();


                JArray obj9 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas9"));
                templateDatas9 = obj9.ToObject<ObservableCollection<TemplateModel>>();

                JArray obj10 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas10"));
                templateDatas10 = obj10.ToObject<ObservableCollection<TemplateModel>>();


                JArray obj11 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas11"));
                templateDatas11 = obj11.ToObject<ObservableCollection<TemplateModel>>();


                JArray obj12 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas12"));
                templateDatas12 = obj12.ToObject<ObservableCollection<TemplateModel>>();

                JArray obj13 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("TemplateDatas13"));
                templateDatas13 = obj13.ToObject<ObservableCollection<TemplateModel>>();




                // Returning before any await keeps the whole cached load synchronous inside the
                // constructor.
                return;
            }

            // The response must be a JSON object whose items member is the array of template
            // entries.
            var templateDatas = await RequestApi.getTemplateDatas();
            // Same Task.Run and Dispatcher.Invoke pattern as the anchor loader, so every Add runs
            // on the UI thread.
            await System.Threading.Tasks.Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    foreach (JObject s in (JArray)templateDatas["items"])
                    {
                        // typeid is one code per item, not a list. Codes 1 to 13 map directly to
                        // templateDatas1 to templateDatas13 (for example, typeid 4 goes to
                        // templateDatas4), and any other code is dropped.
                        string typeId = s["typeid"].ToString();
                        if (typeId == "1")
                        {//热门推荐
                            // Only title and text are kept, and both keys must exist or ToString
                            // throws.
                            templateDatas1.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));

                        }
                        if (typeId == "2")
                        {//广告营销
                            templateDatas2.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));
                        }

                        if (typeId == "3")
                        {//自媒体
                            templateDatas3.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));
                        }

                        if (typeId == "4")
                        {//绕口令
                            templateDatas4.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));
                        }

                        if (typeId == "5")
                        {//解说
                            templateDatas5.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));

                        }

                        if (typeId == "6")
                        {//配音
                            templateDatas6.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));
                        }

                        if (typeId == "7")
                        {//教育
                            templateDatas7.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));
                        }

                        if (typeId == "8")
                        {//朗诵说书
                            templateDatas8.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));
                        }

                        if (typeId == "9")
                        {//娱乐
                            templateDatas9.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));
                        }

                        if (typeId == "10")
                        {//方言
                            templateDatas10.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));
                        }

                        if (typeId == "11")
                        {//影视
                            templateDatas11.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));
                        }

                        if (typeId == "12")
                        {//小说
                            templateDatas12.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));
                        }

                        if (typeId == "13")
                        {//配乐
                            templateDatas13.Add(new TemplateModel(s["title"].ToString(), s["text"].ToString()));
                        }
                    }

                    // Written after all items are placed. An empty category is stored as an empty
                    // JSON array, which the cached branch turns back into an empty list.
                    UserInfo.UpdateSettingString("TemplateDatas1", JsonConvert.SerializeObject(templateDatas1));
                    UserInfo.UpdateSettingString("TemplateDatas2", JsonConvert.SerializeObject(templateDatas2));
                    UserInfo.UpdateSettingString("TemplateDatas3", JsonConvert.SerializeObject(templateDatas3));
                    UserInfo.UpdateSettingString("TemplateDatas4", JsonConvert.SerializeObject(templateDatas4));
                    UserInfo.UpdateSettingString("TemplateDatas5", JsonConvert.SerializeObject(templateDatas5));
                    UserInfo.UpdateSettingString("TemplateDatas6", JsonConvert.SerializeObject(templateDatas6));
                    UserInfo.UpdateSettingString("TemplateDatas7", JsonConvert.SerializeObject(templateDatas7));
                    UserInfo.UpdateSettingString("TemplateDatas8", JsonConvert.SerializeObject(templateDatas8));
                    UserInfo.UpdateSettingString("TemplateDatas9", JsonConvert.SerializeObject(templateDatas9));
                    UserInfo.UpdateSettingString("TemplateDatas10", JsonConvert.SerializeObject(templateDatas10));
                    UserInfo.UpdateSettingString("TemplateDatas11", JsonConvert.SerializeObject(templateDatas11));
                    UserInfo.UpdateSettingString("TemplateDatas12", JsonConvert.SerializeObject(templateDatas12));
                    UserInfo.UpdateSettingString("TemplateDatas13", JsonConvert.SerializeObject(templateDatas13));
                });
            });

        }

        /// <summary>
        /// Cache-or-fetch loader for the twelve music lists. Here a track's category comes from the
        /// position of its group in the response, not from any field.
        /// </summary>
        private async void initBackgroundMusicDatas()
        {
            var data = UserInfo.GetSettingString("BackgroundMusicDatas1");
            // BackgroundMusicDatas1 alone decides whether the other eleven music keys are read.
            if (data != "" && data != null)
            {
                // Each stored value rebuilds BackgroundMusicModel objects from the JSON array the
                // network path wrote.
                JArray obj1 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("BackgroundMusicDatas1"));
                backgroundMusicDatas1 = obj1.ToObject<ObservableCollection<BackgroundMusicModel>>();

                JArray obj2 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("BackgroundMusicDatas2"));
                backgroundMusicDatas2 = obj2.ToObject<ObservableCollection<BackgroundMusicModel>>();

                JArray obj3 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("BackgroundMusicDatas3"));
                backgroundMusicDatas3 = obj3.ToObject<ObservableCollection<BackgroundMusicModel>>();

                JArray obj4 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("BackgroundMusicDatas4"));
                backgroundMusicDatas4 = obj4.ToObject<ObservableCollection<BackgroundMusicModel>>();

                JArray obj5 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("BackgroundMusicDatas5"));
                backgroundMusicDatas5 = obj5.ToObject<ObservableCollection<BackgroundMusicModel>>();

                JArray obj6 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("BackgroundMusicDatas6"));
                backgroundMusicDatas6 = obj6.ToObject<ObservableCollection<BackgroundMusicModel>>();

                JArray obj7 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("BackgroundMusicDatas7"));
                backgroundMusicDatas7 = obj7.ToObject<ObservableCollection<BackgroundMusicModel>>();

                JArray obj8 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("BackgroundMusicDatas8"));
                backgroundMusicDatas8 = obj8.ToObject<ObservableCollection<BackgroundMusicModel>>();

                JArray obj9 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("BackgroundMusicDatas9"));
                backgroundMusicDatas9 = obj9.ToObject<ObservableCollection<BackgroundMusicModel>>();

                JArray obj10 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("BackgroundMusicDatas10"));
                backgroundMusicDatas10 = obj10.ToObject<ObservableCollection<BackgroundMusicModel>>();

                JArray obj11 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("BackgroundMusicDatas11"));
                backgroundMusicDatas11 = obj11.ToObject<ObservableCollection<BackgroundMusicModel>>();

                JArray obj12 = (JArray)JsonConvert.DeserializeObject(UserInfo.GetSettingString("BackgroundMusicDatas12"));
                backgroundMusicDatas12 = obj12.ToObject<ObservableCollection<BackgroundMusicModel>>();


                // No request is made when cached music data exists.
                return;
            }

            // The result must expose an items array of at least twelve groups, each holding an
            // item array of tracks.
            var BgmDatas = await RequestApi.queryOnlineMusicList();
            await System.Threading.Tasks.Task.Run(() =>
            {
                // The delegate runs on the UI thread and the outer Task.Run waits for it, so the
                // await ends only after the lists are filled and saved.
                Application.Current.Dispatcher.Invoke(delegate
                {

                    // Group order is the contract: items[0] feeds backgroundMusicDatas1, items[1]
                    // feeds backgroundMusicDatas2, and so on up to items[11]. Groups past the
                    // twelfth are ignored. With fewer than twelve, the indexing throws partway
                    // through, after the earlier lists were filled.
                    JToken items = BgmDatas["items"];

                    foreach (JObject s in (JArray)items[0]["item"])
                    {
                        // Each track keeps only id, name and url, and all three keys must exist.
                        backgroundMusicDatas1.Add(new BackgroundMusicModel(s["id"].ToString(), s["name"].ToString(), s["url"].ToString()));
                    }
                    foreach (JObject s in (JArray)items[1]["item"])
                    {
                        backgroundMusicDatas2.Add(new BackgroundMusicModel(s["id"].ToString(), s["name"].ToString(), s["url"].ToString()));
                    }
                    foreach (JObject s in (JArray)items[2]["item"])
                    {
                        backgroundMusicDatas3.Add(new BackgroundMusicModel(s["id"].ToString(), s["name"].ToString(), s["url"].ToString()));
                    }
                    foreach (JObject s in (JArray)items[3]["item"])
                    {
                        backgroundMusicDatas4.Add(new BackgroundMusicModel(s["id"].ToString(), s["name"].ToString(), s["url"].ToString()));
                    }
                    foreach (JObject s in (JArray)items[4]["item"])
                    {
                        backgroundMusicDatas5.Add(new BackgroundMusicModel(s["id"].ToString(), s["name"].ToString(), s["url"].ToString()));
                    }
                    foreach (JObject s in (JArray)items[5]["item"])
                    {
                        backgroundMusicDatas6.Add(new BackgroundMusicModel(s["id"].ToString(), s["name"].ToString(), s["url"].ToString()));
                    }
                    foreach (JObject s in (JArray)items[6]["item"])
                    {
                        backgroundMusicDatas7.Add(new BackgroundMusicModel(s["id"].ToString(), s["name"].ToString(), s["url"].ToString()));
                    }
                    foreach (JObject s in (JArray)items[7]["item"])
                    {
                        backgroundMusicDatas8.Add(new BackgroundMusicModel(s["id"].ToString(), s["name"].ToString(), s["url"].ToString()));
                    }
                    foreach (JObject s in (JArray)items[8]["item"])
                    {
                        backgroundMusicDatas9.Add(new BackgroundMusicModel(s["id"].ToString(), s["name"].ToString(), s["url"].ToString()));
                    }
                    foreach (JObject s in (JArray)items[9]["item"])
                    {
                        backgroundMusicDatas10.Add(new BackgroundMusicModel(s["id"].ToString(), s["name"].ToString(), s["url"].ToString()));
                    }
                    foreach (JObject s in (JArray)items[10]["item"])
                    {
                        backgroundMusicDatas11.Add(new BackgroundMusicModel(s["id"].ToString(), s["name"].ToString(), s["url"].ToString()));
                    }
                    foreach (JObject s in (JArray)items[11]["item"])
                    {
                        backgroundMusicDatas12.Add(new BackgroundMusicModel(s["id"].ToString(), s["name"].ToString(), s["url"].ToString()));
                    }


                    // Saving starts only after all twelve groups are read. A failure above
                    // therefore leaves these keys unwritten, and the next construction fetches
                    // again.
                    UserInfo.UpdateSettingString("BackgroundMusicDatas1", JsonConvert.SerializeObject(backgroundMusicDatas1));
                    UserInfo.UpdateSettingString("BackgroundMusicDatas2", JsonConvert.SerializeObject(backgroundMusicDatas2));
                    UserInfo.UpdateSettingString("BackgroundMusicDatas3", JsonConvert.SerializeObject(backgroundMusicDatas3));
                    UserInfo.UpdateSettingString("BackgroundMusicDatas4", JsonConvert.SerializeObject(backgroundMusicDatas4));
                    UserInfo.UpdateSettingString("BackgroundMusicDatas5", JsonConvert.SerializeObject(backgroundMusicDatas5));
                    UserInfo.UpdateSettingString("BackgroundMusicDatas6", JsonConvert.SerializeObject(backgroundMusicDatas6));
                    UserInfo.UpdateSettingString("BackgroundMusicDatas7", JsonConvert.SerializeObject(backgroundMusicDatas7));
                    UserInfo.UpdateSettingString("BackgroundMusicDatas8", JsonConvert.SerializeObject(backgroundMusicDatas8));
                    UserInfo.UpdateSettingString("BackgroundMusicDatas9", JsonConvert.SerializeObject(backgroundMusicDatas9));
                    UserInfo.UpdateSettingString("BackgroundMusicDatas10", JsonConvert.SerializeObject(backgroundMusicDatas10));
                    UserInfo.UpdateSettingString("BackgroundMusicDatas11", JsonConvert.SerializeObject(backgroundMusicDatas11));
                    UserInfo.UpdateSettingString("BackgroundMusicDatas12", JsonConvert.SerializeObject(backgroundMusicDatas12));

                });
            });

        }





        /// <summary>
        /// Fills the pause choices with nine labels from 0.1 to 10 seconds in ascending order.
        /// Despite the async modifier it has no await, so it runs to completion before returning.
        /// </summary>
        private async void initInsertPauseDatas()
        {
           
            // Each label is a number followed by the seconds character, and it is added to the
            // existing collection instance rather than replacing it.
            insertPauseDatas.Add("0.1秒");
            insertPauseDatas.Add("0.2秒");
            insertPauseDatas.Add("0.3秒");
            // The steps are uneven, with no 0.4 or 4 seconds, and the items keep this insertion
            // order.
            insertPauseDatas.Add("0.5秒");
            insertPauseDatas.Add("1秒");
            insertPauseDatas.Add("2秒");
            insertPauseDatas.Add("3秒");
            insertPauseDatas.Add("5秒");
            insertPauseDatas.Add("10秒");

        }






    }
}
