using System.Linq;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using Xunit;
using ZentaRa.Model;

namespace ZentaRa.Tests
{
    public class ModelTests
    {
        [Fact]
        public void ChaptersAndSections_StayInStep()
        {
            var first = new PublisherSection(1, "First", "first.xaml");
            var moved = new PublisherSection(5, "Moved", "moved.xaml");
            var last = new PublisherSection(3, "Last", "last.xaml");
            var one = new PublisherChapter(1, "One", first, moved);
            var two = new PublisherChapter(2, "Two", last);
            var package = new Package();
            package.Chapters.Add(one);
            package.Chapters.Add(two);

            Assert.Same(one, moved.Chapter);
            one.RemoveSection(moved);
            Assert.Null(moved.Chapter);
            two.AddSection(moved, 0);
            Assert.Same(two, moved.Chapter);

            Assert.Equal(new[] { 1, 5, 3 }, package.AllSections.Select(s => s.Id));
            Assert.Equal(6, package.AllSections.NextId());
            Assert.Equal(3, package.Chapters.NextId());
        }
    }
}
