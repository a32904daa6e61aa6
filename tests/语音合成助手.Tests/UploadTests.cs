/*
 * Uploads a temporary file through AliyunOssUtil to a local EchoServer. The endpoint and bucket
 * come from settings. The test then checks the request that arrived and the address that upload
 * returns.
 */
using System.IO;
using System.Text;
using Xunit;
using 语音合成助手.Utils;

namespace 语音合成助手.Tests
{
    public class UploadTests
    {
        [Fact]
        public void UploadPutsTheFileBytesAtBucketAndKeyAndReturnsItsAddress()
        {
            string received = null;
            using var server = new EchoServer((request, body) =>
            {
                received = request.HttpMethod + " " + request.RawUrl + " " + body;
                // The reply body is irrelevant here; only the captured request matters.
                return "";
            });
            // The endpoint may carry a path; the bucket and then the key are appended after it.
            UserInfo.UpdateSettingString("OssEndpoint", server.BaseUrl + "/oss");
            UserInfo.UpdateSettingString("OssBucket", "voice");
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "mp3 bytes", Encoding.UTF8);

            var uri = AliyunOssUtil.upload("web2/music/2026/12/14/u4207.mp3", file);

            // One PUT whose body is exactly the file's bytes, sent to endpoint/bucket/key.
            Assert.Equal("PUT /oss/voice/web2/music/2026/12/14/u4207.mp3 mp3 bytes", received);
            Assert.Equal(server.BaseUrl + "/oss/voice/web2/music/2026/12/14/u4207.mp3", uri.ToString());
            File.Delete(file);
        }
    }
}
