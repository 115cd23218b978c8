/*
 * Starts the application by building a MEF container over three assemblies, storing it in the
 * shared Composition.Container, and composing the App itself so its imports get filled. Composing
 * triggers OnImportsSatisfied, which wires the shutdown message, configures the exception
 * reporting service and routes dispatcher exceptions to it. Only after that does startup pass the
 * command-line arguments to the exported handler. The App also exports the main dispatcher and the
 * recent-files path for other parts.
 */
namespace ZentaRa
{
    using System;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.IO;
    using System.Windows;
    using System.Windows.Threading;
    using CalsaLix.Common;
    using CalsaLix.Common.MVVM;
    using CalsaLix.Common.MVVM.Messages;
    using CalsaLix.Common.MVVM.Services;
    using CalsaLix.Common.Services;

    public partial class App : IPartImportsSatisfiedNotification
    {
        private static readonly Guid ProductGuid = new Guid("00000000-0000-0000-0000-000000000000");
        private const string ErrorReportServer = "http://errorreports.example/create_error_report";

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var appCatalog = new AssemblyCatalog(typeof(App).Assembly);
            var mvvmCatalog = new AssemblyCatalog(typeof(ViewModelBase).Assembly);
            var commonCatalog = new AssemblyCatalog(typeof(CalsaLix.Common.FileSystem).Assembly);
            var catalog = new AggregateCatalog(appCatalog, mvvmCatalog, commonCatalog);
            // The container must be set before ComposeParts and GetExportedValue below, because
            // both of them read it.
            Composition.Container = new CompositionContainer(catalog);
            Composition.Container.ComposeParts(this);
            MappingService.ViewAssemblies = new [] { typeof(App).Assembly };
            
            // The handler is resolved after composition, so it and anything it imports come from
            // the finished container.
            var commandLineHandler = Composition.Container.GetExportedValue<ICommandLineHandler>();
            commandLineHandler.SetCommandLineArgs(e.Args);
        }

        [Import]
        public IUnhandledExceptionService UnhandledExceptionService { get; set; }
        [Import]
        public IMessenger BroadcastMessenger { private get; set; }

        [Export("MainDispatcher")]
        public Dispatcher MainDispatcher { get { return MainWindow.Dispatcher; } }

        [Export("RecentFilesServiceSourceFile")]
        public string RecentFilesSourceFile
        {
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "CalsaLixRPG", "SnipePublisher", "RecentFiles.config");
            }
        }

        private void HandleExitApplicationMessage(InitShutdownMessage msg)
        {
            Shutdown();
        }

        public void OnImportsSatisfied()
        {
            BroadcastMessenger.Register<InitShutdownMessage>(HandleExitApplicationMessage);
            UnhandledExceptionService.ProductGuid = ProductGuid;
            UnhandledExceptionService.ErrorServer = ErrorReportServer;
            DispatcherUnhandledException += App_DispatcherUnhandledException;
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled keeps WPF from ending the process, and the service
            // decides what happens next.
            e.Handled = true;
            UnhandledExceptionService.HandleException(sender.ToString(), e.Exception);
        }
    }
}
