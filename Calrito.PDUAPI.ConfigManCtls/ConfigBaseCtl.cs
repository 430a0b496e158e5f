using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;

using Calrito.PDUAPI.ConfigData;
using Calrito.PDUAPI.Interface;

namespace Calrito.PDUAPI.ConfigManCtls
{
    /// <summary>
    /// The detail panel of ConfigMan for one D-PDU API: its modules with their buses and, once
    /// connected, their versions; the trace mode; and the bus monitoring. Trace mode and bus
    /// monitoring are written to the API's d-pduapi.ini by ApplyChanges.
    /// </summary>
    public partial class ConfigBaseCtl : BaseCtl
    {
        protected ConfigData.PDUAPI pduApi_;
        // what the panel showed after the last load, to tell the user's changes
        protected eLogMode loadedLogMode_;
        protected string[] loadedMonitoring_ = new string[0];
        // set while the panel fills its inputs, which then raise no DataChanged
        protected bool loading_;
        // the connection to a module that reads its versions
        protected Task versionsTask_;
        protected Stopwatch timing_ = new Stopwatch();

        public ConfigBaseCtl()
        {
            InitializeComponent();
            positionControl(ConfigFrame);
            OnResize(EventArgs.Empty);
            ConfigTabs.Font = GlobalNodeFont;
        }

        /// <summary>
        /// the frame fills the client area inside the frame width
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // the base constructor sizes the control before the frame exists
            if (null != ConfigFrame)
                ConfigFrame.Size = new System.Drawing.Size(Math.Max(0, ClientSize.Width - 2 * FrameWidth), Math.Max(0, ClientSize.Height - ControlTop - FrameWidth));
        }

        /// <summary>
        /// starts measuring a device operation; the versions line tells how long connecting took
        /// </summary>
        public void StartTiming()
        {
            timing_.Reset();
            timing_.Start();
        }

        public override void Initialize(ConfigData.PDUAPI PduApi)
        {
            pduApi_ = PduApi;
            ShowData();
            OnTitleChanged(EventArgs.Empty);
        }

        public override void Initialize(ConfigurationData ConfigurationData)
        {
            pduApi_ = (0 < ConfigurationData.PduApis.Count) ? ConfigurationData.PduApis[0] : null;
        }

        /// <summary>
        /// reads the d-pduapi.ini again and shows the API's modules and settings
        /// </summary>
        public override void RefreshData()
        {
            if (null != pduApi_)
            {
                pduApi_.LoadTraceMode();
            }
            ShowData();
        }

        public override bool ApplyChanges()
        {
            if (null == pduApi_)
            {
                return false;
            }
            bool ok = true;
            if (SelectedLogMode != loadedLogMode_)
            {
                ok &= pduApi_.SaveLogMode(SelectedLogMode);
            }
            if (MonitoringChanged)
            {
                uint maxSize;
                ok &= MonitoringValid && uint.TryParse(MaxSizeTb.Text, out maxSize)
                      && pduApi_.SetBusMonitoring(TracePathTb.Text, maxSize, FileNameTb.Text,
                                                  ModuleCb.SelectedItem as Module, BusCb.SelectedItem as BusInfo, ActivateCb.Checked);
            }
            return ok;
        }

        public override bool StopAsyncOperations(TimeSpan Timeout)
        {
            return (null == versionsTask_) || versionsTask_.Wait(Timeout);
        }

        public override void ShutDown()
        {
            StopAsyncOperations(new TimeSpan(0, 0, 5));
        }

        protected eLogMode SelectedLogMode
        {
            get
            {
                eLogMode mode = NoneRb.Checked ? eLogMode.None
                              : AdvancedRb.Checked ? eLogMode.Advanced
                              : FullRb.Checked ? eLogMode.Full
                              : eLogMode.Basic;
                return FirmwareCb.Checked ? (mode | eLogMode.Firmware) : mode;
            }
        }

        protected string[] MonitoringValues
        {
            get
            {
                Module module = ModuleCb.SelectedItem as Module;
                BusInfo bus = BusCb.SelectedItem as BusInfo;
                return new string[] { TracePathTb.Text, MaxSizeTb.Text, FileNameTb.Text,
                                      (null != module) ? module.VendorModuleName : "",
                                      (null != bus) ? bus.BusType : "", (null != bus) ? bus.Pin1 : "", (null != bus) ? bus.Pin2 : "",
                                      ActivateCb.Checked ? "1" : "0" };
            }
        }

        protected bool MonitoringChanged
        {
            get { return !string.Join("\n", MonitoringValues).Equals(string.Join("\n", loadedMonitoring_)); }
        }

        /// <summary>
        /// the [Monitoring] section takes no empty values, and the size is a number
        /// </summary>
        protected bool MonitoringValid
        {
            get
            {
                uint maxSize;
                return !string.IsNullOrEmpty(TracePathTb.Text) && !string.IsNullOrEmpty(FileNameTb.Text)
                       && uint.TryParse(MaxSizeTb.Text, out maxSize);
            }
        }

