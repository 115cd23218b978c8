using System;
using System.Windows.Input;

namespace CalsaLix.Common.MVVM
{
    /// <summary>
    /// A command whose delegate returns a result. Executed as a plain ICommand the result is
    /// dropped; a button or menu item using CommandResult.Command hands the result on to
    /// CommandResult.ResultCommand.
    /// </summary>
    public class ResultCommand<TParam, TResult> : ICommand, IResultCommand
    {
        private readonly Func<TParam, TResult> _execute;
        private readonly Func<TParam, bool> _canExecute;

        public ResultCommand(string name, Func<TParam, TResult> execute)
            : this(name, execute, null)
        {
        }

        public ResultCommand(string name, Func<TParam, TResult> execute, Func<TParam, bool> canExecute)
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

        object IResultCommand.ExecuteForResult(object parameter)
        {
            return _execute(ToParameter(parameter));
        }

        private static TParam ToParameter(object parameter)
        {
            return parameter is TParam ? (TParam)parameter : default(TParam);
        }
    }

    internal interface IResultCommand
    {
        object ExecuteForResult(object parameter);
    }
}
