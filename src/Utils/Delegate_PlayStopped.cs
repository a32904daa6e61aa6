/*
 * Static relay for a play-stop code, which NAudioPlayerUtil sends when a reported playback ends.
 */
using System;

namespace 语音合成助手.Utils
{
    /// <summary>
    /// 一帧播放结束："0"播完，"1"出错
    /// </summary>
    public class Delegate_PlayStopped
    {
        public static event Action<string> Get;

        public static string Send
        {
            set { Get?.Invoke(value); }
        }
    }
}
