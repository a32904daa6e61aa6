/*
 * Static relay for a text, which Template sets through Send when a copy template is used.
 */
using System;

namespace 语音合成助手.Utils
{
    /// <summary>
    /// 文案模板页选中的文案，交给配音页
    /// </summary>
    public class Delegate_Text
    {
        public static event Action<string> Get;

        public static string Send
        {
            set { Get?.Invoke(value); }
        }
    }
}
