using System;
using System.Windows.Input;

namespace CalsaLix.Common.MVVM
{
    /// <summary>
    /// A command running a delegate without a parameter; WPF re-queries CanExecute through the
    /// CommandManager.
    /// </summary>
    public class BasicCommand : BasicCommand<object>
    {
        public BasicCommand(string name, Action execute)
            : this(name, execute, null)
        {
        }

        public BasicCommand(string name, Action execute, Func<bool> canExecute)
            : base(name, parameter => execute(), canExecute == null ? null : parameter => canExecute())
        {
        }

        /// <summary>
        /// Makes WPF ask every command again whether it can execute.
        /// </summary>
        public static void RefreshCanExecute()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }

    /// <summary>
    /// A command taking a parameter of type T; a missing parameter, or one of another type, is
    /// passed as default(T).
    /// </summary>
    public class BasicCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public BasicCommand(string name, Action<T> execute, Func<T, bool> canExecute)
        {
            Name = name;
            _execute = execute;
            _canExecute = canExecute;
        }

        public string Name { get; private set; }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(ToParameter(parameter));
        }

        public void Execute(object parameter)
        {
            _execute(ToParameter(parameter));
        }

        protected static T ToParameter(object parameter)
        {
            return parameter is T ? (T)parameter : default(T);
        }
    }
}
