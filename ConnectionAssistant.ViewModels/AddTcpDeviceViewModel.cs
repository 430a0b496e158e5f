/*
 * Runs a dialog that adds a network device, either by searching for it at an address or, if
 * nothing answers, by creating it from a typed serial number. The add command resolves a host name
 * through DNS when no address is given, registers the address for a manual scan, and watches the
 * shared device list for a matching TCP entry. Meanwhile a one-second timer drives the progress
 * and gives up after about five seconds. A found device, a timeout and an abort each detach the
 * list handler and stop the timer. The not-found path swaps the dialog's commands for Yes and No
 * choices, and closing is raised on the dispatcher because timer and task threads reach it.
 */
namespace ConnectionAssistant.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using System.Windows.Threading;
    using CommonViewModels;
    using ConnectionAssistant.CommonViewModels.Helpers;
    using ConnectionAssistant.DeviceViewModels;
    using InterfaceCommunications;
    using InterfaceCommunications.Configuration;
    using InterfaceCommunications.ELDAVAN;

    /// <summary>
    /// Define the AddTcpDeviceViewModel class
    /// </summary>
    public class AddTcpDeviceViewModel : WindowViewModel
    {
        /// <summary>
        /// Counts timer ticks since the search began; Tick turns it into Progress and ends the
        /// search once it passes 5.
        /// </summary>
        private int _runningSeconds;

        /// <summary>
        /// Raised through OnCloseWindow on the dispatcher thread, whichever thread asks to close.
        /// </summary>
        public event EventHandler CloseWindow;

        /// <summary>
        /// Raised once per search, right after the address is registered with
        /// InterfaceCommunication.
        /// </summary>
        public event EventHandler StartManualIPScan;

        private string _hostName;

        private string _ipAddress;

        private string _status;

        private int _progress;

        private bool _showNotFoundMessage;

        private uint _serialNumber;

        private bool _searching;

        #region properties

        public Dispatcher Dispatcher { get; protected set; }

        public ObservableCollection<ApplicationConfigViewModels.ApplicationViewModel> UsedApplications { get; protected set; }

        public IConfigImporter ConfigImporter { get; protected set; }

        public ConfigVariables ConfigVariables { get; protected set; }

        public IInterfaceCommunication InterfaceCommunication { get; set; }

        public ObservableCollection<DeviceViewModel> DeviceInfos { get; protected set; }

        public string HostName
        {
            get
            {
                return this._hostName;
            }

            set
            {
                this._hostName = value;
                this.RaisePropertyChanged("HostName");
            }
        }

        public string IpAddress
        {
            get
            {
                return this._ipAddress;
            }

            set
            {
                this._ipAddress = value;
                this.RaisePropertyChanged("IpAddress");
            }
        }

        public string Status
        {
            get
            {
                return this._status;
            }

            set
            {
                this._status = value;
                this.RaisePropertyChanged("Status");
            }
        }

        public int Progress
        {
            get
            {
                return this._progress;
            }

            set
            {
                this._progress = value;
                this.RaisePropertyChanged("Progress");
            }
        }

        public bool ShowNotFoundMessage
        {
            get
            {
                return this._showNotFoundMessage;
            }

            set
            {
                this._showNotFoundMessage = value;
                this.RaisePropertyChanged("ShowNotFoundMessage");
            }
        }

        public uint SerialNumber
        {
            get
            {
                return this._serialNumber;
            }

            set
            {
                this._serialNumber = value;
                this.RaisePropertyChanged("SerialNumber");
            }
        }
        #endregion

        #region commands

        /// <summary>
        /// Created lazily and cached, so every command list entry that uses it shares one instance.
        /// </summary>
        private ICommand _abortAddDeviceCommand;

        public ICommand AbortAddDeviceCommand
        {
            get
            {
                return this._abortAddDeviceCommand ?? (this._abortAddDeviceCommand = new brareZa.ViewModels.MVVMBasics.RelayCommand(ExecuteAbortAddDeviceCommand));
            }
        }

        /// <summary>
        /// Works both before a search starts and after a timeout, when the not-found dialog offers
        /// it as the No choice.
        /// </summary>
        private void ExecuteAbortAddDeviceCommand(object o)
        {
            if (this.timer != null)
            {
                this.timer.Dispose();
            }

            // A search still running is given up, as when it times out.
            if (this.Status == "Searching")
            {
                this.DeviceInfos.CollectionChanged -= this.DeviceAdded;
                this.InterfaceCommunication.RemoveManualIp(this.IpAddress);
            }

            this.OnCloseWindow();
        }

        /// <summary>
        /// Disabled once a search has begun, because the command's can-execute check reads
        /// _searching.
        /// </summary>
        private ICommand _addDeviceCommand;
        public ICommand AddDeviceCommand
        {
            get
            {
                return this._addDeviceCommand ?? (this._addDeviceCommand = new brareZa.ViewModels.MVVMBasics.RelayCommand(ExecuteAddDeviceCommand, p => !this._searching));
            }
        }

        /// <summary>
        /// Created per search with a zero due time, so the first tick fires immediately; it runs on
        /// a thread pool thread, not the dispatcher.
        /// </summary>
        private System.Threading.Timer timer;

        private void ExecuteAddDeviceCommand(object o)
        {
            // A host name is used only when no address was entered; an entered address takes
            // priority.
            if (string.IsNullOrEmpty(this.IpAddress))
            {
                try
                {
                    IPHostEntry entry = Dns.GetHostEntry(this.HostName);
                    if (entry != null)
                    {
                        // Single throws when the host has no IPv4 address or more than one. The
                        // catch below then handles it like an unknown host.
                        IPAddress resolvedIp = entry.AddressList.Single(ip => ip.AddressFamily == AddressFamily.InterNetwork);
                        this.IpAddress = resolvedIp.ToString();
                    }
                    else
                    {
                        return;
                    }
                }
                catch (Exception)
                {
                    this.Status = "HostNotFound";
                    // The host name is kept as the address, so a device added through the
                    // not-found path stores the host name as its TCP address.
                    this.IpAddress = this.HostName;

                    this.SetDeviceNotFoundMessage();
                    return;
                }
            }

            IPAddress address;
            if (!IPAddress.TryParse(this.IpAddress, out address))
            {
                this.Status = "IpAddressInvalid";
                return;
            }

            // Stored before the search, so the next dialog built with the same ConfigVariables
            // starts with this address.
            this.ConfigVariables.IP = this.IpAddress;

            this._searching = true;
            this.Status = "Searching";
            // Subscribed before the scan is started, so a matching device added by the scan is not
            // missed.
            this.DeviceInfos.CollectionChanged += this.DeviceAdded;

            this.InterfaceCommunication.AddManualIp(this.IpAddress);
            if (this.StartManualIPScan != null)
            {
                this.StartManualIPScan(this, new EventArgs());
            }

            this._runningSeconds = 0;
            this.timer = new System.Threading.Timer(this.Tick, null, TimeSpan.Zero, TimeSpan.FromSeconds(1));
        }

        private ICommand _addNotFoundDeviceCommand;

        public ICommand AddNotFoundDeviceCommand
        {
            get
            {
                return this._addNotFoundDeviceCommand ?? (this._addNotFoundDeviceCommand = new brareZa.ViewModels.MVVMBasics.RelayCommand(ExecuteAddNotFoundDeviceCommand, CanExecuteAddNotFoundDeviceCommand));
            }
        }

        /// <summary>
        /// Gates the Yes choice of the not-found dialog.
        /// </summary>
        private bool CanExecuteAddNotFoundDeviceCommand(object o)
        {
            // Only serial numbers from 1000000 through 5999999 are accepted, so the type digit
            // below is 1 to 5 here.
            return this.SerialNumber >= 1000000 && this.SerialNumber < 6000000;
        }

        private void ExecuteAddNotFoundDeviceCommand(object o)
        {
            // HSL is the fallback for any leading digit outside 1 to 5.
            DeviceHardwareType hwType = DeviceHardwareType.HSL;
            // The leading digit of a seven-digit serial selects the hardware type, e.g. 2345678 /
            // 1000000 = 2 gives HSC.
            uint serialType = this.SerialNumber / 1000000;
            if (serialType == 1)
            {
                hwType = DeviceHardwareType.HSX;
            }
            else if (serialType == 2)
            {
                hwType = DeviceHardwareType.HSC;
            }
            else if (serialType == 3)
            {
                hwType = DeviceHardwareType.VINing_1000;
            }
            else if (serialType == 4)
            {
                hwType = DeviceHardwareType.VINing_2000;
            }
            else if (serialType == 5)
            {
                hwType = DeviceHardwareType.Virtual;
            }

            // The device is created unavailable, with one selected TCP connection to the entered
            // address on fixed port 7500.
            VCI vci = new VCI
                      {
                          Available = false,
                          SerialNumber = this.SerialNumber,
                          Connections =
                              new ObservableCollection<IDeviceConnection>
                                  {
                                      new TcpConnection
                                          {
                                              IP = this.IpAddress,
                                              IsAvailable = false,
                                              IsSelected = true,
                                              Port = 7500
                                          }
                                  },
                          HardwareType = hwType,
                          IsVisible = true
                      };

            // Local configuration is imported first, then application configuration, both into the
            // same device.
            this.ConfigImporter.ImportConfigToDevice(ConfigLocation.Local, vci);
            this.ConfigImporter.ImportConfigToDevice(ConfigLocation.Application, vci);
            vci.ActiveApplications = new Dictionary<string, bool>() { { "ELDAVAN", true } };
            DeviceViewModel deviceViewModel = new DeviceViewModel(vci, this.Dispatcher, this.InterfaceCommunication, this.ConfigImporter, this.ConfigVariables, this.UsedApplications);
            // Attached before SaveDevice, so the handler is already in place when the device
            // reports that it was saved.
            deviceViewModel.DoAfterDeviceSaved += this.deviceViewModel_DoAfterDeviceSaved;
            // The device joins the shared list before saving, so DoAfterDeviceSaved finds it there
            // and can remove it again.
            this.DeviceInfos.InsertSorted(deviceViewModel);
            deviceViewModel.SaveDevice();
            this.OnCloseWindow();
        }

        private void deviceViewModel_DoAfterDeviceSaved(object sender, EventArgs e)
        {
            DoAfterDeviceSaved(this.DeviceInfos, sender as DeviceViewModel);
        }

        /// <summary>
        /// What follows the saving of a device of the list, here and in the scan result.
        /// </summary>
        internal static void DoAfterDeviceSaved(ObservableCollection<DeviceViewModel> deviceInfos, DeviceViewModel deviceViewModel)
        {
            // A device is dropped from the list only if no application config was exported for it,
            // it is unavailable and it is not running as a server; all three must hold.
            if (!deviceViewModel.IsApplicationToConfigExported)
            {
                if (!deviceViewModel.IsAvailable)
                {
                    if (!deviceViewModel.IsRunningAsServer)
                    {
                        deviceInfos.Remove(deviceViewModel);
                    }
                }
            }

            //Refill PDUAPI registry entries
            List<DeviceViewModel> devicesWithPduApi = new List<DeviceViewModel>();
            // A device is added once per application on it whose IdName is PDUAPI_SELTAVAN and
            // whose config is exported.
            foreach (DeviceViewModel device in deviceInfos)
            {
                foreach (ApplicationConfigViewModels.ApplicationViewModel application in device.UsedApplications)
                {
                    if (application.IsApplicationConfigExported)
                    {
                        if (application.Application.IdName == "PDUAPI_SELTAVAN")
                        {
                            devicesWithPduApi.Add(device);
                        }
                    }
                }
            }
            // Any exception raised while writing the registry entries is caught here, so it never
            // reaches the caller.
            try
            {
                PassThruRegWriter writer = new PassThruRegWriter();
                // At most the first four collected devices are written. For example, with six
                // devices, only indexes 0 to 3 are written.
                for (int i = 0; i < Math.Min(4, devicesWithPduApi.Count); i++)
                {
                    DeviceViewModel device = devicesWithPduApi[i];
                    if (string.IsNullOrEmpty(device.Name))
                    {
                        // Unnamed devices get a generic name with their index appended, e.g. "#2"
                        // for the third device.
                        writer.addDevice(device.SerialNumber, "seltavan PDU API Device #" + i);
                    }
                    else
                    {
                        writer.addDevice(device.SerialNumber, device.Name);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Progress rises by 20 per tick: 0, 20, 40, 60, 80, 100 on the first six ticks. On the
        /// sixth tick the count reaches 6 and Timeout runs, about five seconds after the start.
        /// </summary>
        private void Tick(object state)
        {
            this.Progress = (int)(this._runningSeconds / 5d * 100);
            this._runningSeconds++;
            if (this._runningSeconds > 5)
            {
                this.Timeout();
            }
        }

        /// <summary>
        /// Runs on the timer's thread, undoing the handler subscription and the manual address
        /// registration made by ExecuteAddDeviceCommand.
        /// </summary>
        private void Timeout()
        {
            this.DeviceInfos.CollectionChanged -= this.DeviceAdded;
            this.timer.Dispose();
            this.InterfaceCommunication.RemoveManualIp(this.IpAddress);
            this.Status = "DeviceNotFound";
            this.SetDeviceNotFoundMessage();
        }

        /// <summary>
        /// The command list changes run through Dispatcher.Invoke because Timeout calls this from
        /// the timer thread.
        /// </summary>
        private void SetDeviceNotFoundMessage()
        {
            this.ShowNotFoundMessage = true;
            this.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.CommandList.Clear();
                        this.CommandList.Add(new CommonViewModels.OtherCommandViewModel(@"\Icons\No.gif", this.AbortAddDeviceCommand, null, "No", 200));
                        this.CommandList.Add(new CommonViewModels.OtherCommandViewModel(@"\Icons\Yes.gif", this.AddNotFoundDeviceCommand, null, "Yes", 200));
                    }));
        }

        /// <summary>
        /// Only newly added DeviceViewModel items are checked. A match needs a TCP connection whose
        /// address equals IpAddress exactly as text.
        /// </summary>
        private void DeviceAdded(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.NewItems != null)
            {
                foreach (object addedItem in notifyCollectionChangedEventArgs.NewItems)
                {
                    DeviceViewModel device = addedItem as DeviceViewModel;
                    if (device != null)
                    {
                        if (device.DeviceConnectionInfos.Any(c => c.ConnectionType == InterfaceCommunications.DeviceConnectionType.TCP && c.TCPAddress == this.IpAddress))
                        {
                            // DeviceFound runs on a separate task, so its two-second pause never
                            // blocks the thread that changed the collection.
                            new Task(() => this.DeviceFound(device)).Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The pause runs on the task thread with Status already set to "DeviceFound", leaving the
        /// dispatcher free before the window closes.
        /// </summary>
        private void DeviceFound(DeviceViewModel device)
        {
            this.DeviceInfos.CollectionChanged -= this.DeviceAdded;
            this.timer.Dispose();
            this.Status = "DeviceFound";
            Thread.Sleep(TimeSpan.FromSeconds(2));
            this.OnCloseWindow();
        }

        protected virtual void OnCloseWindow()
        {
            // The handler is copied to a local first, so a subscriber removed after the null check
            // cannot cause a null call.
            EventHandler handler = this.CloseWindow;

            if (handler != null)
            {
                this.Dispatcher.Invoke(new Action(() => handler(this, EventArgs.Empty)));
            }
        }
        #endregion

        /// <summary>
        /// Sets up the opening commands: FinishConfig runs the abort command and AddTcpDevice
        /// starts the search.
        /// </summary>
        protected AddTcpDeviceViewModel()
        {
            this.CommandList.Add(new GoOnCommandViewModel(this.AbortAddDeviceCommand, null, "FinishConfig", 200));
            this.CommandList.Add(new OtherCommandViewModel("/Icons/add.gif", this.AddDeviceCommand, null, "AddTcpDevice", 200));
        }

        public AddTcpDeviceViewModel(Dispatcher dispatcher, IConfigImporter configImporter, ConfigVariables configVariables, IInterfaceCommunication interfaceCommunication, ObservableCollection<DeviceViewModel> deviceInfos, ObservableCollection<ApplicationConfigViewModels.ApplicationViewModel> usedApplications)
            : this()
        {
            this.Dispatcher = dispatcher;
            this.UsedApplications = usedApplications;
            this.ConfigImporter = configImporter;
            this.ConfigVariables = configVariables;
            this.InterfaceCommunication = interfaceCommunication;
            this.DeviceInfos = deviceInfos;
            this._searching = false;

            // The address field is prefilled from the last searched address, if one is stored.
            string ipAddress = this.ConfigVariables.IP;
            if (!string.IsNullOrEmpty(ipAddress))
            {
                this.IpAddress = ipAddress;
            }
        }
    }
}
