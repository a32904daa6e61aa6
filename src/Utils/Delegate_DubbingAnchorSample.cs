/*
 * Static relay for samples: Send has no getter, so a sent sample is not stored anywhere.
 */
using System;
using 语音合成助手.Models;

namespace 语音合成助手.Utils
{
    /// <summary>
    /// 主播页选中的情感样音，交给配音页
    /// </summary>
    public class Delegate_DubbingAnchorSample
    {
        public static event Action<DubbingAnchorSampleModel> Get;

        public static DubbingAnchorSampleModel Send
        {
            set { Get?.Invoke(value); }
        }
    }
}
