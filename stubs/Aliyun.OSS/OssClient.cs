// Stand-in for the Aliyun OSS SDK's OssClient (the SDK is not served by NuGet here).
// PutObject uploads the file as a plain HTTP PUT of its bytes to {endpoint}/{bucketName}/{key};
// the access keys are taken but sign nothing.
using System;
using System.IO;
using System.Net.Http;

namespace Aliyun.OSS
{
    public class OssClient
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly string endpoint;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
        {
            this.endpoint = endpoint.TrimEnd('/');
        }

        public void PutObject(string bucketName, string key, string fileToUpload)
        {
            var content = new ByteArrayContent(File.ReadAllBytes(fileToUpload));
            var response = client.PutAsync(endpoint + "/" + bucketName + "/" + key, content).GetAwaiter().GetResult();
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception("PutObject failed: " + (int)response.StatusCode + " " + response.ReasonPhrase);
            }
        }
    }
}
