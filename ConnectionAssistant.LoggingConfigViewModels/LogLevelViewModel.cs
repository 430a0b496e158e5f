/*
 * One selectable log level for binding: only Active raises change notification, while Name and
 * EnumValue are plain settable properties.
 */
using System;
using brareZa.ViewModels.MVVMBasics;

namespace ConnectionAssistant.LoggingConfigViewModels
{
    public class LogLevelViewModel : ViewModelBase
    {
        private bool _active;
        public bool Active
        {
            get { return _active; }
            set { _active = value;
            RaisePropertyChanged("Active");
            }
        }

        public string Name { get; set; }

        public Enum EnumValue { get; set; }
    }
}
