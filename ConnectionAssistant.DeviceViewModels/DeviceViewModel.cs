/*
 * Presents one IDevice to the user interface: its interface information, connections, parameters,
 * used applications and floating virtual settings. Changes are saved to the local and application
 * configurations through IConfigImporter. Edits to the name or to the virtual settings recompute
 * DeviceChanged by loading the stored copy with GetDeviceFromConfig and comparing it in Equals,
 * and that flag gates the start-virtual-interface command. Collections are created and connections
 * rebuilt inside Dispatcher.Invoke, so bound views receive them on the dispatcher's thread.
 * Firmware checks scan the common application data folder for version-numbered files, and
 * FlashFirmware flashes the chosen file on a background task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using InterfaceCommunications;
using PriviNor.Utilities;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using InterfaceCommunications.Configuration;
using System.ComponentModel;
using System.Windows.Data;
using ConnectionAssistant.CommonViewModels;
using brareZa.ViewModels.MVVMBasics;
using ConnectionAssistant.ApplicationConfigViewModels;
using ConnectionAssistant.CommonViewModels.Helpers;

namespace ConnectionAssistant.DeviceViewModels
{
    /// <summary>
    /// The protected and VCI constructors leave Device, Dispatcher, ConfigImporter and the
    /// collections unset, so members that read them need the full constructor or a derived class
    /// that assigns them first.
    /// </summary>
    public class DeviceViewModel : WindowViewModel
    {
        #region private members

        private string FilePathForApplicationParameters;

        #endregion

        #region variables

        private DeviceConnectionViewModel _selectedDeviceConnectionInfo;
        private string _selectedDeviceTCPAddress;
        private bool _unlockDeviceOnConnection;
        private bool _deviceChanged;
        private IDevice _device;
        private VCIDeviceInformation _vciDevice;
        private bool _doubleNameExist;
        private bool _isApplicationInformationShown;
        private bool _isRunningAsServer;
        private bool _isVirtualServerStarted;
        private ObservableCollection<ParameterViewModel> _parameters;
        private ICollectionView _parameterView;
        private bool _selectFileForSave;

        /// <summary>
        /// DoAfterDeviceSaved is raised at the end of every SaveDevice, DeviceVisibilityChanged by
        /// the IsVisible setter, DeviceNameChanged by the Name setter, and the other two only
        /// through their On... methods.
        /// </summary>
        public event EventHandler<EventArgs> DoAfterDeviceSaved;
        public event EventHandler<EventArgs> StartVirtualServer;
        public event EventHandler<EventArgs> DeviceVisibilityChanged;
        public event EventHandler<EventArgs> ExecuteStopStartScan;
        public event EventHandler<EventArgs> DeviceNameChanged;

        #endregion


        #region constructors

        /// <summary>
        /// Standard constructor for specific frames
        /// </summary>
        protected DeviceViewModel()
        {
            
        }

        /// <summary>
        /// constructor for VCI devices (CDevice usage with VCI configuration
        /// </summary>
        /// <param name="device">device information which is needed</param>
        public DeviceViewModel(VCIDeviceInformation device)
        {
            _vciDevice = device;
        }

        /// <summary>
        /// The order matters: Dispatcher must be assigned before the Invoke below, and Device
        /// before InitializeConnections, which reads Device.Connections. UsedApplications must
        /// exist before the loop adds to it.
        /// </summary>
        public DeviceViewModel(IDevice device, Dispatcher dispatcher, IInterfaceCommunication interfaceCommunication, IConfigImporter configImporter, ConfigVariables configVariables, ObservableCollection<ApplicationViewModel> usedApplications = null)
        {
            _device = device;
            DoubleNameExist = false;
            DeviceChanged = false;
            Dispatcher = dispatcher;
            // Creating the collections on the dispatcher's thread lets WPF bindings and the
            // default collection view work with them. Assigning Parameters also builds its grouped
            // view.
            Dispatcher.Invoke(() =>
            {
                Parameters = new ObservableCollection<ParameterViewModel>();
                UsedApplications = new ObservableCollection<ApplicationViewModel>();
                DeviceConnectionInfos = new ObservableCollection<DeviceConnectionViewModel>();
            });
            this.InterfaceCommunication = interfaceCommunication;
            this.ConfigImporter = configImporter;
            this.ConfigVariables = configVariables;
            InitializeConnections();
            if (usedApplications != null)
            {
                // Each supplied application is wrapped in a new ApplicationViewModel tied to this
                // device, so the caller's collection itself is not stored here.
                foreach (var item in usedApplications)
                {
                    ApplicationViewModel usedApplication = new ApplicationViewModel(item, this.Device);
                    this.UsedApplications.Add(usedApplication);
                }
            }
            SelectedApplication = null;
            FilePathForApplicationParameters = string.Empty;
        }

        /// <summary>
        /// Rebuilds DeviceConnectionInfos from Device.Connections and chooses a selected connection
        /// and its TCP address. It runs on the dispatcher because it clears and refills a bound
        /// collection; the Device and VCIDevice setters call it again after a swap.
        /// </summary>
        private void InitializeConnections()
        {
            Dispatcher.Invoke(() =>
            {
                DeviceConnectionInfos.Clear();
                foreach (var item in Device.Connections)
                {
                    DeviceConnectionViewModel connection = new DeviceConnectionViewModel(item, this);
                    DeviceConnectionInfos.Add(connection);

                    // When several connections report IsSelected, the later one overwrites the
                    // earlier, so the last selected connection in Device.Connections wins.
                    if (connection.IsSelected)
                    {
                        SelectedDeviceConnectionInfo = connection;
                        SelectedDeviceTCPAddress = connection.TCPAddress;
                    }

                }
                // With no connection marked selected, the first one is used. An empty connection
                // list leaves both selection properties as they were.
                if (SelectedDeviceConnectionInfo == null && DeviceConnectionInfos != null && DeviceConnectionInfos.Count > 0)
                {
                    SelectedDeviceConnectionInfo = DeviceConnectionInfos[0];
                    SelectedDeviceTCPAddress = DeviceConnectionInfos[0].TCPAddress;
                }
            });

        }

        #endregion

        #region properties

        public IInterfaceCommunication InterfaceCommunication { get; protected set; }

        public IConfigImporter ConfigImporter { get; protected set; }

        public ConfigVariables ConfigVariables { get; protected set; }

        /// <summary>
        /// Read from the device's interface information on each access. UpdateFirmwareVersion
        /// refreshes the device data and raises the change so bindings read it again.
        /// </summary>
        public String FirmwareVersion
        {
            get
            {
                return GetDeviceInformation("FirmwareVersion");
            }
        }

        public String CoProcessorFirmwareVersion
        {
            get
            {
                String version = null;

                // Looks up the parameter by its fixed id and joins all of its values with dots. It
                // returns null when the parameter is missing or has no values.
                ParameterViewModel parameter = Parameters.FirstOrDefault(p => p.MitarixPara_Id == 1300200);
                if (parameter != null)
                {
                    foreach (var item in parameter.Values)
                    {
                        if (String.IsNullOrEmpty(version))
                        {
                            version = item.Value;
                        }
                        else
                        {
                            // For values "2", "1", "5", the first value starts the string and the
                            // others are appended, giving "2.1.5".
                            version += "." + item.Value;
                        }
                    }
                }

                return version;
            }
        }

        public DeviceConnectionViewModel SelectedDeviceConnectionInfo
        {
            get 
            {
                return this._selectedDeviceConnectionInfo; 
            }
            set 
            {
                this._selectedDeviceConnectionInfo = value;
                this.RaisePropertyChanged("SelectedDeviceConnectionInfo");
            }
        }

        public String SelectedDeviceTCPAddress
        {
            get
            {
                return this._selectedDeviceTCPAddress;
            }
            set
            {
                this._selectedDeviceTCPAddress = value;
                this.RaisePropertyChanged("SelectedDeviceTCPAddress");
            }
        }

        public String BootLoaderVersion
        {
            get
            {
                return GetDeviceInformation("BootLoaderVersion");
            }
        }

        public String Description
        {
            get
            {
                return GetDeviceInformation("Description");
            }
        }

        public Boolean UnlockDeviceOnConnection
        {
            get
            {
                return _unlockDeviceOnConnection;
            }
            set
            {
                if (_unlockDeviceOnConnection == value)
                    return;
                _unlockDeviceOnConnection = value;
                RaisePropertyChanged("UnlockDeviceOnConnection");
            }
        }

        /// <summary>
        /// indicates whether the device was changed or not
        /// </summary>
        public bool DeviceChanged
        {
            get
            {
                return _deviceChanged;
            }
            set
            {
                _deviceChanged = value;
                // IsVCIConfigured depends on Name and the active applications, not on this flag.
                // Raising it here makes bindings, including the start command's conditions,
                // re-read it whenever a change is detected.
                RaisePropertyChanged("IsVCIConfigured");
                RaisePropertyChanged("DeviceChanged");
            }
        }

        /// <summary>
        /// dispatcher to interact with the gui thread
        /// </summary>
        public Dispatcher Dispatcher { get; protected set; }

        public IDevice Device
        {
            get
            {
                return _device;
            }
            set
            {
                if (this._device != value)
                {
                    this._device = value;
                    InitializeConnections();
                    // A null property name tells WPF bindings that every property changed, so all
                    // values derived from the new device are read again.
                    this.RaisePropertyChanged(null);
                }
            }
        }

        public VCIDeviceInformation VCIDevice
        {
            get
            {
                return _vciDevice;
            }
            set
            {
                if (this._vciDevice != value)
                {
                    this._vciDevice = value;
                    InitializeConnections();
                    this.RaisePropertyChanged(null);
                }
            }
        }

        public Boolean InformationAvailable
        {
            get
            {
                return true;
            }
        }

        public UInt32 SerialNumber
        {
            get
            {
                return Device.SerialNumber;
            }
        }

        public Boolean DoubleNameExist
        {
            get
            {
                return _doubleNameExist;
            }
            set
            {
                _doubleNameExist = value;
                RaisePropertyChanged("DoubleNameExist");
            }
        }

        public Boolean IsVCIConfigured
        {
            get
            {
                // True only when the device has a non-empty name and at least one active
                // application set to true.
                return (!string.IsNullOrEmpty(this.Name) && this.IsApplicationToConfigExported);
            }
        }

        public String Name
        {
            get
            {
                return Device.Name;
            }
            set
            {
                // The new name is written to the device first, so the comparison with the stored
                // configuration sees it. DeviceChanged is then true whenever the stored copy
                // differs or none exists.
                Device.Name = value;
                var configDevice = GetDeviceFromConfig();
                DeviceChanged = !Equals(configDevice);
                // Listeners of DeviceNameChanged are called before the Name property change is
                // raised.
                var handle = DeviceNameChanged;
                if (handle != null)
                    handle(this, new EventArgs());
                RaisePropertyChanged("Name");
            }
        }

        public DeviceHardwareType HardwareType
        {
            get
            {
                return Device.HardwareType;
            }
        }

        public Boolean IsVisible
        {
            get
            {
                return Device.IsVisible;
            }
            set 
            {
                // A real change is saved to the configuration at once, before listeners and
                // bindings are told. Setting the same value does nothing.
                if (Device.IsVisible != value)
                {
                    Device.IsVisible = value;
                    SaveDevice();
                    var handler = DeviceVisibilityChanged;
                    if (handler != null)
                        handler(this, new System.EventArgs() );
                    this.RaisePropertyChanged("IsVisible");
                }
            }
        }

        public Boolean IsApplicationInformationShown
        {
            get
            {
                return _isApplicationInformationShown;
            }
            set
            {
                if (_isApplicationInformationShown != value)
                {
                    _isApplicationInformationShown = value;
                    this.RaisePropertyChanged("IsApplicationInformationShown");
                }
            }
        }
        public ObservableCollection<DeviceConnectionViewModel> DeviceConnectionInfos { get; protected set; }

        public ObservableCollection<ApplicationViewModel> UsedApplications { get; set; }

        public Boolean IsApplicationToConfigExported
        {
            get
            {
                // ActiveApplications holds name/flag pairs. For example, {A: false, B: true} gives
                // true, while all false, empty or null gives false. SaveDevice uses this to decide
                // whether the device belongs in the application configuration.
                if (Device.ActiveApplications != null)
                {
                    return Device.ActiveApplications.Any(a => a.Value);
                }

                return false;
            }
        }

        public Boolean IsAvailable
        {
            get
            {
                return Device.Available;
            }
            set
            {
                Device.Available = value;
                RaisePropertyChanged("IsAvailable");
            }
        }

        public Boolean IsRunningAsServer
        {
            get
            {
                return _isRunningAsServer;
            }
            set
            {
                _isRunningAsServer = value;
                RaisePropertyChanged("IsRunningAsServer");
            }
        }

        public Boolean HasVirtualConnection
        {
            get
            {
                // True when any connection is of the Virtual type. GetDeviceFromConfig uses this
                // to choose how the stored device is matched.
                return Device.Connections.Any(c => c.ConnectionType == DeviceConnectionType.Virtual);
            }
        }

        /// <summary>
        /// Stored in the shared ConfigVariables rather than on this object. CheckForFirmwareUpdate
        /// writes it and FlashFirmware falls back to it.
        /// </summary>
        public String FirmwareFile
        {
            get
            {
                return ConfigVariables.FirmwareFile;
            }
            set
            {
                ConfigVariables.FirmwareFile = value;
            }
        }

        public void OnStartVirtualServer(EventArgs args)
        {
            if (StartVirtualServer != null)
            {
                StartVirtualServer(this, args);
            }
        }

        public Boolean IsVirtualServerStarted
        {
            get
            {
                return _isVirtualServerStarted;
            }
            set
            {
                if (_isVirtualServerStarted != value)
                {
                    _isVirtualServerStarted = value;
                    RaisePropertyChanged("IsVirtualServerStarted");
                }
            }
        }

        public Boolean IsInUse
        {
            get
            {
                // True only when the device reports a non-empty ConnectedTo while the virtual
                // server is not marked as started by this view model.
                if (!IsVirtualServerStarted  && !String.IsNullOrEmpty(_device.ConnectedTo))
                {
                    return true;
                }
                return false;
            }
        }

        public String ConnectedTo
        {
            get
            {
                return _device.ConnectedTo;
            }
        }

        #region Virtual Device
        
        /// <summary>
        /// The device counts as virtual exactly when FloatingVirtualInformation is present. Setting
        /// true keeps any existing information, and setting false removes it.
        /// </summary>
        public Boolean IsSetAsVirtualDevice {
            get
            {
                if (Device.FloatingVirtualInformation != null)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                {
                    if (Device.FloatingVirtualInformation == null)
                    {
                        Device.FloatingVirtualInformation = new DeviceFloatingVirtualInformation
                        {
                            VirtualId = HardwareType.ToString() + SerialNumber.ToString(),
                            IPMask = "127.0.0.1",
                            Port = 7600
                        };
                    }
                }
                else
                {
                    if (Device.FloatingVirtualInformation != null)
                    {
                        Device.FloatingVirtualInformation = null;
                    }
                }
                // The change flag is recomputed against the stored configuration even when the
                // value did not change.
                var configDevice = GetDeviceFromConfig();
                DeviceChanged = !Equals(configDevice);
                RaisePropertyChanged("IsSetAsVirtualDevice");
                // The three detail properties read FloatingVirtualInformation, so they are raised
                // too and bindings switch between the real values and null or zero.
                RaisePropertyChanged("VirtualID");
                RaisePropertyChanged("VirtualDeviceIPRange");
                RaisePropertyChanged("VirtualDevicePort");
            }
        }

        public String VirtualID
        {
            // The getters tolerate missing virtual information. The setters of this and the next
            // two properties write into FloatingVirtualInformation directly, so
            // IsSetAsVirtualDevice must be true first.
            get { return (Device.FloatingVirtualInformation != null) ? Device.FloatingVirtualInformation.VirtualId : null; }
            set
            {
                Device.FloatingVirtualInformation.VirtualId = value;
                var configDevice = GetDeviceFromConfig();
                DeviceChanged = !Equals(configDevice);
                RaisePropertyChanged("VirtualID");
            }
        }

        public UInt16 VirtualDevicePort
        {
            get { return (Device.FloatingVirtualInformation != null) ? Device.FloatingVirtualInformation.Port : (ushort)0; }
            set
            {
                Device.FloatingVirtualInformation.Port = value;
                var configDevice = GetDeviceFromConfig();
                DeviceChanged = !Equals(configDevice);
                RaisePropertyChanged("VirtualDevicePort");
            }
        }

        public String VirtualDeviceIPRange
        {
            get { return (Device.FloatingVirtualInformation != null) ? Device.FloatingVirtualInformation.IPMask : null; }
            set
            {
                Device.FloatingVirtualInformation.IPMask = value;
                var configDevice = GetDeviceFromConfig();
                DeviceChanged = !Equals(configDevice);
                RaisePropertyChanged("VirtualDeviceIPRange");
            }
        }

        public String[] VirtualDeviceAvailableIPRanges
        {
            get
            {
                List<string> ips = InterfaceCommunication.GetBroadcastIps();
                List<string> availableRanges = new List<string>();
                foreach (string ip in ips)
                {
                    availableRanges.Add(ip.Replace("255", "*"));
                }
                return availableRanges.ToArray();
            }
        }

        #endregion

        #region parameters

        public ObservableCollection<ParameterViewModel> Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                _parameters = value;
                // The default view of the new collection is grouped on five nested levels,
                // GroupLevel1 outermost. ReGroup rebuilds the same grouping on the current view.
                ParameterView = CollectionViewSource.GetDefaultView(Parameters);
                ParameterView.GroupDescriptions.Clear();
                ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel1"));
                ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel2"));
                ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel3"));
                ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel4"));
                ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel5"));
                RaisePropertyChanged("Parameters");
            }
        }

        public ICollectionView ParameterView
        {
            get
            {
                return _parameterView;
            }
            set
            {
                _parameterView = value;
                RaisePropertyChanged("ParameterView");
            }
        }

        public bool SelectFileForSave
        {
            get
            {
                return _selectFileForSave;
            }
            set
            {
                _selectFileForSave = value;
                RaisePropertyChanged("SelectFileForSave");
            }
        }

        #endregion
        #endregion

        #region methods

        #region public methods

        /// <summary>
        /// Clears and re-adds the same five group descriptions, so the view regroups its items.
        /// ParameterView must already exist, which the Parameters setter ensures.
        /// </summary>
        public void ReGroup()
        {
            ParameterView.GroupDescriptions.Clear();
            ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel1"));
            ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel2"));
            ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel3"));
            ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel4"));
            ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel5"));
        }

        public UsedApplication SelectedApplication { get; private set; }

        #endregion

        #region private methods
        public void UpdateFirmwareVersion()
        {
            // Reads fresh interface information into Device and then raises FirmwareVersion, whose
            // getter reads that information again.
            InterfaceCommunication.ReadInterfaceInfo(Device);
            this.RaisePropertyChanged("FirmwareVersion");
        }

        private String GetDeviceInformation(String key)
        {
            return Device.GetInterfaceInformation(key);
        }

        private String FileSelectionDialog(String pattern)
        {
            // The dialog is created on the calling thread but shown through the Dispatcher.
            // Cancelling leaves the result as an empty string.
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = pattern;
            dlg.Multiselect = false;
            String res = "";

            Dispatcher.Invoke(() => {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    res = dlg.FileName;
            });

            return res;
        }

        #endregion

        #endregion

        #region commands

        public System.Windows.Input.ICommand SetAllParametersToDefaultCommand
        {
            get
            {
                // Each read of the property returns a new RelayCommand. Executing it forwards the
                // same parameter to every parameter's own default command;
                // ResetAllParametersCommand below does the same with ResetCommand.
                return new RelayCommand(param =>
                {
                    foreach (ParameterViewModel parameter in this._parameters)
                    {
                        parameter.SetToDefaultCommand.Execute(param);
                    }
                });
            }
        }

        public System.Windows.Input.ICommand ResetAllParametersCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    foreach (ParameterViewModel parameter in this._parameters)
                    {
                        parameter.ResetCommand.Execute(param);
                    }
                });
            }
        }

        private RelayCommand _startVirtualInterfaceCommand;
        public System.Windows.Input.ICommand StartVirtualInterfaceCommand
        {
            get
            {
                // Created once and cached. It can run only if the device is available or already
                // serving, has a virtual id, a non-zero port and an IP range, is configured with a
                // name and an active application, and has no unsaved difference from its
                // configuration.
                return _startVirtualInterfaceCommand ?? (_startVirtualInterfaceCommand = new RelayCommand(
                    p => ExecuteStartVirtualInterfaceCommand(), 
                    canExecute => ((IsAvailable || IsVirtualServerStarted) && !string.IsNullOrEmpty(VirtualID)
                                   && VirtualDevicePort != 0 && !string.IsNullOrEmpty(VirtualDeviceIPRange)
                                   && IsVCIConfigured && !DeviceChanged)));
            }
        }

        /// <summary>
        /// Toggles the virtual server. When stopped, it notifies StartVirtualServer listeners and
        /// then asks for a start; when started, it stops the server and clears the flag. In both
        /// cases the device is saved afterwards.
        /// </summary>
        private void ExecuteStartVirtualInterfaceCommand()
        {
            if (!IsVirtualServerStarted) 
            {
                OnStartVirtualServer(new EventArgs());
                // The started flag is set from the success value that StartVirtualConnection
                // passes to this callback, not assumed here.
                InterfaceCommunication.StartVirtualConnection(Device, delegate(bool b)
                {
                    IsVirtualServerStarted = b;
                });
            }
            else
            {
                InterfaceCommunication.StopVirtualConnection(Device);
                IsVirtualServerStarted = false;
            }
            SaveDevice();
        }

        /// <summary>
        /// gets a device with all settings that are configured in the config
        /// if there is no configured device the function will return null
        /// </summary>
        /// <returns></returns>
        public IDevice GetDeviceFromConfig()
        {
            // Both configurations are loaded on every call. The application configuration is
            // searched first and the local one only when it has no match, so an application entry
            // takes precedence.
            var userConfig = ConfigImporter.ImportDevicesFromConfig(ConfigLocation.Local);
            var globalConfig = ConfigImporter.ImportDevicesFromConfig(ConfigLocation.Application);
            IDevice configDevice = null;
            if (HasVirtualConnection)
            {
                // A virtual device matches a stored device with the same serial number that also
                // has a virtual connection at the same IP. The cast requires the virtual
                // connection to be a TcpConnection.
                String ip = ((TcpConnection)Device.Connections.First(c=>c.ConnectionType == DeviceConnectionType.Virtual)).IP;
                configDevice = globalConfig.Where(d => d.SerialNumber == Device.SerialNumber && d.Connections.Any(c => c.ConnectionType == DeviceConnectionType.Virtual && ((TcpConnection)c).IP == ip)).FirstOrDefault();
            }
            else
            {
                // HasVirtualConnection is false here, so this matches a stored device with the
                // same serial number and no virtual connection.
                configDevice = globalConfig.Where(d => d.SerialNumber == Device.SerialNumber && d.Connections.Any(c => c.ConnectionType == DeviceConnectionType.Virtual) == HasVirtualConnection).FirstOrDefault();
            }
            if (configDevice == null)
            {
                if (HasVirtualConnection)
                {
                    String ip = ((TcpConnection)Device.Connections.First(c => c.ConnectionType == DeviceConnectionType.Virtual)).IP;
                    configDevice = userConfig.Where(d => d.SerialNumber == Device.SerialNumber && d.Connections.Any(c => c.ConnectionType == DeviceConnectionType.Virtual && ((TcpConnection)c).IP == ip)).FirstOrDefault();
                }
                else
                {
                    configDevice = userConfig.Where(d => d.SerialNumber == Device.SerialNumber && d.Connections.Any(c => c.ConnectionType == DeviceConnectionType.Virtual) == HasVirtualConnection).FirstOrDefault();
                }
            }
            return configDevice;
        }

        public void OnExecuteStopStartScan(EventArgs e)
        {
            EventHandler<EventArgs> handle = ExecuteStopStartScan;
            if (handle != null)
            {
                handle(this, e);
            }
        }

        /// <summary>
        /// Compares the stored configuration with the live device field by field and stops at the
        /// first difference. Callers negate the result into DeviceChanged, so null, meaning nothing
        /// stored, counts as changed.
        /// </summary>
        public bool Equals(IDevice configDevice)
        {
            // a device that no configuration holds differs from it
            if (configDevice == null)
            {
                return false;
            }
            //check if name is the same
            if (configDevice.Name != Device.Name)
            {
                return false;
            }
            //check if virtual connection are te same
            if ((configDevice.FloatingVirtualInformation != null && Device.FloatingVirtualInformation == null) ||
                (configDevice.FloatingVirtualInformation == null && Device.FloatingVirtualInformation != null))
            {
                return false;
            }
            if (configDevice.FloatingVirtualInformation != null && Device.FloatingVirtualInformation != null)
            {
                // When both sides have virtual information, the id, port and IP mask must all
                // match.
                if (configDevice.FloatingVirtualInformation.VirtualId != Device.FloatingVirtualInformation.VirtualId ||
                    configDevice.FloatingVirtualInformation.Port != Device.FloatingVirtualInformation.Port || configDevice.FloatingVirtualInformation.IPMask != Device.FloatingVirtualInformation.IPMask)
                {
                    return false;
                }
            }
            //check if applications files are the same
            if (configDevice.ActiveApplications == null && Device.ActiveApplications != null)
            {
                // With no stored application list, the device still matches as long as none of its
                // applications is set to true.
                if (Device.ActiveApplications.Where(app => app.Value).Count() != 0)
                {
                    return false;
                }
            }
            if (configDevice.ActiveApplications != null && Device.ActiveApplications != null)
            {
                // Only the applications set to true are compared, as sets in both directions. For
                // example, stored {A: true, B: false} against live {A: true, B: true} leaves {A}
                // and {A, B}; B is left over, so the result is false.
                List<KeyValuePair<string, bool>> configDeviceApps = configDevice.ActiveApplications.Where(app => app.Value).ToList();
                List<KeyValuePair<string, bool>> connectionDeviceApps = Device.ActiveApplications.Where(app => app.Value).ToList();
                if (configDevice.ActiveApplications != null)
                {
                    if (configDeviceApps.Except(connectionDeviceApps).Any() || connectionDeviceApps.Except(configDeviceApps).Any())
                    {
                        return false;
                    }
                }
            }
            //check if the connection types are the same
            var configTcpConnection = configDevice.Connections.Where(conn => conn.ConnectionType == DeviceConnectionType.TCP).FirstOrDefault();
            var connectionTcpConnection = Device.Connections.Where(conn => conn.ConnectionType == DeviceConnectionType.TCP).FirstOrDefault();

            if (configTcpConnection != null && connectionTcpConnection != null)
            {
                // Only the first TCP connection on each side is compared, and only its
                // UseDomainName setting. The check is skipped when either side lacks a TCP
                // connection.
                if ((configTcpConnection as TcpConnection).UseDomainName != (connectionTcpConnection as TcpConnection).UseDomainName)
                {
                    return false;
                }
            }

            // The type of the selected connection is compared, not its address; a side with none
            // selected differs from one with a selected connection.
            var configSelectedConnection = configDevice.Connections.Where(con => con.IsSelected).FirstOrDefault();
            var connectionSelectedConnection = Device.Connections.Where(con => con.IsSelected).FirstOrDefault();
            if (configSelectedConnection?.ConnectionType != connectionSelectedConnection?.ConnectionType)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes this device to the local configuration every time, then adds it to or removes it
        /// from the application configuration depending on whether any application is active. The
        /// save calls are not awaited before listeners run.
        /// </summary>
        public void SaveDevice()
        {
            ConfigImporter.ExportDevices(ConfigLocation.Local, new IDevice[] { Device });
            ConfigImporter.SaveConfigAsync(ConfigLocation.Local);
			
			if (IsApplicationToConfigExported)
            {
                ConfigImporter.ExportDevices(ConfigLocation.Application, new IDevice[] { Device });
                ConfigImporter.SaveConfigAsync(ConfigLocation.Application);
            }
            else
            {
                ConfigImporter.RemoveDevice(ConfigLocation.Application, Device);
                ConfigImporter.SaveConfigAsync(ConfigLocation.Application);
            }

            // Raised after the save calls have been started, whichever branch ran.
            var handler = this.DoAfterDeviceSaved;
            if (handler != null)
                handler(this, new EventArgs());
        }
        #endregion

        #region FirmwareUpdate

        /// <summary>
        /// since some devices updated the bootloader and others not, we need to check
        /// if there is a firmware update for the device. after the fimrware update everything is in sync.
        /// </summary>
        /// <returns>true if an firmware update is available</returns>
        public bool CheckForFirmwareUpdate()
        {
            // Without a firmware version from the device there is nothing to compare, so no update
            // is reported and FirmwareFile stays as it was.
            if (FirmwareVersion == null)
            {
                return false;
            }
            var dir = ConfigImporter.GetCommonAppDataPath();
            String[] fwFiles = null;
            // Each known hardware type searches the whole folder tree for its own file prefix with
            // the .sfh extension. Other types leave fwFiles null, so the result is false.
            switch (HardwareType)
            {
                case DeviceHardwareType.HSX:
                    fwFiles = System.IO.Directory.GetFiles(dir, "hsx*.sfh", System.IO.SearchOption.AllDirectories);
                    break;
                case DeviceHardwareType.HSC:
                    fwFiles = System.IO.Directory.GetFiles(dir, "hsc*.sfh", System.IO.SearchOption.AllDirectories);
                    break;
                case DeviceHardwareType.VINing_1000:
                    fwFiles = System.IO.Directory.GetFiles(dir, "VINing_1000*.sfh", System.IO.SearchOption.AllDirectories);
                    break;
                case DeviceHardwareType.VINing_2000:
                    fwFiles = System.IO.Directory.GetFiles(dir, "VINing_2000*.sfh", System.IO.SearchOption.AllDirectories);
                    break;
                default:
                    break;
            }
            // FirmwareVersion must parse as a System.Version, such as "1.4.2".
            var version = new Version(FirmwareVersion);
            
            bool result = false;

            if (fwFiles != null)
            {
                foreach (String f in fwFiles)
                {
                    String fVer = null;
                    var name = System.IO.Path.GetFileNameWithoutExtension(f);
                    String[] parts = name.Split('_');
                    for (int i = parts.Length - 4; i < parts.Length; i++)
                    {
                        int val;
                        if (Int32.TryParse(parts[i], out val))
                            fVer += parts[i] + ".";
                    }
                    fVer = fVer.Substring(0, fVer.Length - 1);
                    Version availableVersion = new Version(fVer);
                    // The version being compared against is raised to each newer file found, so
                    // FirmwareFile ends as the highest version above the device's. It is only
                    // written when such a file exists.
                    if (version.CompareTo(availableVersion) < 0)
                    {
                        FirmwareFile = f;
                        version = availableVersion;
                        result = true;
                    }
                }
            }
            

            Console.WriteLine("result =" + result + ", FWImage = " + FirmwareFile);
            return result;
        }

        public Task<bool> FlashFirmware(String firmwareFile = "")
        {
            // The flash runs on a thread-pool task and the task's result is
            // InterfaceCommunication's result. An explicit file argument takes precedence over
            // FirmwareFile, and the result is false when neither is set.
            return Task.Factory.StartNew(() => {

                bool result = false;
                if (!String.IsNullOrEmpty(firmwareFile))
                {
                    return InterfaceCommunication.FlashFirmware(firmwareFile, Device);
                }
                else if (!String.IsNullOrEmpty(FirmwareFile))
                {
                    return InterfaceCommunication.FlashFirmware(FirmwareFile, Device);
                }
                return result;
            });

        }
        #endregion
    }
}
