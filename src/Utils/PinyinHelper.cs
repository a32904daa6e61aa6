/*
 * Loads the embedded reading list into a dictionary once, on first use of the class, and answers
 * every lookup from that dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace 语音合成助手.Utils
{
    /// <summary>
    /// 多音字读音，数据为内嵌资源 Assets/polyphone.txt，每行“字:读音1,读音2”
    /// </summary>
    public class PinyinHelper
    {
        private static readonly Dictionary<string, List<string>> polyphones = Load();

        /// <summary>
        /// str 为一个多音字时返回它的各个读音，否则返回 null
        /// </summary>
        public static List<string> GetPinYinArray(string str)
        {
            // The stored list itself is returned, so a caller that changes it also changes what
            // later calls get.
            return polyphones.TryGetValue(str, out List<string> readings) ? readings : null;
        }

        private static Dictionary<string, List<string>> Load()
        {
            var result = new Dictionary<string, List<string>>();
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("语音合成助手.Assets.polyphone.txt"))
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Each line must contain a colon, or parts[1] throws while loading. If a
                    // character appears on two lines, the later line wins.
                    string[] parts = line.Split(':');
                    result[parts[0]] = new List<string>(parts[1].Split(','));
                }
            }
            return result;
        }
    }
}
