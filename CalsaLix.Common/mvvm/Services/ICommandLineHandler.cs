namespace CalsaLix.Common.MVVM.Services
{
    /// <summary>
    /// Takes the arguments the application was started with.
    /// </summary>
    public interface ICommandLineHandler
    {
        void SetCommandLineArgs(string[] args);
    }
}
