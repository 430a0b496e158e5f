/*
 * Drives the configuration window for the interface that MainViewModel connected, reading the
 * communication, the current interface, ConfigVariables and ConfigImporter through MainViewModel
 * each time, never holding its own copies. Each command property builds a new RelayCommand on
 * every get, and its enabling check reads the current state of the interface. The dialog commands
 * make a dialog view model, wire its progress and reset events through HandleDialog, then raise an
 * event so the view can show it. The firmware flash runs as a task whose result is handled back on
 * the Dispatcher. CloseInterface drops the per-connection state and hands control back to
 * MainViewModel's scan.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using brareZa.ViewModels.DirectoryAndFileBrowser.ViewModels;
using brareZa.ViewModels.MVVMBasics;
using ConnectionAssistant.CommonViewModels;
using ConnectionAssistant.DeviceViewModels;
using ConnectionAssistant.ResBSConfigViewModels;
using ConnectionAssistant.WLANConfigViewModels;
using InterfaceCommunications;

namespace ConnectionAssistant.ViewModels
{
    /// <summary>
    /// The configuration window's model, for the interface that MainViewModel connected: it writes
    /// the changed parameters, opens the access-point, WLAN and resident-BS dialogs, updates the
    /// firmware, browses the device's files and closes the interface.
    /// </summary>
    public class InterfaceConfigurationViewModel : WindowViewModel
    {
        /// <summary>
        /// Backs Progress; it is set to 0 before each flash starts.
        /// </summary>
        private double _progress;
        private bool _isConfigResBSFileEnabled;
        private DirectoryAndFileBrowserViewModel _fileBrowser;
        /// <summary>
        /// The interface for which _firmwareUpdateAvailable was last worked out; it is set to null
        /// after a successful flash and on close, so the next check runs again.
        /// </summary>
        private DeviceViewModel _firmwareCheckedFor;
        private bool _firmwareUpdateAvailable;

        public event EventHandler<AccessPointConfigVmEventArgs> OpenAccessPointConfig;
        public event EventHandler<WLANConfigVmEventArgs> OpenWLANConfig;
        public event EventHandler<ResBSConfigVmEventArgs> OpenResBSFileConfig;

        /// <summary>
        /// Made before MainViewModel has its interface communication: it is reached only when used.
        /// </summary>
        public InterfaceConfigurationViewModel(MainViewModel mainViewModel, Dispatcher dispatcher)
        {
            MainViewModel = mainViewModel;
            Dispatcher = dispatcher;
            CurrentWindow = ConnectionAssistantWindows.InterfaceConfigurationWindow;

            // Each command property makes its RelayCommand when read, so each list entry keeps the
            // instance built here. The enabling checks reach MainViewModel only when called, which
            // is why building them before the communication exists is fine.
            CommandList.Add(new GoOnCommandViewModel(CloseInterfaceCommand, null, "FinishConfig", 200));
            CommandList.Add(new OtherCommandViewModel("/Icons/save.png", WriteParametersCommand, null, "SaveConfig", 200));
            CommandList.Add(new ConfigCommandViewModel(OpenAccessPointConfigCommand, null, "AccessPointConfig", 200));
            CommandList.Add(new ConfigCommandViewModel(OpenWLANConfigCommand, null, "WLANConfig", 200));
            CommandList.Add(new ConfigCommandViewModel(OpenResBSConfigCommand, null, "ResBSFileConfig", 200));
            CommandList.Add(new OtherCommandViewModel("/Icons/load.png", UpdateFirmwareCommand, null, "UpdateFirmware", 200));
        }

        public MainViewModel MainViewModel { get; private set; }

        public Dispatcher Dispatcher { get; private set; }

        /// <summary>
        /// This is null until MainViewModel has its communication, so FileBrowser checks it before
        /// use.
        /// </summary>
        private IInterfaceCommunication InterfaceCommunication
        {
            get { return MainViewModel.InterfaceCommunication; }
        }

        private DeviceViewModel CurrentInterface
        {
            get { return MainViewModel.CurrentInterface; }
        }

        public double Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                RaisePropertyChanged("Progress");
            }
        }

        public bool IsConfigResBSFileEnabled
        {
            get { return _isConfigResBSFileEnabled; }
            set
            {
                _isConfigResBSFileEnabled = value;
                RaisePropertyChanged("IsConfigResBSFileEnabled");
            }
        }

        /// <summary>
        /// The file browser of the connected device, made when it is first shown; none without a connection.
        /// </summary>
        public DirectoryAndFileBrowserViewModel FileBrowser
        {
            get
            {
                // The browser is built only while connected and kept afterwards; CloseInterface
                // sets it back to null, so the next connection gets a new one.
                if (_fileBrowser == null && InterfaceCommunication != null && InterfaceCommunication.IsConnected)
                {
                    _fileBrowser = new DirectoryAndFileBrowserViewModel(Dispatcher, MainViewModel.DirectoryAccessor,
                        "/Icons/folder.png", "/Icons/folder.png", "/Icons/file.png", "/Icons/file.png");
                }
                return _fileBrowser;
            }
        }

        /// <summary>
        /// Writes the parameters whose values the user changed.
        /// </summary>
        public ICommand WriteParametersCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    // Only writable parameters with at least one changed value are sent, with one
                    // write per parameter. For example, with three changed parameters of which one
                    // is read-only, two writes are made.
                    foreach (ParameterViewModel parameter in CurrentInterface.Parameters.Where(p => !p.ReadOnly && p.Values.Any(v => v.Changed)))
                    {
                        if (InterfaceCommunication.WriteParameter(parameter.MitarixPara_Id, parameter.toDeviceParameter()))
                        {
                            // Values are marked saved only after a successful write, so a failed
                            // parameter stays changed and can be written again.
                            parameter.Values.ForEach(value => value.Saved());
                        }
                        else
                        {
                            // A failure is added to the error list for that parameter only, and
                            // the loop goes on with the rest.
                            MainViewModel.AddError(-1, "WriteParameter", "WriteParameterError", parameter.Name, false);
                        }
                    }
                }, param => CurrentInterface != null && CurrentInterface.Parameters.Any(p => p.Values.Any(v => v.Changed)));
            }
        }

        public ICommand OpenAccessPointConfigCommand
        {
            get
            {
                // Enabled only when the interface has all four access-point parameters, as checked
                // by HasParameters.
                return new RelayCommand(param =>
                {
                    AccessPointConfigViewModel viewModel = new AccessPointConfigViewModel(InterfaceCommunication, CurrentInterface.Parameters);
                    // The dialog's events are wired before the view is told to show it, so no
                    // progress or reset event is missed.
                    HandleDialog(viewModel, viewModel.OnCloseAccessPointConfig);
                    Raise(OpenAccessPointConfig, new AccessPointConfigVmEventArgs(viewModel));
                }, param => HasParameters(TmcGeoCom.RpcPar.DEV_RF_WLAN_ACCESSPOINT_SSID, TmcGeoCom.RpcPar.DEV_RF_WLAN_ACCESSPOINT_CHANNEL,
                    TmcGeoCom.RpcPar.RF_WLAN_INTENNA_AUTO, TmcGeoCom.RpcPar.DEV_RF_WLAN_ACCESSPOINT_WSEC_AUTH_OPEN));
            }
        }

        public ICommand OpenWLANConfigCommand
        {
            get
            {
                // Enabled only when the interface has the WLAN client SSID parameter.
                return new RelayCommand(param =>
                {
                    WLANConfigViewModel viewModel = new WLANConfigViewModel(InterfaceCommunication, CurrentInterface.Parameters);
                    HandleDialog(viewModel, viewModel.OnCloseWLANConfig);
                    Raise(OpenWLANConfig, new WLANConfigVmEventArgs(viewModel));
                }, param => HasParameters(TmcGeoCom.RpcPar.DEV_RF_WLAN_CLIENT_SSID));
            }
        }

        public ICommand OpenResBSConfigCommand
        {
            get
            {
                // Enabled only after IsConfigResBSFileEnabled has been set and while an interface
                // is current.
                return new RelayCommand(param =>
                {
                    ResBSConfigViewModel viewModel = new ResBSConfigViewModel(CurrentInterface, InterfaceCommunication);
                    // The resident-BS dialog has no close action to run after a reset, so null is
                    // passed.
                    HandleDialog(viewModel, null);
                    Raise(OpenResBSFileConfig, new ResBSConfigVmEventArgs(viewModel));
                }, param => IsConfigResBSFileEnabled && CurrentInterface != null);
            }
        }

        /// <summary>
        /// Flashes the newest firmware image found for the interface (ConfigVariables.FlashFirmware
        /// allows it), then reads its versions.
        /// </summary>
        public ICommand UpdateFirmwareCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    // The device is captured so the continuation works on the device being
                    // flashed, even if CurrentInterface changes meanwhile.
                    DeviceViewModel device = CurrentInterface;
                    Progress = 0;
                    OnShowProgressBar(EventArgs.Empty);
                    // The continuation runs when the flash task ends; Dispatcher.Invoke moves the
                    // handling of the result onto the dispatcher's thread, where the bound
                    // properties and the error list are changed.
                    device.FlashFirmware().ContinueWith((Task<bool> flash) => Dispatcher.Invoke(delegate
                    {
                        if (flash.Result)
                        {
                            device.UpdateFirmwareVersion();
                            // This clears the cached availability so the next enabling check
                            // compares the interface's new firmware with the images again.
                            _firmwareCheckedFor = null;
                        }
                        else
                        {
                            MainViewModel.AddError(-1, "FlashFirmware", "FlashFirmwareError", device.FirmwareFile, false);
                        }
                        // The progress bar is hidden after both success and failure.
                        OnHideProgressBar(EventArgs.Empty);
                    }));
                }, param => MainViewModel.ConfigVariables != null && MainViewModel.ConfigVariables.FlashFirmware && IsFirmwareUpdateAvailable());
            }
        }

        /// <summary>
        /// The enabling check is asked often, so the directory test and CheckForFirmwareUpdate run
        /// only when the current interface differs from the one last checked; asking twice for the
        /// same interface returns the stored answer the second time.
        /// </summary>
        private bool IsFirmwareUpdateAvailable()
        {
            if (CurrentInterface != _firmwareCheckedFor)
            {
                _firmwareCheckedFor = CurrentInterface;
                // the images are looked for in the data folder, which may not be there yet
                _firmwareUpdateAvailable = CurrentInterface != null && Directory.Exists(MainViewModel.ConfigImporter.GetCommonAppDataPath())
                    && CurrentInterface.CheckForFirmwareUpdate();
            }
            return _firmwareUpdateAvailable;
        }

        public ICommand CloseInterfaceCommand
        {
            get { return new RelayCommand(param => CloseInterface()); }
        }

        /// <summary>
        /// Closes the connection (which may have ended already) and goes back from the configuration to
        /// the scan, which starts again.
        /// </summary>
        public void CloseInterface()
        {
            // Goes on when the close succeeds, or, if it fails, when the configuration window is
            // still shown, since a connection that already ended cannot close. It returns only
            // when the close fails in any other window.
            if (!InterfaceCommunication.CloseConnection() && MainViewModel.CurrentWindow != ConnectionAssistantWindows.InterfaceConfigurationWindow)
            {
                return;
            }
            // The cleared parameters leave the write and dialog commands disabled until the next
            // connection reads them again.
            CurrentInterface.Parameters.Clear();
            _fileBrowser = null;
            _firmwareCheckedFor = null;
            // The view reads FileBrowser again, which now gives null unless a new connection
            // exists.
            RaisePropertyChanged("FileBrowser");
            MainViewModel.StartScan();
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// True only when every given id matches a parameter of the current interface. For example,
        /// with three ids and a parameter list that holds two of them, the result is false; with no
        /// ids it is true whenever an interface is current.
        /// </summary>
        private bool HasParameters(params TmcGeoCom.RpcPar[] ids)
        {
            return CurrentInterface != null && ids.All(id => CurrentInterface.Parameters.Any(p => p.MitarixPara_Id == (uint)id));
        }

        /// <summary>
        /// A dialog's reset shows the progress, resets the device, connects again, reads its
        /// parameters and closes the dialog (close, where it has one); its progress is shown here.
        /// </summary>
        private void HandleDialog(WindowViewModel dialog, Action close)
        {
            // The dialog's own progress events are forwarded, so its progress shows in this
            // window.
            dialog.ShowProgressBar += (sender, e) => OnShowProgressBar(e);
            dialog.HideProgressBar += (sender, e) => OnHideProgressBar(e);
            dialog.ResetAndReconnect += delegate
            {
                OnShowProgressBar(EventArgs.Empty);
                // A failed reset is added as a connection error, but the parameters are still read
                // again and the dialog still closes.
                if (!InterfaceCommunication.ResetAndReconnect())
                {
                    MainViewModel.AddError(-1, "Connecting", "ConnectionError", "", false);
                }
                MainViewModel.ConfigInterfaceCommand.Execute(null);
                OnHideProgressBar(EventArgs.Empty);
                // The dialog is closed only after the progress bar is hidden.
                if (close != null)
                {
                    close();
                }
            };
        }
    }
}
