using System;

namespace CalsaLix.Common.MVVM.Services
{
    /// <summary>
    /// Runs work on the UI thread, or in the background.
    /// </summary>
    public interface IDispatcherService
    {
        /// <summary>
        /// Runs the action on the UI thread and waits for it.
        /// </summary>
        void Invoke(Action action);

        void BeginInvoke(Action action);

        void BeginInvoke<T>(Action<T> action, T argument);

        void StartBackgroundTask<T>(Action<T> task, T argument);
    }
}
