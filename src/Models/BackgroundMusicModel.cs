/*
 * A plain holder for one background music track: its id, name and audio address, all stored as
 * strings.
 */
namespace 语音合成助手.Models
{
    /// <summary>
    /// 背景音乐
    /// </summary>
    public class BackgroundMusicModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public string url { get; set; }

        public BackgroundMusicModel(string id, string name, string url)
        {
            this.id = id;
            this.name = name;
            this.url = url;
        }
    }
}
