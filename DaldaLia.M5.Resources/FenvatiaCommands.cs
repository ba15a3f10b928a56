using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace DaldaLia.M5.Resources
{
    /// <summary>
    /// Program-wide commands that views register their own commands with. ShutdownCommand runs when the main
    /// window closes, with the window's CancelEventArgs, so a view with unsaved work can save or cancel.
    /// </summary>
    public static class FenvatiaCommands
    {
        public static readonly CompositeCommand ShutdownCommand = new CompositeCommand();
    }

    /// <summary>
    /// A command that runs all commands registered with it, in the order they were registered; it can run when
    /// all of them can.
    /// </summary>
    public class CompositeCommand : ICommand
    {
        private readonly List<ICommand> _commands = new List<ICommand>();

        public event EventHandler CanExecuteChanged;

        public void RegisterCommand(ICommand command)
        {
            lock (_commands)
            {
                _commands.Add(command);
            }
            command.CanExecuteChanged += OnCommandCanExecuteChanged;
        }

        public void UnregisterCommand(ICommand command)
        {
            lock (_commands)
            {
                _commands.Remove(command);
            }
            command.CanExecuteChanged -= OnCommandCanExecuteChanged;
        }

        public bool CanExecute(object parameter)
        {
            return Commands().All(command => command.CanExecute(parameter));
        }

        public void Execute(object parameter)
        {
            foreach (var command in Commands())
            {
                command.Execute(parameter);
            }
        }

        private void OnCommandCanExecuteChanged(object sender, EventArgs e)
        {
            CanExecuteChanged?.Invoke(this, e);
        }

        private List<ICommand> Commands()
        {
            lock (_commands)
            {
                return _commands.ToList();
            }
        }
    }
}
