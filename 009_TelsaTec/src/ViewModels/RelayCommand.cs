using System;
using System.Windows.Input;

namespace TelsaTec.ViewModels
{
    /// <summary>
    /// ボタンなどから Action を実行するコマンド（常に実行可能）
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;

        public RelayCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute();
    }
}
