namespace CalsaLix.Common.MVVM.Messages
{
    /// <summary>
    /// Announces that the application is about to shut down; a receiver may cancel it.
    /// </summary>
    public class InitShutdownMessage
    {
        public bool CancelShutdown { get; set; }
    }
}
