/*
 * Static relay for anchors: setting Send calls each Get subscriber at once, on the setter's
 * thread.
 */
using System;
using 语音合成助手.Models;

namespace 语音合成助手.Utils
{
    /// <summary>
    /// 主播页选中的主播，交给配音页
    /// </summary>
    public class Delegate_DubbingAnchor
    {
        public static event Action<DubbingAnchorModel> Get;

        public static DubbingAnchorModel Send
        {
            set { Get?.Invoke(value); }
        }
    }
}
