/*
 * Plays music through a private NAudioPlayerUtil of its own, so Play and DisPose here never stop
 * what NAudioPlayerUtil.Instance is playing, and each Play replaces the previous track.
 */
namespace 语音合成助手.Utils
{
    /// <summary>
    /// 配音下的背景音乐播放器，与配音各用一个设备，不报告播放结束
    /// </summary>
    public class NAudioBgmPlayerUtil
    {
        public static NAudioBgmPlayerUtil Instance { get; } = new NAudioBgmPlayerUtil();

        private readonly NAudioPlayerUtil player = new NAudioPlayerUtil();

        public void Play(string url)
        {
            player.Play(url, false);
        }

        public void DisPose()
        {
            player.DisPose();
        }
    }
}
