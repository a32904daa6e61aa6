using Xunit;
using 语音合成助手.Common;
using 语音合成助手.Utils;

// Every test shares the one config file of the test host, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace 语音合成助手.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void WrittenValueIsReadBackAndReplacedAndAnAbsentKeyIsNull()
        {
            UserInfo.UpdateSettingString("anchorName", "智靖");
            Assert.Equal("智靖", UserInfo.GetSettingString("anchorName"));
            UserInfo.UpdateSettingString("anchorName", "晓悦");
            Assert.Equal("晓悦", UserInfo.GetSettingString("anchorName"));
            Assert.Null(UserInfo.GetSettingString("noSuchKey"));
        }

        [Fact]
        public void MachineIdStaysTheSame()
        {
            string first = APP.MachineId;
            Assert.False(string.IsNullOrEmpty(first));
            Assert.Equal(first, APP.MachineId);
        }
    }
}
