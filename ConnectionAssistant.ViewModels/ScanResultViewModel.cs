/*
 * Keeps the list of devices for the scan window and the interface chosen from it. The list is fed
 * from the communication's DevicesUpdated reports, which are applied on the Dispatcher. It also
 * holds the devices found in the Local and Application configurations, so configured devices stay
 * listed while offline. Every view model that enters the list, by scan or by hand, passes through
 * the CollectionChanged handler into HandleDevice. HandleDevice wires it once for saving, scan
 * restarts, name clashes and application changes. The scan switches and the devices can restart a
 * running scan, and application settings open through an event that the view answers with a
 * window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using brareZa.ViewModels.MVVMBasics;
using ConnectionAssistant.ApplicationConfigViewModels;
using ConnectionAssistant.CommonViewModels;
using ConnectionAssistant.CommonViewModels.Helpers;
using ConnectionAssistant.CommonViewModels.ViewServiceInterfaces;
using ConnectionAssistant.DeviceViewModels;
using InterfaceCommunications;
using InterfaceCommunications.Configuration;

namespace ConnectionAssistant.ViewModels
{
    /// <summary>
    /// The scan window's model: the devices that the scan finds and the configured ones that are
    /// offline, each with the applications of ApplicationConfiguration.xml, and the one chosen to
    /// be configured.
    /// </summary>
    public class ScanResultViewModel : WindowViewModel
    {
        /// <summary>
        /// The view models already wired. ObservableCollection.Move also reports the moved item as
        /// new, so without this set a device moved in DevicesUpdated would get its handlers a
        /// second time.
        /// </summary>
        private readonly HashSet<DeviceViewModel> _handledDevices = new HashSet<DeviceViewModel>();
        private DeviceViewModel _currentInterface;
        private bool _scanTCP;
        private bool _scanUSB;
        private bool _scanManualIps;
        /// <summary>
        /// True from StartScan until StopScan; switch changes and device requests restart the scan
        /// only while it is true.
        /// </summary>
        private bool _scanning;

        public event EventHandler<ErrorViewModelEventArgs> ErrorHappened;
        public event EventHandler<EventArgs> ShowErrors;
        public event EventHandler<EventArgs> InterfacesFound;
        public event EventHandler<ApplicationConfigurationEventArgs> OpenApplicationConfigurationWindow;

        public ScanResultViewModel(IConfigImporter configImporter, Dispatcher dispatcher, ConfigVariables configVariables, IUserFileSelection userFileSelection, IMessageService messageService, IInterfaceCommunication interfaceCommunication)
        {
            ConfigImporter = configImporter;
            Dispatcher = dispatcher;
            ConfigVariables = configVariables;
            UserFileSelection = userFileSelection;
            MessageService = messageService;
            InterfaceCommunication = interfaceCommunication;
            CurrentWindow = ConnectionAssistantWindows.ScanResultWindow;

            // The global application list, which every DeviceViewModel made in AddDevice also
            // receives.
            UsedApplications = new ApplicationConfigViewModel(configImporter, dispatcher, configVariables).UsedApplications;
            DeviceInfos = new ObservableCollection<DeviceViewModel>();
            // every device that comes into the list, from the scan or added by hand, is handled here
            DeviceInfos.CollectionChanged += delegate(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                // NewItems is null for a Remove or Reset, so only the Add, Replace and Move
                // actions lead here.
                if (e.NewItems != null)
                {
                    foreach (DeviceViewModel device in e.NewItems)
                    {
                        HandleDevice(device);
                    }
                }
            };
            // Reports may come from a scanning thread, which is why the handler applies them
            // through Dispatcher.Invoke.
            InterfaceCommunication.DevicesUpdated += InterfaceCommunication_DevicesUpdated;
        }

        public IConfigImporter ConfigImporter { get; protected set; }
        public Dispatcher Dispatcher { get; protected set; }
        public ConfigVariables ConfigVariables { get; protected set; }
        public IUserFileSelection UserFileSelection { get; protected set; }
        public IMessageService MessageService { get; protected set; }
        public IInterfaceCommunication InterfaceCommunication { get; protected set; }

        public ObservableCollection<DeviceViewModel> DeviceInfos { get; private set; }

        /// <summary>
        /// The applications for all devices (their global settings).
        /// </summary>
        public ObservableCollection<ApplicationViewModel> UsedApplications { get; private set; }

        public DeviceViewModel CurrentInterface
        {
            get { return _currentInterface; }
            set
            {
                _currentInterface = value;
                RaisePropertyChanged("CurrentInterface");
            }
        }

        /// <summary>
        /// The scan switches; a change restarts a running scan.
        /// </summary>
        public bool ScanTCP
        {
            get { return _scanTCP; }
            set
            {
                _scanTCP = value;
                ScanSwitchChanged("ScanTCP");
            }
        }

        public bool ScanUSB
        {
            get { return _scanUSB; }
            set
            {
                _scanUSB = value;
                ScanSwitchChanged("ScanUSB");
            }
        }

        public bool ScanManualIps
        {
            get { return _scanManualIps; }
            set
            {
                _scanManualIps = value;
                ScanSwitchChanged("ScanManualIps");
            }
        }

        /// <summary>
        /// For example, turning ScanUSB on during a running scan stops it and starts it again with
        /// USB in the set of connections; when no scan is running, only the property change is
        /// raised.
        /// </summary>
        private void ScanSwitchChanged(string name)
        {
            RaisePropertyChanged(name);
            if (_scanning)
            {
                StopScan();
                StartScan();
            }
        }

        /// <summary>
        /// Scans over TCP (which also asks the manual IPs) and/or USB, and shows this window.
        /// </summary>
        public void StartScan()
        {
            HashSet<DeviceConnectionType> connections = new HashSet<DeviceConnectionType>();
            // Manual IPs are reached over TCP, so either switch adds TCP. With only ScanManualIps
            // set, the scan gets {TCP} and manualIpScan true; with no switch set, an empty set is
            // still passed.
            if (ScanTCP || ScanManualIps)
            {
                connections.Add(DeviceConnectionType.TCP);
            }
            if (ScanUSB)
            {
                connections.Add(DeviceConnectionType.USB);
            }
            _scanning = true;
            InterfaceCommunication.StartScanForDevices(connections, ScanManualIps);
            CurrentWindow = ConnectionAssistantWindows.ScanResultWindow;
            // The window is set back to the scan even when this is called from the configuration
            // window's CloseInterface.
            OnCurrentWindowChanged(EventArgs.Empty);
        }

        public void StopScan()
        {
            _scanning = false;
            InterfaceCommunication.StopScanForDevices();
        }

        /// <summary>
        /// Opens the connection to the current interface, unlocking it if the user asks.
        /// </summary>
        public bool OpenConnection()
        {
            // The unlock choice is given before the connection opens, so it applies to this
            // connection; CurrentInterface must be set.
            InterfaceCommunication.SetUnlockDevice(CurrentInterface.UnlockDeviceOnConnection);
            return InterfaceCommunication.OpenConnection(CurrentInterface.Device);
        }

        public void OnShowErrorList(EventArgs e)
        {
            // The handler is copied first, so an unsubscribe between the test and the call cannot
            // leave a null to invoke.
            EventHandler<EventArgs> handler = ShowErrors;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Opens the parameters of an application (ApplicationViewModel), of one device or global.
        /// </summary>
        public ICommand ConfigureApplicationCommand
        {
            get
            {
                // The check is false for anything that is not an ApplicationViewModel, for one
                // without configuration XML, and for one whose application and device have no
                // parameter elements in that XML.
                return new RelayCommand(param => OpenApplicationConfiguration((ApplicationViewModel)param), param =>
                {
                    ApplicationViewModel application = param as ApplicationViewModel;
                    if (application == null || application.ApplicationConfigurationXML == null)
                    {
                        return false;
                    }
                    IEnumerable<System.Xml.Linq.XElement> parameters = ApplicationParametersViewModel.GetElementParameters(application.Application, application.ApplicationConfigurationXML, application.Device);
                    return parameters != null && parameters.Any();
                });
            }
        }

        private void OpenApplicationConfiguration(ApplicationViewModel application)
        {
            ApplicationParametersViewModel viewModel = new ApplicationParametersViewModel(Dispatcher, application.ApplicationConfigurationXML, ConfigImporter, application.Device);
            viewModel.ErrorHappened += (sender, e) => OnErrorHappened(e);
            // what the window wrote into the settings is saved when it closes
            viewModel.CloseWindow += delegate
            {
                // The device's own configuration is saved when a listed device holds the
                // application's device. Otherwise, as for a global application, the Application
                // configuration is saved.
                DeviceViewModel device = DeviceInfos.FirstOrDefault(d => d.Device == application.Device);
                if (device != null)
                {
                    device.SaveDevice();
                }
                else
                {
                    ConfigImporter.SaveConfigAsync(ConfigLocation.Application);
                }
            };
            // The window event is raised only when the parameters load; otherwise the view model
            // is dropped along with its handlers.
            if (viewModel.LoadApplicationParameters(application.Application))
            {
                EventHandler<ApplicationConfigurationEventArgs> handler = OpenApplicationConfigurationWindow;
                if (handler != null)
                {
                    handler(this, new ApplicationConfigurationEventArgs(viewModel));
                }
            }
        }

        private void OnErrorHappened(ErrorViewModelEventArgs e)
        {
            EventHandler<ErrorViewModelEventArgs> handler = ErrorHappened;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Brings the scan's news into the list: a device found anew (with its configuration) replaces
        /// its offline entry, one a restarted scan finds again is shown as found, a changed one is
        /// shown again, one gone is shown offline if it is configured and else leaves the list; then
        /// the configured devices not in the list come in.
        /// </summary>
        private void InterfaceCommunication_DevicesUpdated(object sender, DevicesUpdatedEventArgs e)
        {
            // Invoke waits until the list is updated, so the count check below sees this report's
            // result.
            Dispatcher.Invoke(delegate
            {
                foreach (IDevice device in e.NewDevices)
                {
                    DeviceViewModel known = DeviceInfos.FindNonVirtualDevice(device.SerialNumber);
                    // The same IDevice object means a restarted scan is reporting a device that is
                    // already listed.
                    if (known != null && known.Device == device)
                    {
                        // reported again by a restarted scan: it comes into the list anew (a move
                        // keeps its place and selection) for who waits for it to be found
                        known.RaisePropertyChanged(null);
                        int index = DeviceInfos.IndexOf(known);
                        // Moving an item to its own index raises a Move notification with the item
                        // as new, without changing order or selection.
                        DeviceInfos.Move(index, index);
                        continue;
                    }
                    // The same serial on a new object, such as the offline entry of a configured
                    // device, is removed. AddDevice then lists the new object with the
                    // configuration imported into it.
                    if (known != null)
                    {
                        DeviceInfos.Remove(known);
                    }
                    AddDevice(device);
                }
                foreach (IDevice device in e.ChangedDevices)
                {
                    DeviceViewModel known = DeviceInfos.FindNonVirtualDevice(device.SerialNumber);
                    if (known != null)
                    {
                        known.RaisePropertyChanged(null);
                    }
                }
                foreach (IDevice device in e.OldDevices)
                {
                    DeviceViewModel known = DeviceInfos.FindNonVirtualDevice(device.SerialNumber);
                    // A device that has gone and has no configuration leaves the list; a
                    // configured one stays but is marked as not available.
                    if (known != null && known.GetDeviceFromConfig() == null)
                    {
                        DeviceInfos.Remove(known);
                    }
                    else if (known != null)
                    {
                        known.IsAvailable = false;
                    }
                }
                // This runs after every report, so configured devices that are not yet listed come
                // back in, including any that a failed import skipped before.
                AddConfiguredDevices();
            });
            // This is raised after each report while the list is not empty, even when it holds
            // only offline configured devices, and on the thread that delivered the report.
            if (DeviceInfos.Count > 0)
            {
                EventHandler<EventArgs> handler = InterfacesFound;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        private void AddConfiguredDevices()
        {
            // Local comes before Application, and each device is looked up before it is added, so
            // a device in both is added once.
            foreach (ConfigLocation location in new[] { ConfigLocation.Local, ConfigLocation.Application })
            {
                List<IDevice> configured;
                try
                {
                    configured = ConfigImporter.ImportDevicesFromConfig(location);
                }
                catch (KeyNotFoundException)
                {
                    // the configuration is still loading; the next report brings its devices
                    continue;
                }
                foreach (IDevice device in configured)
                {
                    // A configured virtual connection is matched by serial and IP, so one serial
                    // can be listed once as a real device and once for each virtual IP; a virtual
                    // connection that is not a TcpConnection falls back to the serial lookup.
                    TcpConnection virtualConnection = device.Connections.FirstOrDefault(c => c.ConnectionType == DeviceConnectionType.Virtual) as TcpConnection;
                    DeviceViewModel known = virtualConnection != null
                        ? DeviceInfos.FindVirtualDevice(device.SerialNumber, virtualConnection.IP)
                        : DeviceInfos.FindNonVirtualDevice(device.SerialNumber);
                    if (known == null)
                    {
                        AddDevice(device);
                    }
                }
            }
        }

        /// <summary>
        /// Puts a device, with what the configurations hold of it, into the list.
        /// </summary>
        private void AddDevice(IDevice device)
        {
            ConfigImporter.ImportConfigToDevice(ConfigLocation.Local, device);
            ConfigImporter.ImportConfigToDevice(ConfigLocation.Application, device);
            // InsertSorted keeps the list in order, and the insert passes the new view model
            // through CollectionChanged into HandleDevice.
            DeviceInfos.InsertSorted(new DeviceViewModel(device, Dispatcher, InterfaceCommunication, ConfigImporter, ConfigVariables, UsedApplications));
        }

        private void HandleDevice(DeviceViewModel device)
        {
            // Add gives false for a view model that is already wired, as happens after a Move, so
            // the handlers below are attached only once.
            if (!_handledDevices.Add(device))
            {
                return;
            }
            device.DoAfterDeviceSaved += (sender, e) => AddTcpDeviceViewModel.DoAfterDeviceSaved(DeviceInfos, device);
            device.ExecuteStopStartScan += delegate
            {
                if (_scanning)
                {
                    StopScan();
                    StartScan();
                }
            };
            device.DeviceNameChanged += (sender, e) => CheckDoubleNames();
            device.DeviceVisibilityChanged += (sender, e) => RaisePropertyChanged("DeviceInfos");
            device.StartVirtualServer += (sender, e) => device.IsRunningAsServer = true;
            // switching an application on or off changes the device against its configuration
            foreach (ApplicationViewModel application in device.UsedApplications)
            {
                // After any property change of an application, DeviceChanged is worked out again
                // by comparing the device with its saved configuration.
                application.PropertyChanged += (sender, e) => device.DeviceChanged = !device.Equals(device.GetDeviceFromConfig());
            }
        }

        /// <summary>
        /// Marks the devices whose name another device has too.
        /// </summary>
        private void CheckDoubleNames()
        {
            foreach (DeviceViewModel device in DeviceInfos)
            {
                // For example, with the names "A", "A" and "B", the first two devices are marked
                // and the third is not; a null or empty name is never marked.
                device.DoubleNameExist = !String.IsNullOrEmpty(device.Name) && DeviceInfos.Count(d => d.Name == device.Name) > 1;
            }
        }
    }
}
