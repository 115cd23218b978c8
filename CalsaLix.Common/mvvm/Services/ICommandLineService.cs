namespace CalsaLix.Common.MVVM.Services
{
    /// <summary>
    /// The arguments the application was started with.
    /// </summary>
    public interface ICommandLineService
    {
        bool HasCommandLineArgs { get; }

        string[] GetCommandLineArgs();
    }
}
