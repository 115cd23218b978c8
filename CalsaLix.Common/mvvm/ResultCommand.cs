using System;

namespace CalsaLix.Common.MVVM
{
    /// <summary>
    /// A command whose delegate returns a result. Executed as a plain ICommand the result is
    /// dropped; a button or menu item using CommandResult.Command hands the result on to
    /// CommandResult.ResultCommand.
    /// </summary>
    public class ResultCommand<TParam, TResult> : BasicCommand<TParam>, IResultCommand
    {
        private readonly Func<TParam, TResult> _execute;

        public ResultCommand(string name, Func<TParam, TResult> execute)
            : this(name, execute, null)
        {
        }

        public ResultCommand(string name, Func<TParam, TResult> execute, Func<TParam, bool> canExecute)
            : base(name, parameter => execute(parameter), canExecute)
        {
            _execute = execute;
        }

        object IResultCommand.ExecuteForResult(object parameter)
        {
            return _execute(ToParameter(parameter));
        }
    }

    internal interface IResultCommand
    {
        object ExecuteForResult(object parameter);
    }
}
