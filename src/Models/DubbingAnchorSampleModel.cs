/*
 * Plain data for one sample of an anchor, together with copies of its anchor's id, name and icon.
 */
namespace 语音合成助手.Models
{
    /// <summary>
    /// 情感主播的情感样音
    /// </summary>
    public class DubbingAnchorSampleModel
    {
        public string degree { get; set; }
        public string desc { get; set; }
        public string name { get; set; }
        public string style { get; set; }
        public string url { get; set; }
        //所属主播
        public string id { get; set; }
        public string anchorName { get; set; }
        public string icon { get; set; }
        //情感图标路径
        public string moodIcon { get; set; }

        /// <summary>
        /// Nine string parameters are taken by position, so passing anchorName and id in the wrong
        /// order compiles and goes unnoticed.
        /// </summary>
        public DubbingAnchorSampleModel(string degree, string desc, string name, string style, string url, string id, string anchorName, string icon, string moodIcon)
        {
            this.degree = degree;
            this.desc = desc;
            this.name = name;
            this.style = style;
            this.url = url;
            this.id = id;
            this.anchorName = anchorName;
            this.icon = icon;
            this.moodIcon = moodIcon;
        }
    }
}
