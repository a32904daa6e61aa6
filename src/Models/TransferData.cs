/*
 * Plain data sent through Delegate_TransferData: the anchor, speed, text and whole-audio address
 * of a finished dubbing.
 */
namespace 语音合成助手.Models
{
    /// <summary>
    /// 配音页交给合成设置面板的配音信息
    /// </summary>
    public class TransferData
    {
        public string anchorId { get; set; }
        public string anchorName { get; set; }
        /// <summary>
        /// Speed is kept as a string, like every other field here.
        /// </summary>
        public string speed { get; set; }
        public string text { get; set; }
        public string intactUrl { get; set; }

        public TransferData(string anchorId, string anchorName, string speed, string text, string intactUrl)
        {
            this.anchorId = anchorId;
            this.anchorName = anchorName;
            this.speed = speed;
            this.text = text;
            this.intactUrl = intactUrl;
        }
    }
}
