/*
 * View model for a dialog that stores a resident BS file on a connected device, or removes it,
 * through IInterfaceCommunication. The constructor reads the device's current file name and
 * user-specific text, picks the save mode and what the view may show from the hardware type, and
 * fills the command list. Saving checks the text length, writes to flash or to the file system,
 * and on success raises a reset and reconnect and then rereads the device's file name. Two names
 * are kept apart: ResBSFileName is the user's chosen file and gates saving, while _resBSFileName
 * is the name last read from the device and gates removal.
 */
using System;

using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;

using brareZa.ViewModels.MVVMBasics;

using ConnectionAssistant.DeviceViewModels;
using ConnectionAssistant.CommonViewModels;
using ConnectionAssistant.LanguageSupports;

using InterfaceCommunications;

namespace ConnectionAssistant.ResBSConfigViewModels
{
    /// <summary>
    /// This is the storage target on the device. Only HSX hardware shows the choice to the
    /// user.
    /// </summary>
    public enum ResBSSaveMode
    {
        /// <summary>
        /// Choosing Flash enables the user-specific text field, and FileSystem disables it (see the
        /// SelectedSaveMode setter).
        /// </summary>
        Flash,
        FileSystem
    }

	/// <summary>
	/// Holds the device, the communication interface and the user's inputs, and exposes them to the
	/// dialog as bound properties and commands.
	/// </summary>
	public class ResBSConfigViewModel : WindowViewModel
	{
	    #region private variables

	    /// <summary>
	    /// Name last read from the device. It is set only in the constructor and after a successful
	    /// save, and it alone decides whether the remove command can run.
	    /// </summary>
	    private string _resBSFileName;
	    private ResBSSaveMode _selectedSaveMode;
	    private string _userSpecificInformation;

	    #endregion

		#region controlling notification

		protected ResBSConfigViewModel() 
		{
		}

		public ResBSConfigViewModel(DeviceViewModel deviceViewModel, IInterfaceCommunication interfaceCommunication)
			: this() 
		{
		    InterfaceCommunication = interfaceCommunication;
		    CurrentDevice = deviceViewModel;

		    // Both names start out as the device's current file, so the save command can run at
		    // once with the existing name.
		    ResBSFileName = _resBSFileName = InterfaceCommunication.GetResidentBSFileName();

		    if (CurrentDevice.HardwareType == DeviceHardwareType.HSX)
		    {
		        // The setter has already set IsUserSpecificInformationEnabled by mode, so the
		        // assignment two lines below is the value that takes effect.
		        SelectedSaveMode = ResBSSaveMode.FileSystem;
                SaveModeVisibility = true;
		        IsUserSpecificInformationEnabled = false;
            }
		    else
		    {
                // The setter disables the text field for FileSystem, and the next two lines
                // override that: the field stays enabled and the mode choice stays hidden.
                SelectedSaveMode = ResBSSaveMode.FileSystem;
                SaveModeVisibility = false;
                IsUserSpecificInformationEnabled = true;
            }

            UserSpecificInformation = InterfaceCommunication.GetUserSpecificInformation();
		    // Always true after construction. It is passed through unchanged to both save calls.
		    IsSetUserSpecificInformation = true;

            // Must run after the properties are set, because it reads the command properties to
            // build the command list.
            init();
		}

        /// <summary>
        /// Returns the running WPF application object, not a separate instance.
        /// </summary>
        public System.Windows.Application Application
        {
            get { return System.Windows.Application.Current; }
        }

		#endregion

        #region device specific parameters

		public DeviceViewModel CurrentDevice { get; protected set; }

        public IInterfaceCommunication InterfaceCommunication { get; protected set; }

        #endregion

		#region user specific parameters

        /// <summary>
        /// Auto-property without change notification, so any code that assigns it must raise
        /// PropertyChanged itself, as the file dialog command does.
        /// </summary>
        public string ResBSFileName { get; set; }

	    public ResBSSaveMode SelectedSaveMode
	    {
	        get { return _selectedSaveMode; }
	        set
	        {
	            _selectedSaveMode = value;

	            // FileSystem disables the user-specific text field, and Flash enables it.
	            if (_selectedSaveMode == ResBSSaveMode.FileSystem)
	            {
	                IsUserSpecificInformationEnabled = false;
                }
	            else
	            {
	                IsUserSpecificInformationEnabled = true;
	            }
                // IsUserSpecificInformationEnabled does not notify on its own, so the view learns
                // of the new value only through this call.
                RaisePropertyChanged("IsUserSpecificInformationEnabled");
                RaisePropertyChanged("SelectedSaveMode");
            }
	    }

	    /// <summary>
	    /// Set only in the constructor and has no change notification. It is true only for HSX
	    /// hardware.
	    /// </summary>
	    public bool SaveModeVisibility { get; set; }

        #endregion

        #region system and user specific information

	    public string UserSpecificInformation
	    {
	        get { return _userSpecificInformation; }
	        set
	        {
	            _userSpecificInformation = value;
	            RaisePropertyChanged("UserSpecificInformation");
	        }
	    }

        public bool IsSetUserSpecificInformation { get; set; }
	    public bool IsUserSpecificInformationEnabled { get; set; }

	    #endregion

        #region Init

