/*
 * Lets a button or menu item run a command and pass whatever it returns to a second command.
 * Setting the attached Command wraps that command in a ChainedCommand and puts the wrapper in the
 * element's own Command property, so the element's usual click handling drives it. ResultCommand
 * and ResultTarget are read only when the wrapper executes, so they may be set before or after
 * Command and may change later.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace CalsaLix.Common.MVVM
{
    /// <summary>
    /// Attached properties for a button or menu item that runs a ResultCommand and hands its
    /// result, when not null, to a second command:
    /// <code>
    /// &lt;Button mvvm:CommandResult.Command="{Binding SelectImageCommand}"
    ///         mvvm:CommandResult.ResultCommand="{x:Static view:FlowDocCommands.InsertImage}"
    ///         mvvm:CommandResult.ResultTarget="{Binding ElementName=documentView}" /&gt;
    /// </code>
    /// The element's own CommandParameter goes to the first command. A routed ResultCommand is
    /// executed on ResultTarget (or on the element when no target is given).
    /// </summary>
    public static class CommandResult
    {
        /// <summary>
        /// The change callback on this property is where the wrapping happens; the other two
        /// properties have no callback.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(CommandResult),
                                                new PropertyMetadata(null, OnCommandChanged));

        public static readonly DependencyProperty ResultCommandProperty =
            DependencyProperty.RegisterAttached("ResultCommand", typeof(ICommand), typeof(CommandResult),
                                                new PropertyMetadata(null));

        public static readonly DependencyProperty ResultTargetProperty =
            DependencyProperty.RegisterAttached("ResultTarget", typeof(IInputElement), typeof(CommandResult),
                                                new PropertyMetadata(null));

        public static ICommand GetCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }

        public static ICommand GetResultCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ResultCommandProperty);
        }

        public static void SetResultCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ResultCommandProperty, value);
        }

        public static IInputElement GetResultTarget(DependencyObject obj)
        {
            return (IInputElement)obj.GetValue(ResultTargetProperty);
        }

        public static void SetResultTarget(DependencyObject obj, IInputElement value)
        {
            obj.SetValue(ResultTargetProperty, value);
        }

        /// <summary>
        /// Writes the element's own Command directly, which replaces any value or binding already
        /// there; setting the attached property back to null clears it. Elements other than
        /// ButtonBase and MenuItem are rejected with NotSupportedException at the moment the
        /// property is set.
        /// </summary>
        private static void OnCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var command = args.NewValue as ICommand;
            var chained = (command != null) ? new ChainedCommand(sender, command) : null;

            if (sender is ButtonBase)
                sender.SetValue(ButtonBase.CommandProperty, chained);
            else if (sender is MenuItem)
                sender.SetValue(MenuItem.CommandProperty, chained);
            else
                throw new NotSupportedException("source " + sender.GetType().Name);
        }

        /// <summary>
        /// Stands in for the first command on the element and passes its result on.
        /// </summary>
        private class ChainedCommand : ICommand
        {
            /// <summary>
            /// The element is kept so the result command and target are looked up on it at execute
            /// time.
            /// </summary>
            private readonly DependencyObject _source;
            private readonly ICommand _command;

            public ChainedCommand(DependencyObject source, ICommand command)
            {
                _source = source;
                _command = command;
            }

            /// <summary>
            /// Forwarding to the wrapped command ties the element's enabled state to the first
            /// command only; the result command's CanExecute is checked later, against the result.
            /// </summary>
            public event EventHandler CanExecuteChanged
            {
                add { _command.CanExecuteChanged += value; }
                remove { _command.CanExecuteChanged -= value; }
            }

            public bool CanExecute(object parameter)
            {
                return _command.CanExecute(parameter);
            }

            public void Execute(object parameter)
            {
                // A command that is not an IResultCommand, such as a BasicCommand, runs unchanged
                // and nothing is chained.
                var resultCommand = _command as IResultCommand;
                if (resultCommand == null)
                {
                    _command.Execute(parameter);
                    return;
                }

                object result = resultCommand.ExecuteForResult(parameter);
                ICommand next = GetResultCommand(_source);
                // A null result, or no ResultCommand on the element, ends the chain without
                // running anything more.
                if (result == null || next == null)
                    return;

                var routed = next as RoutedCommand;
                if (routed != null)
                {
                    // A routed command needs an element to route from: ResultTarget if given, else
                    // the element itself. In the example above, InsertImage is raised on
                    // documentView with the first command's result as its parameter.
                    IInputElement target = GetResultTarget(_source) ?? _source as IInputElement;
                    if (routed.CanExecute(result, target))
                        routed.Execute(result, target);
                }
                else if (next.CanExecute(result))
                {
                    next.Execute(result);
                }
            }
        }
    }
}
