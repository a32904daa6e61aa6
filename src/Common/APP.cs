/*
 * Holds the service addresses and per-request values. The four URL fields are read from settings
 * once, when the class is first used, while the properties recompute or reread their value on
 * every access.
 */
using System;
using System.Reflection;
using 语音合成助手.Utils;

namespace 语音合成助手.Common
{
    /// <summary>
    /// 服务地址与请求公共参数
    /// </summary>
    public class APP
    {
        /// <summary>
        /// Later UpdateSettingString calls do not change these fields for the rest of the process.
        /// </summary>
        public static string BaseUrl_data = UserInfo.GetSettingString("BaseUrl_data");
        public static string BaseUrl_mainData = UserInfo.GetSettingString("BaseUrl_mainData");
        public static string Share_mainData = UserInfo.GetSettingString("Share_mainData");
        public static string BaseUrl_advertisement = UserInfo.GetSettingString("BaseUrl_advertisement");

        //程序版本号
        public static string Version => Assembly.GetExecutingAssembly().GetName().Version.ToString();

        //当前Unix时间戳（秒）
        public static string TimeStamp => DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();

        //机器码，首次使用时生成并保存
        public static string MachineId
        {
            get
            {
                string machineId = UserInfo.GetSettingString("machineId");
                if (string.IsNullOrEmpty(machineId))
                {
                    // The N format gives 32 hex digits with no hyphens, and saving it makes every
                    // later read return the same id.
                    machineId = Guid.NewGuid().ToString("N");
                    UserInfo.UpdateSettingString("machineId", machineId);
                }
                return machineId;
            }
        }

        public static string UserId => UserInfo.GetSettingString("userid");
    }
}
