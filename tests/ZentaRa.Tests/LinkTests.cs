/*
 * Checks two link features. Internal URIs built for a section or an embedded file must resolve
 * back to the same object in a package, and must fail for ids the package lacks or for ordinary
 * web addresses. The link dialog's view model may allow a link only with non-blank text and an
 * absolute http or https address. Each test builds its own package or view model, so nothing is
 * shared between runs.
 */
using System;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using Xunit;
using ZentaRa.Model;
using ZentaRa.ViewModel.Dialogs;

namespace ZentaRa.Tests
{
    public class LinkTests
    {
        [Fact]
        public void InternalUri_ReadsBackWhatItBuilds_AndOnlyThat()
        {
            // The section is reached only through its chapter, and the file only through
            // package.Files, so both lookups must search those places.
            var section = new PublisherSection(4, "Four", "four.xaml");
            var file = new PublisherEmbeddedFile(2, "Map", "map.pdf");
            var package = new Package();
            package.Chapters.Add(new PublisherChapter(1, "One", section));
            package.Files.Add(file);
            PublisherSection foundSection;
            PublisherEmbeddedFile foundFile;

            Assert.True(InternalUri.TryParseSection(InternalUri.Build(section), package, out foundSection));
            // Same rather than Equal: resolving must hand back the instance held in the package,
            // not an equal copy.
            Assert.Same(section, foundSection);
            Assert.True(InternalUri.TryParseFile(InternalUri.Build(file), package, out foundFile));
            Assert.Same(file, foundFile);

            // Id 9 is in neither collection, so a well-formed internal URI must still fail to
            // resolve.
            Assert.False(InternalUri.TryParseSection(InternalUri.Build(new PublisherSection(9, "Gone", "gone.xaml")), package, out foundSection));
            Assert.False(InternalUri.TryParseFile(InternalUri.Build(new PublisherEmbeddedFile(9, "Gone", "gone.pdf")), package, out foundFile));
            // The path looks like section 4, but an http address must never be taken for an
            // internal link.
            var web = new Uri("http://example.com/section/4");
            Assert.False(InternalUri.TryParseSection(web, package, out foundSection));
            Assert.False(InternalUri.TryParseFile(web, package, out foundFile));
        }

        /// <summary>
        /// Both Section-mode rows expect false with no address. Whitespace-only text fails even
        /// with a good address. So do ftp and the relative "home.html"; only http and https pass.
        /// </summary>
        [Theory]
        [InlineData("", LinkMode.Section, null, false)]
        [InlineData("Home", LinkMode.Section, null, false)]
        [InlineData(" ", LinkMode.Web, "https://example.com/", false)]
        [InlineData("Home", LinkMode.Web, "ftp://example.com/", false)]
        [InlineData("Home", LinkMode.Web, "home.html", false)]
        [InlineData("Home", LinkMode.Web, "https://example.com/", true)]
        [InlineData("Home", LinkMode.Web, "http://example.com/", true)]
        public void CanCreateLink_NeedsTextAndAbsoluteHttpAddress(string text, LinkMode mode, string address, bool expected)
        {
            var viewModel = new EditLinkViewModel
            {
                LinkText = text,
                LinkMode = mode,
                WebAddress = address == null ? null : new Uri(address, UriKind.RelativeOrAbsolute),
            };

            Assert.Equal(expected, viewModel.CanCreateLink());
        }
    }
}
