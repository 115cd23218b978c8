using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;

namespace CalsaLix.Common.MVVM.Services
{
    /// <summary>
    /// Tells the user of an unhandled exception and posts a report (product guid, source,
    /// exception text) to ErrorServer; a failed post is ignored.
    /// </summary>
    [Export(typeof(IUnhandledExceptionService))]
    public class UnhandledExceptionService : IUnhandledExceptionService
    {
        public Guid ProductGuid { private get; set; }

        public string ErrorServer { private get; set; }

        public void HandleException(string source, Exception exception)
        {
            string message = String.Format("An unexpected error occurred in {0}:{1}{1}{2}", source, Environment.NewLine, exception);
            MessageBox.Show(message, "Unexpected Error", MessageBoxButton.OK, MessageBoxImage.Error);
            PostReport(source, exception.ToString());
        }

        private void PostReport(string source, string exceptionText)
        {
            var report = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "product", ProductGuid.ToString() },
                { "source", source },
                { "exception", exceptionText },
            });
            Task.Run(async () =>
            {
                try
                {
                    using (var client = new HttpClient())
                    {
                        await client.PostAsync(ErrorServer, report);
                    }
                }
                catch (Exception)
                {
                    // The report is a courtesy; the program goes on without it.
                }
            });
        }
    }
}
