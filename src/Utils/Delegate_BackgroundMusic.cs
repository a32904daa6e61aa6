/*
 * Static relay: setting Send raises Get with the music, and when there are no subscribers the
 * value is dropped.
 */
using System;
using 语音合成助手.Models;

namespace 语音合成助手.Utils
{
    /// <summary>
    /// 背景音乐页选中的音乐，交给配音页和合成设置面板
    /// </summary>
    public class Delegate_BackgroundMusic
    {
        public static event Action<BackgroundMusicModel> Get;

        public static BackgroundMusicModel Send
        {
            set { Get?.Invoke(value); }
        }
    }
}
