/*
 * Static relay for TransferData. Handlers added to Get stay held until they are removed.
 */
using System;
using 语音合成助手.Models;

namespace 语音合成助手.Utils
{
    /// <summary>
    /// 配音页合成完的配音信息，交给合成设置面板
    /// </summary>
    public class Delegate_TransferData
    {
        public static event Action<TransferData> Get;

        public static TransferData Send
        {
            set { Get?.Invoke(value); }
        }
    }
}
