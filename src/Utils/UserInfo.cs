/*
 * Reads and writes the appSettings of the program's own config file through ConfigurationManager.
 */
using System.Configuration;

namespace 语音合成助手.Utils
{
    /// <summary>
    /// 读写程序配置文件的 appSettings
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 读取配置，没有该键时返回 null
        /// </summary>
        public static string GetSettingString(string name)
        {
            return ConfigurationManager.AppSettings[name];
        }

        /// <summary>
        /// 新增或替换配置并保存，刷新后下次读取即可取到
        /// </summary>
        public static void UpdateSettingString(string name, string value)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (config.AppSettings.Settings[name] == null)
            {
                config.AppSettings.Settings.Add(name, value);
            }
            else
            {
                config.AppSettings.Settings[name].Value = value;
            }
            // Modified writes only the changed settings back to the file.
            config.Save(ConfigurationSaveMode.Modified);
            // Without the refresh, GetSettingString keeps returning the cached old value.
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
