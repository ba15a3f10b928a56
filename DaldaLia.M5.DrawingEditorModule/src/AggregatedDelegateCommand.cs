using System;
using System.ComponentModel;
using Microsoft.Practices.Prism.Commands;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// A command of a drawing item that carries the setting (Tag, a BoolPropertyModel) that allows it: its texts
    /// name the command in scenarios, and a change of the setting re-evaluates CanExecute.
    /// </summary>
    public class AggregatedDelegateCommand : DelegateCommand
    {
        public AggregatedDelegateCommand(Action executeMethod, Func<bool> canExecuteMethod, object tag)
            : base(executeMethod, canExecuteMethod)
        {
            Tag = tag;
            var notifying = tag as INotifyPropertyChanged;
            if (notifying != null)
            {
                notifying.PropertyChanged += (sender, e) => RaiseCanExecuteChanged();
            }
        }

        public object Tag { get; private set; }
    }
}