        private void init()
		{
            // The numeric arguments are passed as given and are not interpreted in this code.
            CommandList.Add(new OtherCommandViewModel("/Icons/load.png", SaveResBSFileIntoVCICommand, null, "SaveResBSFileIntoVCI",250));

            CommandList.Add(new OtherCommandViewModel("/Icons/delete.png", RemoveResBSFileFromVCICommand, null, "RemoveResBSFileFromVCI",250));

            CommandList.Add(new GoOnCommandViewModel(CloseResBSConfigCommand, null, "FinishConfig", 180));
        }

		#endregion

        #region command events

        /// <summary>
        /// Each read of this property builds a new RelayCommand. The same holds for the other
        /// command properties.
        /// </summary>
        public ICommand CloseResBSConfigCommand { get { return new RelayCommand(param => { OnCloseResBSConfig(); }); } }

        public ICommand SelectResBSFileCommand
        {
          get
          {
            return new RelayCommand(param =>
            {
              OpenFileDialog openFileDialog = new OpenFileDialog();
              openFileDialog.Multiselect = false;
              openFileDialog.CheckFileExists = true;
              // Opens the dialog on the current name, and the filter lists only .resbs files.
              openFileDialog.FileName = ResBSFileName;
              openFileDialog.Filter = "*.resbs|*.resbs";

              // On cancel the chosen name stays as it was.
              if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
              {
                ResBSFileName = openFileDialog.FileName;
                RaisePropertyChanged("ResBSFileName");
              }
            });
          }
        }

        public ICommand SaveResBSFileIntoVCICommand
	    {
	        get
	        {
	            return new RelayCommand(param =>
	                                                   {
                                                           // Allows at most 32 characters. For example, 33
                                                           // characters shows a translated message and stops
                                                           // before any progress bar or device call.
                                                           if (UserSpecificInformation.Length > 32)
                                                           {
                                                               System.Windows.Forms.MessageBox.Show(LanguageSupport.GetTranslation("UserSpecificInformationLength"), LanguageSupport.GetTranslation("UserSpecificInformation"), MessageBoxButtons.OK);
                                                               return;
                                                           }

                                                           // The bar is shown only after validation passes, and
                                                           // it is hidden again on both success and failure.
                                                           OnShowProgressBar(new EventArgs());

	                                                       bool success;
	                                                       if (SelectedSaveMode == ResBSSaveMode.Flash)
	                                                       {
                                                               success = InterfaceCommunication.SaveResidentBSFileToVCIFlash(ResBSFileName, IsSetUserSpecificInformation, UserSpecificInformation);
	                                                       }
	                                                       else
	                                                       {
                                                               success = InterfaceCommunication.SaveResidentBSFileToVCIFileSystem(ResBSFileName, IsSetUserSpecificInformation, UserSpecificInformation);
                                                           }

	                                                       if (success)
	                                                       {
	                                                           // Runs only on success. The device name is reread
	                                                           // after the reset is raised, so the remove command
	                                                           // then sees the newly stored file.
	                                                           OnResetAndReconnect(new EventArgs());
                                                               _resBSFileName = InterfaceCommunication.GetResidentBSFileName();
                                                           }

	                                                       OnHideProgressBar(new EventArgs());

	                                                   }, canExecute =>
	                                                          {
	                                                              // Saving is only possible once a file name is
	                                                              // chosen, whether it came from the device or from
	                                                              // the dialog.
	                                                              if (String.IsNullOrEmpty(ResBSFileName)) return false;

	                                                              return true;
	                                                          });

	        }
	    }

	    public ICommand RemoveResBSFileFromVCICommand
	    {
	        get
	        {
	            return new RelayCommand(param =>
	                                                    {
	                                                        // Asks the device for its current file name instead
	                                                        // of using the cached _resBSFileName. An empty
	                                                        // result does nothing and shows no progress bar.
	                                                        string fileName = InterfaceCommunication.GetResidentBSFileName();

	                                                        if (!String.IsNullOrEmpty(fileName))
	                                                        {
	                                                            OnShowProgressBar(new EventArgs());

	                                                            // A reset and reconnect is raised only when the
	                                                            // delete reports success.
	                                                            if (InterfaceCommunication.DeleteResidentBSFile(fileName))
	                                                            {
	                                                                OnResetAndReconnect(new EventArgs());
	                                                            }

	                                                            OnHideProgressBar(new EventArgs());
                                                            }

	                                                    }, canExecute =>
	                                                           {
	                                                               // Removal depends on the cached device name, not on
	                                                               // the user's selection in ResBSFileName.
	                                                               if (String.IsNullOrEmpty(_resBSFileName)) return false;

	                                                               return true;
	                                                           });
	        }
	    }

        #endregion

        #region events

        public event EventHandler CloseResBSConfig;
        /// <summary>
        /// Raises CloseResBSConfig with empty arguments. With no subscribers, nothing happens.
        /// </summary>
        public void OnCloseResBSConfig()
        {
            if (CloseResBSConfig != null) CloseResBSConfig(this, new EventArgs());
        }

        #endregion

    }

    /// <summary>
    /// Event arguments that carry a ResBSConfigViewModel instance to a handler.
    /// </summary>
    public class ResBSConfigVmEventArgs : EventArgs
    {
        public ResBSConfigVmEventArgs(ResBSConfigViewModel resBSViewModel)
        {
            ResBSConfigViewModel = resBSViewModel;
        }

        public ResBSConfigViewModel ResBSConfigViewModel { get; private set; }
    }

}
