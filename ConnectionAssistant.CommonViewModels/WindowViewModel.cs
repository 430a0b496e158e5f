/*
 * Provides a base view model for the assistant's windows, holding a bindable command list, a title
 * and the current window, plus events a view can subscribe to. Subclasses raise these events
 * through the protected virtual On methods. It also declares the value kinds used by the interface
 * configuration view.
 */
#pragma warning disable 1591

namespace ConnectionAssistant.CommonViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Markup;
    using brareZa.ViewModels.MVVMBasics;

    public enum ConnectionAssistantWindows
    {
        ScanResultWindow,
        InterfaceConfigurationWindow,
        AddDeviceWindow
    }

    public class WindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Created in the constructor, so CommandList is non-null unless the setter is later given
        /// null.
        /// </summary>
        private ObservableCollection<CommandViewModel> _commandList;
        public ObservableCollection<CommandViewModel> CommandList
        {
            get
            {
                return this._commandList;
            }

            set
            {
                this._commandList = value;
                // Bindings pick up a replaced collection from this notification, while edits
                // inside the collection are reported by the collection itself.
                this.RaisePropertyChanged("CommandList");
            }
        }

        public string WindowTitle { get; set; }

        /// <summary>
        /// Setting this raises no CurrentWindowChanged, so an override has to call
        /// OnCurrentWindowChanged itself.
        /// </summary>
        public virtual ConnectionAssistantWindows CurrentWindow { get; set; }

        public WindowViewModel()
        {
            this._commandList = new ObservableCollection<CommandViewModel>();
        }

        ~WindowViewModel()
        {
        }

        public event EventHandler<EventArgs> CurrentWindowChanged;
        protected virtual void OnCurrentWindowChanged(EventArgs e)
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            var handler = CurrentWindowChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<EventArgs> ShowProgressBar;
        protected virtual void OnShowProgressBar(EventArgs e)
        {
            var handler = ShowProgressBar;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<EventArgs> HideProgressBar;
        protected virtual void OnHideProgressBar(EventArgs e)
        {
            var handler = HideProgressBar;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<EventArgs> ResetAndReconnect;
        protected virtual void OnResetAndReconnect(EventArgs e)
        {
            var handler = ResetAndReconnect;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    // computer interface configuration view
    public enum ValueTypes
    {
        /// <summary>
        /// Boolean is pinned to 0 and the rest count up by one, so CScript is 10 and Unkonwn is 11.
        /// </summary>
        Boolean = 0,
        Int8,
        UInt8,
        Int16,
        UInt16,
        Int32,
        UInt32,
        Enum,
        String,
        Block,
        CScript,
        Unkonwn
    }
}
