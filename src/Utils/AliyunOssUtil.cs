/*
 * Uploads a local file to object storage, reading the settings anew on every call, then builds the
 * object's address itself.
 */
using Aliyun.OSS;
using System;

namespace 语音合成助手.Utils
{
    public class AliyunOssUtil
    {
        /// <summary>
        /// 上传文件到 OSS，返回文件地址
        /// </summary>
        public static Uri upload(string key, string filePath)
        {
            string endpoint = UserInfo.GetSettingString("OssEndpoint");
            string bucket = UserInfo.GetSettingString("OssBucket");
            OssClient client = new OssClient(endpoint, UserInfo.GetSettingString("OssAccessKeyId"), UserInfo.GetSettingString("OssAccessKeySecret"));
            client.PutObject(bucket, key, filePath);
            // The address is path-style: endpoint E, bucket B and key K give E/B/K, and the
            // storage service is not asked for it.
            return new Uri($"{endpoint}/{bucket}/{key}");
        }
    }
}
