using System;
using System.Windows.Input;
using brareZa.ViewModels.Interfaces;

namespace brareZa.ViewModels.MVVMBasics
{
    /// <summary>
    /// a generic ViewModel for a MVVM MenuItem
    /// </summary>
    public class MenuItemViewModel : ViewModelBase, IHasDisplayName, IHasCommand
    {
        private object _header = null;
        private String _iconSource = null;
        private ICommand _command = null;
        private object _itemData = null;
        private String _displayName = null;
        /// <summary>
        /// Header of the MenuItem
        /// </summary>
        public Object Header
        {
            get { return _header; }
            set
            {
                // Compares references, so an equal but separate value still counts as a change.
                if (value == _header) return;
                _header = value;
                RaisePropertyChanged("Header");
            }
        }
        /// <summary>
        /// path to the Icon of the MenuItem
        /// </summary>
        public String IconSource
        {
            get { return _iconSource; }
            set
            {
                if (value == _iconSource) return;
                _iconSource = value;
                RaisePropertyChanged("IconSource");
            }
        }
        /// <summary>
        /// ICommand to be fired when the Item is executed
        /// </summary>
        public ICommand Command
        {
            get { return _command; }
            set
            {
                if (value == _command) return;
                _command = value;
                RaisePropertyChanged("Command");
            }
        }
        /// <summary>
        /// Data to be given as Parameter for the Command
        /// </summary>
        public object ItemData
        {
            get { return _itemData; }
            set
            {
                if (value == _itemData) return;
                _itemData = value;
                RaisePropertyChanged("ItemData");
            }
        }
        /// <summary>
        /// Creates a new MenuItemViewModel
        /// </summary>
        /// <param name="header">Header of the MenuItem</param>
        /// <param name="iconSource">path to the Icon</param>
        /// <param name="command">command to be fired when the MenuItem is clicked</param>
        /// <param name="itemData">parameter for the command</param>
        public MenuItemViewModel(Object header, String iconSource, ICommand command, object itemData)
        {
            Header = header;
            IconSource = iconSource;
            Command = command;
            ItemData = itemData;
        }
        /// <summary>
        /// Creates a new MenuItemViewModel wihtout a Parameter for the command
        /// </summary>
        /// <param name="header">Header of the MenuItem</param>
        /// <param name="iconSource">path to the Icon</param>
        /// <param name="command">command to be fired when the MenuItem is clicked</param>
        public MenuItemViewModel(Object header, String iconSource, ICommand command)
        {
            Header = header;
            IconSource = iconSource;
            Command = command;
            ItemData = null;
        }



        /// <summary>
        /// Falls back to Header.ToString(), so the header must not be null while no display name is
        /// set.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (_displayName == null)
                {
                    return Header.ToString();
                }
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }
    }
}
