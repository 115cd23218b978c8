using System.ComponentModel.Composition;

namespace CalsaLix.Common.MVVM.Services
{
    /// <summary>
    /// One shared instance serves both contracts: the application hands the arguments in through
    /// ICommandLineHandler, view models read them through ICommandLineService.
    /// </summary>
    [Export(typeof(ICommandLineService))]
    [Export(typeof(ICommandLineHandler))]
    public class CommandLineService : ICommandLineService, ICommandLineHandler
    {
        private string[] _args = new string[0];

        public bool HasCommandLineArgs
        {
            get { return _args.Length > 0; }
        }

        public string[] GetCommandLineArgs()
        {
            return _args;
        }

        public void SetCommandLineArgs(string[] args)
        {
            _args = args ?? new string[0];
        }
    }
}
