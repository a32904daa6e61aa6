/*
 * Checks that text filtering strips control characters and emoji while leaving bracket markers in
 * place. It also checks that the pinyin lookup returns readings only for characters with several
 * pronunciations.
 */
using Xunit;
using 语音合成助手.Utils;

namespace 语音合成助手.Tests
{
    public class TextTests
    {
        [Fact]
        public void FilterTextDropsLineBreaksTabsAndEmojiButKeepsMarkers()
        {
            // CR, LF, tab and the emoji are dropped; the [1.5], [儿] and [行=háng] markers survive
            // unchanged.
            Assert.Equal("停一下[1.5]花[儿][行=háng]业。", FilterTextUtil.filterText("停一下\r\n[1.5]\t花[儿]😀[行=háng]\n业。"));
        }

        [Fact]
        public void PolyphonesGiveTheirReadingsAndOthersNull()
        {
            var readings = PinyinHelper.GetPinYinArray("行");
            Assert.Contains("háng", readings);
            Assert.Contains("xíng", readings);
            Assert.Null(PinyinHelper.GetPinYinArray("我"));
            Assert.Null(PinyinHelper.GetPinYinArray("a"));
        }
    }
}
