/*
 * Points the RequestApi wrappers at a local EchoServer and checks the address, content type and
 * JSON body that each wrapper posts. A second test checks that a failed connection, or a reply
 * that is not JSON, comes back as null instead of throwing.
 */
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Xunit;
using 语音合成助手.Api;
using 语音合成助手.Common;
using 语音合成助手.Utils;

namespace 语音合成助手.Tests
{
    public class RequestTests
    {
        /// <summary>
        /// Sets all three base addresses so that every wrapper, whichever base it uses, reaches the
        /// same server.
        /// </summary>
        private static void PointAt(string baseUrl)
        {
            APP.BaseUrl_data = baseUrl;
            APP.BaseUrl_mainData = baseUrl;
            APP.Share_mainData = baseUrl;
        }

        [Fact]
        public async Task WrappersPostMethodUserAndParamsToTheirAddresses()
        {
            // Echoes the raw URL, the content type and the parsed body back as JSON so the test
            // can inspect the request. JObject.Parse requires the posted body to be JSON.
            using var server = new EchoServer((request, body) =>
                new JObject { { "url", request.RawUrl }, { "contentType", request.ContentType }, { "body", JObject.Parse(body) } }.ToString());
            PointAt(server.BaseUrl);
            // The wrappers take userid from this setting and put it into each request body.
            UserInfo.UpdateSettingString("userid", "u42");

            JObject synth = await RequestApi.Synth(new JObject { { "text", "你好" } });
            // t= can be any run of digits. MachineId goes into the pattern unescaped, so the match
            // expects it with no regex metacharacters.
            Assert.Matches("^/wintts/tts/api/c=1014&v=2\\.2&t=\\d+&a=winyyhczs&d=" + APP.MachineId + "$", synth["url"].ToString());
            Assert.StartsWith("application/json", synth["contentType"].ToString());
            Assert.Equal("synthV2", synth["body"]["method"].ToString());
            Assert.Equal("u42", synth["body"]["userid"].ToString());
            Assert.Equal("你好", synth["body"]["params"]["text"].ToString());

            JObject anchors = await RequestApi.getAnchorDatas();
            // This address is versioned by APP.Version, whose dots are escaped for the regex.
            Assert.Matches("^/api/api\\.php\\?c=1101&v=" + APP.Version.Replace(".", "\\.") + "&t=\\d+&a=winyyhczs&d=" + APP.MachineId + "$", anchors["url"].ToString());
            Assert.Equal("GetAnchorDetailV2", anchors["body"]["method"].ToString());

            JObject save = await RequestApi.managerUserWorks(new JObject { { "title", "作品" } });
            // This address has no path prefix and no d= machine id.
            Assert.Matches("^/c=2001&v=3\\.2&t=\\d+&a=winyyhczs$", save["url"].ToString());
            Assert.Equal("saveWork", save["body"]["method"].ToString());
            Assert.Equal("作品", save["body"]["params"]["title"].ToString());
        }

        [Fact]
        public async Task NoServerOrAReplyThatIsNotJsonGivesNull()
        {
            // A free port with nothing listening, so the connection fails.
            PointAt("http://127.0.0.1:" + EchoServer.FreePort());
            Assert.Null(await RequestApi.SplitText(new JObject { { "text", "一" } }));

            // The server answers, but with HTML, which cannot be parsed as JSON.
            using var server = new EchoServer((request, body) => "<html>502 Bad Gateway</html>");
            PointAt(server.BaseUrl);
            Assert.Null(await RequestApi.SplitText(new JObject { { "text", "一" } }));
        }
    }
}
