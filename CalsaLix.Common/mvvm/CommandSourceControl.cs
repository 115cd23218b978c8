/*
 * Gives a templated control the command-source behaviour a button has, but fired by a double click
 * instead of a click. The three dependency properties hold the command, its parameter and an
 * optional routing target, and ExecuteCommand reads them at the moment of the double click, so
 * bindings may change them at any time.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalsaLix.Common.MVVM
{
    /// <summary>
    /// A templated control that is a command source: a double click runs Command with
    /// CommandParameter (a routed command on CommandTarget, or on the control itself).
    /// </summary>
    public class CommandSourceControl : Control, ICommandSource
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandSourceControl),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(CommandSourceControl),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(CommandSourceControl),
                                        new PropertyMetadata(null));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // The command runs on every double click, whether or not a handler marked the event
            // handled.
            base.OnMouseDoubleClick(e);
            ExecuteCommand();
        }

        private void ExecuteCommand()
        {
            ICommand command = Command;
            if (command == null)
                return;

            // A routed command is raised from CommandTarget, or from this control when none is
            // set, so command bindings on it or its ancestors handle it. CanExecute is asked
            // first; a false answer, or a null Command, makes the double click do nothing.
            var routed = command as RoutedCommand;
            if (routed != null)
            {
                IInputElement target = CommandTarget ?? this;
                if (routed.CanExecute(CommandParameter, target))
                    routed.Execute(CommandParameter, target);
            }
            else if (command.CanExecute(CommandParameter))
            {
                command.Execute(CommandParameter);
            }
        }
    }
}
