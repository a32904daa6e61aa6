using NAudio.Wave;

namespace 语音合成助手.Utils
{
    /// <summary>
    /// 配音与试听的播放器。Play 先停掉正在播放的音频；reportStopped 为 true 时，
    /// 播放自行结束后通过 Delegate_PlayStopped 报告："0"播完，"1"出错。
    /// </summary>
    public class NAudioPlayerUtil
    {
        public static NAudioPlayerUtil Instance { get; } = new NAudioPlayerUtil();

        private WaveOutEvent device;
        private MediaFoundationReader reader;

        public void Play(string url, bool reportStopped)
        {
            DisPose();
            reader = new MediaFoundationReader(url);
            // WaveOutEvent raises PlaybackStopped on the thread that created it, here the UI thread.
            device = new WaveOutEvent();
            if (reportStopped)
            {
                device.PlaybackStopped += Device_PlaybackStopped;
            }
            device.Init(reader);
            device.Play();
        }

        private void Device_PlaybackStopped(object sender, StoppedEventArgs e)
        {
            // A stop already posted by a device that DisPose has released is not reported.
            if (sender != device)
            {
                return;
            }
            DisPose();
            Delegate_PlayStopped.Send = e.Exception == null ? "0" : "1";
        }

        /// <summary>
        /// 停止并释放，不报告播放结束
        /// </summary>
        public void DisPose()
        {
            if (device != null)
            {
                device.PlaybackStopped -= Device_PlaybackStopped;
                device.Stop();
                device.Dispose();
                device = null;
            }
            reader?.Dispose();
            reader = null;
        }
    }
}
