using Xunit;
using ZentaRa.Services;

namespace ZentaRa.Tests
{
    public class WordCountTests
    {
        [Theory]
        [InlineData("don't stop", 3)]
        [InlineData("", 0)]
        [InlineData("  One,two...  three!\n", 3)]
        public void GetWordCount_CountsRunsOfNonSpaceNonPunctuation(string text, int expected)
        {
            Assert.Equal(expected, new DocumentAnalysisService().GetWordCount(text));
        }
    }
}
