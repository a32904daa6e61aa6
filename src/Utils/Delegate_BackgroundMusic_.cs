/*
 * A second music relay with its own Get event, separate from the subscribers of
 * Delegate_BackgroundMusic.
 */
using System;
using 语音合成助手.Models;

namespace 语音合成助手.Utils
{
    /// <summary>
    /// 合成设置面板上传或移除的音乐，交给配音页
    /// </summary>
    public class Delegate_BackgroundMusic_
    {
        public static event Action<BackgroundMusicModel> Get;

        public static BackgroundMusicModel Send
        {
            set { Get?.Invoke(value); }
        }
    }
}
