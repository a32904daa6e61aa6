/*
 * Mutable state for synthesizing and playing a text in frames: two frame counters, the total, a
 * text and an audio address per frame, the task id, and the music and whole-audio addresses.
 */
namespace 语音合成助手.Models
{
    /// <summary>
    /// 分段合成与播放的状态，帧号从1开始
    /// </summary>
    public class SplitDataModel
    {
        /// <summary>
        /// Frame numbers start at 1 but the arrays start at index 0, so with one entry per frame,
        /// frame n sits at index n - 1.
        /// </summary>
        public int currentPlayFrame { get; set; }
        public int currentSynthFrame { get; set; }
        public int totalFrames { get; set; }
        //每帧的文本
        public string[] textArray { get; set; }
        //每帧合成后的音频地址
        public string[] urlArray { get; set; }
        public string taskId { get; set; }
        public string bgmUrl { get; set; }
        //完整音频地址
        public string intactUrl { get; set; }

        public SplitDataModel(int currentPlayFrame, int currentSynthFrame, int totalFrames, string[] textArray, string[] urlArray, string taskId, string bgmUrl, string intactUrl)
        {
            this.currentPlayFrame = currentPlayFrame;
            this.currentSynthFrame = currentSynthFrame;
            this.totalFrames = totalFrames;
            this.textArray = textArray;
            this.urlArray = urlArray;
            this.taskId = taskId;
            this.bgmUrl = bgmUrl;
            this.intactUrl = intactUrl;
        }
    }
}
