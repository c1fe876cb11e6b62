using System.Text;
using Xunit;

namespace Magjector.Tests
{
    public class EncodingToolTest
    {
        // Opening a text file (#38) reads it in the encoding that GuessEncoding picks.
        [Theory]
        [InlineData(932)]
        [InlineData(51932)]
        [InlineData(50220)]
        [InlineData(65001)]
        public void GuessesTheJapaneseEncodingOfAText(int codePage)
        {
            var encoding = Encoding.GetEncoding(codePage);
            var bytes = encoding.GetBytes("日本語のテキストファイルです。\r\n二行目もあります。");

            Assert.Equal(codePage, EncodingTool.GuessEncoding(bytes).CodePage);
        }

        [Fact]
        public void RefusesBinaryData()
        {
            Assert.Null(EncodingTool.GuessEncoding(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x01, 0xFF }));
        }
    }
}
