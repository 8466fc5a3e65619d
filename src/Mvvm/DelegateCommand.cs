using System;
using System.Windows.Input;

namespace Ralnelix.Rc2dSuite.Installer.UI.Mvvm
{
    /// <summary>
    /// A command that runs an action. It can always execute: the wizard hides the buttons that do
    /// not apply.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;

        public DelegateCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