        /// <summary>
        /// fills every input from the API's modules and its d-pduapi.ini
        /// </summary>
        protected void ShowData()
        {
            loading_ = true;
            ModulesLv.Items.Clear();
            ModuleCb.Items.Clear();
            BusCb.Items.Clear();
            VersionsLst.Items.Clear();
            VersionsLbl.Text = "";
            if (null != pduApi_)
            {
                foreach (Module module in pduApi_.Modules)
                {
                    List<string> buses = module.AvailableBusses.ConvertAll(bus => bus.BusDescription);
                    // as connect reads the status: any other than available or not available is in use
                    string status = T_PDU_STATUS.PDU_MODST_AVAIL == module.ModuleStatus ? "available" : T_PDU_STATUS.PDU_MODST_NOT_AVAIL == module.ModuleStatus ? "not available" : "in use";
                    ListViewItem item = new ListViewItem(new string[] { module.EDICName, status, string.Join(", ", buses.ToArray()) });
                    item.Tag = module;
                    ModulesLv.Items.Add(item);
                    ModuleCb.Items.Add(module);
                }
                if (0 < ModulesLv.Items.Count)
                {
                    ModulesLv.Items[0].Selected = true;
                }

                loadedLogMode_ = pduApi_.CurrentLogMode;
                eLogMode mode = pduApi_.LogModeWithoutFirmware(loadedLogMode_);
                NoneRb.Checked = (eLogMode.None == mode);
                AdvancedRb.Checked = (eLogMode.Advanced == mode);
                FullRb.Checked = (eLogMode.Full == mode);
                BasicRb.Checked = !NoneRb.Checked && !AdvancedRb.Checked && !FullRb.Checked;
                FirmwareCb.Checked = pduApi_.HasFirmwareLogEnabled(loadedLogMode_);

                TracePathTb.Text = pduApi_.MonitorTraceFilePath;
                MaxSizeTb.Text = pduApi_.MonitorMaxTraceFileSize;
                FileNameTb.Text = pduApi_.MonitorFileName;
                ModuleCb.SelectedItem = pduApi_.Modules.Find(module => module.VendorModuleName.Equals(pduApi_.MonitorModule));
                BusCb.SelectedItem = FindBus(pduApi_.MonitorBus, pduApi_.MonitorPin1, pduApi_.MonitorPin2);
                ActivateCb.Checked = pduApi_.MonitoringIsActivated;
            }
            loadedMonitoring_ = MonitoringValues;
            loading_ = false;
            OnDataChanged(new DataChangedEventArgs(false, true));
        }

        protected BusInfo FindBus(string busType, string pin1, string pin2)
        {
            foreach (BusInfo bus in BusCb.Items)
            {
                if (bus.BusType.Equals(busType) && bus.Pin1.Equals(pin1) && bus.Pin2.Equals(pin2))
                {
                    return bus;
                }
            }
            return null;
        }

        protected void Input_Changed(object sender, EventArgs e)
        {
            if (!loading_)
            {
                bool monitoringChanged = MonitoringChanged;
                OnDataChanged(new DataChangedEventArgs(monitoringChanged || (SelectedLogMode != loadedLogMode_),
                                                       !monitoringChanged || MonitoringValid));
            }
        }

        /// <summary>
        /// offers the buses of the chosen module for monitoring
        /// </summary>
        protected void ModuleCb_SelectedIndexChanged(object sender, EventArgs e)
        {
            BusCb.Items.Clear();
            Module module = ModuleCb.SelectedItem as Module;
            if (null != module)
            {
                BusCb.Items.AddRange(module.AvailableBusses.ToArray());
            }
            Input_Changed(sender, e);
        }

        /// <summary>
        /// connects to the selected module through the D-PDU API and shows its versions
        /// </summary>
        protected void VersionsBtn_Click(object sender, EventArgs e)
        {
            if ((null == pduApi_) || (0 == ModulesLv.SelectedItems.Count) || ((null != versionsTask_) && !versionsTask_.IsCompleted))
            {
                return;
            }
            ListViewItem item = ModulesLv.SelectedItems[0];
            Module module = (Module)item.Tag;
            PDUAPI_IF api = pduApi_.InterfaceInstance;
            VersionsLst.Items.Clear();
            VersionsLbl.Text = "Connecting to " + module.EDICName + "...";
            StartTiming();
            versionsTask_ = Task.Factory.StartNew(() => ReadVersions(api, module)).ContinueWith(task =>
                BeginInvoke((MethodInvoker)delegate
                {
                    bool connected = (null == task.Exception);
                    item.SubItems[1].Text = connected ? "connected" : "failed";
                    VersionsLst.Items.AddRange(connected ? task.Result.ToArray() : new object[] { task.Exception.InnerException.Message });
                    VersionsLbl.Text = string.Format("{0} ({1} ms)", module.EDICName, timing_.ElapsedMilliseconds);
                    OnDeviceConnectionChanged(new DeviceConnectionChangedEventArgs(connected));
                }));
        }

        /// <summary>
        /// The API is loaded and constructed only for the connection, as LoadModules does.
        /// </summary>
        protected static List<string> ReadVersions(PDUAPI_IF api, Module module)
        {
            api.DLLLoadInterface();
            api.Construct(null);
            try
            {
                module.connect();
                return module.GetVersionDataList();
            }
            finally
            {
                module.Dispose();
                api.Destruct();
                api.UnloadInterface();
            }
        }
    }
}
