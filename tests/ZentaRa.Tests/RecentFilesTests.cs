/*
 * Checks recent-project tracking through composition. Touching a file puts it first, pin toggles
 * stick, and a second composition over the same source file reads back the same list.
 * ComposeStartPage sets the shared Composition.Container, so each call replaces the container
 * before it.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Services;
using Xunit;
using ZentaRa.ViewModel.Workspaces;

namespace ZentaRa.Tests
{
    public class RecentFilesTests
    {
        // Composes a start page as the program does, over a fresh container.
        private static StartPageViewModel ComposeStartPage(string sourceFile, out IRecentFilesService service)
        {
            // The catalog holds only RecentFilesService, so the service and the path exported
            // below are the only parts the container can supply.
            var container = new CompositionContainer(new TypeCatalog(typeof(RecentFilesService)));
            var batch = new CompositionBatch();
            // The source path reaches the service through this contract name.
            batch.AddExportedValue("RecentFilesServiceSourceFile", sourceFile);
            container.Compose(batch);
            Composition.Container = container;

            var page = new StartPageViewModel();
            Composition.Compose(page);
            // Touches made through this service must show up in the page's list, as the assertions
            // below expect.
            service = container.GetExportedValue<IRecentFilesService>();
            return page;
        }

        [Fact]
        public void RecentProjects_TouchedFirst_PinsKept_ReadBackByNewInstance()
        {
            // The file sits in a fresh random directory, which is deleted with its contents at the
            // end.
            string sourceFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "RecentFiles.config");
            IRecentFilesService service;
            var page = ComposeStartPage(sourceFile, out service);

            service.TouchFile("Projects", "/books/a.shproj");
            service.TouchFile("Projects", "/books/b.shproj");
            // Touching a again moves it back ahead of b instead of adding a duplicate: a, b, a
            // gives a, b.
            service.TouchFile("Projects", "/books/a.shproj");
            Assert.Equal(new[] { "/books/a.shproj", "/books/b.shproj" }, page.RecentProjects.Select(f => f.File));

            // Entry 0 on, entry 1 on, entry 0 off, leaving false then true.
            page.TogglePinnedStateCommand.Execute(page.RecentProjects[0]);
            page.TogglePinnedStateCommand.Execute(page.RecentProjects[1]);
            page.TogglePinnedStateCommand.Execute(page.RecentProjects[0]);
            Assert.Equal(new[] { false, true }, page.RecentProjects.Select(f => f.IsPinned));

            // A new container and page: NotSame shows the list was rebuilt, and matching file and
            // pin pairs show the state was persisted to the source file.
            var reread = ComposeStartPage(sourceFile, out service);
            Assert.NotSame(page.RecentProjects, reread.RecentProjects);
            Assert.Equal(page.RecentProjects.Select(f => f.File + f.IsPinned), reread.RecentProjects.Select(f => f.File + f.IsPinned));
            Directory.Delete(Path.GetDirectoryName(sourceFile), true);
        }
    }
}
