/*
 * Lets view models notify bindings of property changes: RaisePropertyChanged wraps a name in event
 * args and passes them to the overridable OnPropertyChanged, which raises the event.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace brareZa.ViewModels.MVVMBasics
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying the handler first means an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            var eh = PropertyChanged;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            OnPropertyChanged(e);
        }
    }
}
