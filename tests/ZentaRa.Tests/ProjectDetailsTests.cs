/*
 * Checks that the subscribed details view model handles a ProjectChangedMessage with a null
 * project without throwing, and leaves Name null.
 */
using CalsaLix.Common.Services;
using Xunit;
using ZentaRa.Messages;
using ZentaRa.ViewModel.Workspaces;

namespace ZentaRa.Tests
{
    public class ProjectDetailsTests
    {
        [Fact]
        public void ClosingTheProject_LeavesTheDetailsAsTheyAre()
        {
            var messenger = new Messenger();
            var viewModel = new ProjectDetailsViewModel { BroadcastMessenger = messenger };
            // Called by hand, since no container composes this view model here.
            viewModel.OnImportsSatisfied();

            Assert.Null(Record.Exception(() => messenger.Send(new ProjectChangedMessage(null))));
            Assert.Null(viewModel.Name);
        }
    }
}
