/*
 * Strips CR, LF, tab and every UTF-16 surrogate code unit from a text. A null text makes
 * Regex.Replace throw.
 */
using System.Text.RegularExpressions;

namespace 语音合成助手.Utils
{
    public class FilterTextUtil
    {
        /// <summary>
        /// 合成用文本：去掉换行、制表符和基本平面以外的字符（如表情），停顿、儿化音、多音字标记保留
        /// </summary>
        public static string filterText(string text)
        {
            return Regex.Replace(text, @"[\r\n\t]|[\uD800-\uDFFF]", "");
        }
    }
}
