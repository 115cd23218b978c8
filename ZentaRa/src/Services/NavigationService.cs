/*
 * Opens an absolute URI through the operating system shell, and is exported through MEF as the
 * navigation service. A null or relative URI is rejected with an exception before any process is
 * started.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace ZentaRa.Services
{
    [Export(typeof(INavigationService))]
    public class NavigationService : ServiceBase, INavigationService
    {
        public void NavigateTo(Uri destination)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination is required");
            }

            if (!destination.IsAbsoluteUri)
            {
                throw new ArgumentException("NavigateTo can only navigate to an absolute URI");
            }

            Process.Start(new ProcessStartInfo(destination.ToString()) { UseShellExecute = true });
        }
    }
}
