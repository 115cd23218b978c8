using System.ComponentModel.Composition;
using ZentaRa.Services.Builder;
using CalsaLix.Common.Services;
using CalsaLix.Schemas;
using CalsaLix.Common;
using ZentaRa.ViewModel.Workspaces;
using ZentaRa.Model;

namespace ZentaRa.ViewModel.NavigationItems
{
    /// <summary>
    /// Navigation item for the build view model.
    /// </summary>
    [Export(typeof(INavigationItem))]
    public class Build
        : NavigationItemViewModeBase
    {
        /// <summary>
        /// Default no-argument constructor.
        /// </summary>
        public Build()
            : base(6, "Build Project", "/View/Images/32/Gear.png")
        {
            // Passing 6 as the display order places this item in the navigation list relative to
            // the other items.
            Workspace = new BuildReportViewModel();
        }

        /// <summary>
        /// Sets the state of the project build.
        /// </summary>
        /// <param name="buildState">The state of the build.</param>
        public void SetProjectBuildState(BuildState buildState)
        {
            (this.Workspace as BuildReportViewModel).State = buildState;
        }
    }
}
