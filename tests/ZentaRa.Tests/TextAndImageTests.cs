/*
 * Checks word counting and thumbnail sizing.
 */
using Xunit;
using ZentaRa.Services;

namespace ZentaRa.Tests
{
    public class TextAndImageTests
    {
        [Theory]
        [InlineData("don't stop", 3)]
        [InlineData("", 0)]
        [InlineData("  One,two...  three!\n", 3)]
        public void GetWordCount_CountsRunsOfNonSpaceNonPunctuation(string text, int expected)
        {
            // Words are runs broken by spaces or punctuation, so "don't stop" counts "don", "t"
            // and "stop" as 3.
            Assert.Equal(expected, new DocumentAnalysisService().GetWordCount(text));
        }

        [Theory]
        [InlineData(300, 200, 150, 100)]
        [InlineData(200, 400, 75, 150)]
        [InlineData(600, 600, 150, 150)]
        [InlineData(100, 40, 100, 40)]
        public void GetThumbnailSize_FitsWithin150KeepingAspect(double width, double height, int expectedWidth, int expectedHeight)
        {
            int thumbWidth, thumbHeight;
            // The longer side is scaled to 150: for 300x200 the factor is 0.5, giving 150x100, and
            // for 200x400 it gives 75x150. 100x40 already fits and is not enlarged.
            ImageManager.GetThumbnailSize(width, height, out thumbWidth, out thumbHeight);

            Assert.Equal(expectedWidth, thumbWidth);
            Assert.Equal(expectedHeight, thumbHeight);
        }
    }
}
