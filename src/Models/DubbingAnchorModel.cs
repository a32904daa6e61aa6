/*
 * Plain data for one anchor: server fields kept as strings, the anchor's samples, and three
 * list-state fields (isSelected, index and collect) that callers may leave at their defaults.
 */
using System.Collections.ObjectModel;

namespace 语音合成助手.Models
{
    /// <summary>
    /// 配音主播
    /// </summary>
    public class DubbingAnchorModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public string vaild { get; set; }
        public string url { get; set; }
        public string desc { get; set; }
        public string country { get; set; }
        public string price { get; set; }
        public string gender { get; set; }
        public string type { get; set; }
        public string lg { get; set; }
        public string character { get; set; }
        public string icon { get; set; }
        public string tag { get; set; }
        public string issvip { get; set; }
        /// <summary>
        /// An ObservableCollection, so a list bound to it updates as samples are added or removed.
        /// </summary>
        public ObservableCollection<DubbingAnchorSampleModel> samples { get; set; }
        //列表中是否选中
        public bool isSelected { get; set; }
        //列表中的序号
        public string index { get; set; }
        //收藏状态
        public string collect { get; set; }

        /// <summary>
        /// All fields except samples and isSelected are strings taken by position, so swapping two
        /// arguments compiles without warning. When left out, the last three parameters give false,
        /// "0" and "0".
        /// </summary>
        public DubbingAnchorModel(string id, string name, string vaild, string url, string desc, string country, string price, string gender, string type, string lg, string character, string icon, string tag, string issvip, ObservableCollection<DubbingAnchorSampleModel> samples, bool isSelected = false, string index = "0", string collect = "0")
        {
            this.id = id;
            this.name = name;
            this.vaild = vaild;
            this.url = url;
            this.desc = desc;
            this.country = country;
            this.price = price;
            this.gender = gender;
            this.type = type;
            this.lg = lg;
            this.character = character;
            this.icon = icon;
            this.tag = tag;
            this.issvip = issvip;
            this.samples = samples;
            this.isSelected = isSelected;
            this.index = index;
            this.collect = collect;
        }
    }
}
