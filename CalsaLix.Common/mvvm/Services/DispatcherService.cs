/*
 * Forwards work to the dispatcher imported under the contract name MainDispatcher, except
 * background tasks, which go to the thread pool through Task.Factory.StartNew.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace CalsaLix.Common.MVVM.Services
{
    [Export(typeof(IDispatcherService))]
    public class DispatcherService : IDispatcherService
    {
        /// <summary>
        /// The getter is private, so only composition sets this; every method here but
        /// StartBackgroundTask needs it set.
        /// </summary>
        [Import("MainDispatcher")]
        public Dispatcher Dispatcher { private get; set; }

        public void Invoke(Action action)
        {
            Dispatcher.Invoke(action);
        }

        public void BeginInvoke(Action action)
        {
            Dispatcher.BeginInvoke(action);
        }

        public void BeginInvoke<T>(Action<T> action, T argument)
        {
            Dispatcher.BeginInvoke(action, argument);
        }

        public void StartBackgroundTask<T>(Action<T> task, T argument)
        {
            Task.Factory.StartNew(() => task(argument));
        }
    }
}
