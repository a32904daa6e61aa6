/*
 * Implements ICommand by forwarding CanExecute and Execute to delegates assigned through its
 * properties after construction.
 */
using System;

namespace 语音合成助手.Common
{
    public class RelayCommandBase : System.Windows.Input.ICommand
    {
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter)
        {
            // With no predicate assigned, the command reports itself disabled.
            return this.DoCanExcute?.Invoke(parameter) ?? false;
        }

        public void Execute(object parameter)
        {
            this.DoExcute?.Invoke(parameter);
        }

        public Action<Object> DoExcute { get; set; }
        public Func<object, bool> DoCanExcute { get; set; }
    }
}
