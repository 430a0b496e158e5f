/*
 * Top-level view model of the connection assistant window. It builds the interface communication
 * object, the config importer, the saved settings and the scan result and interface configuration
 * view models, and wires their events back into itself. Errors from the child view models, the
 * config importer and the communication layer are marshalled onto the dispatcher into one error
 * list, which a popup shows. The current window changes when the scan finds interfaces, when a
 * child reports a new window, or when an interface is opened for configuration; opening an
 * interface stops the scan and loads its parameters. Commands are created lazily and exposed
 * through a command list that depends on expert mode, and dialogs open by raising events that
 * carry a new child view model for the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Timers;

using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;
using brareZa.ViewModels.MVVMBasics;
using CommandViewModel = ConnectionAssistant.CommonViewModels.CommandViewModel;

using ConnectionAssistant.CommonViewModels;
using ConnectionAssistant.ApplicationConfigViewModels;
using ConnectionAssistant.InterfaceParametersViewModels;
using ConnectionAssistant.CommonViewModels.ViewServiceInterfaces;
using ConnectionAssistant.DeviceViewModels;
using ConnectionAssistant.CommonViewModels.Helpers;
using ConnectionAssistant.LoggingConfigViewModels;

using ConnectionAssistant.LanguageSupports;

using InterfaceCommunications;
using InterfaceCommunications.Configuration;
using InterfaceCommunications.ELDAVAN;
using InterfaceCommunications.ELDAVAN.Configuration;


namespace ConnectionAssistant.ViewModels
{
    /// <summary>
    /// Inherits CurrentWindow and CommandList from WindowViewModel; the constructor taking language
    /// and dispatcher is the one that wires everything, because init needs Dispatcher to be set
    /// first.
    /// </summary>
    public class MainViewModel : WindowViewModel
    {
        /// <summary>
        /// Eine Enumeration für alle möglichen Sprachen der Anwendung
        /// </summary>
        public enum LanguageType
        {
            /// <summary>
            /// The member name, not the number, is stored in ConfigVariables.Language; only English
            /// changes the UI culture, and every other member falls back to German.
            /// </summary>
            German = 0,
            English = 1,
            Japanese = 2
        };

        #region fields

        #region private

        /// <summary>
        /// Starts at German (0), which is why setting German right after init changes nothing.
        /// </summary>
        private LanguageType _language;
        private string _workingMessage;
        private ScanResultViewModel _scanResultViewModel;
        private InterfaceConfigurationViewModel _interfaceConfigurationViewModel;
        
        private bool _expertMode;

        private IUserFileSelection _userFileSelection;
        private readonly IMessageService _messageService;
           
        private ConnectionAssistantWindows _currentWindow;
        private string _currentWindowTitle;

        private WindowViewModel _nothingFoundWindow = new WindowViewModel();
        /// <summary>
        /// Starts true and is cleared once the scan reports interfaces; init overwrites it from the
        /// scan flags before any scan runs.
        /// </summary>
        private bool _noInterfacesFound = true;
        /// <summary>
        /// Items are added only on the dispatcher through BeginInvoke; the CollectionChanged
        /// handler hooked in init keeps HasErrors notified.
        /// </summary>
        private ObservableCollection<ErrorViewModel> _errorList = new ObservableCollection<ErrorViewModel>();
        private ObservableCollection<CommandViewModel> _errorPopupCommandList = new ObservableCollection<CommandViewModel>();
        private ObservableCollection<UsedApplication> _usedApplications = new ObservableCollection<UsedApplication>();

        #endregion private

        #region public

        /// <summary>
        /// Set once in init from saved or derived sizes; these raise no change notification, so
        /// later assignments reach the view only if it reads them again.
        /// </summary>
        public double WindowWidth { get; set; }
        public double WindowHeight { get; set; }

             
        #endregion public

        #endregion fields

        public bool ExpertMode
        {
            get { return _expertMode; }
            set
            {
                // The early return matters in init: when the saved value is false, nothing here
                // runs, so init queues its own ResetCommandList.
                if (_expertMode == value)
                    return;

                _expertMode = value;
                // ConfigVariables must exist before this setter runs. It is written before
                // ResetCommandList because that method reads ConfigVariables.ExpertMode, not this
                // field.
                ConfigVariables.ExpertMode = value;               
                this.RaisePropertyChanged("ExpertMode");

                ResetCommandList();

                // Only regroups when the scan result has a current interface; reading
                // CurrentInterface itself needs _scanResultViewModel to be set.
                if (CurrentInterface != null)
                    CurrentInterface.ReGroup();
            }
        }

        public IUserFileSelection UserFileSelection
        {
            get { return _userFileSelection; }
        }

        public ObservableCollection<UsedApplication> UsedApplications
        {
            get { return _usedApplications; }
            set
            {
                _usedApplications = value;
                this.RaisePropertyChanged("UsedApplications");
            }
        }

        public ObservableCollection<CommandViewModel> ErrorPopupCommandList
        {
            get { return _errorPopupCommandList; }
            set
            {
                _errorPopupCommandList = value;
                this.RaisePropertyChanged("ErrorPopupCommandList");
            }
        }

        public ObservableCollection<DeviceViewModel> DeviceInfos
        {
            get
            {
                // Returns the scan result's own collection, not a copy, so changes made through
                // this property show up in that view model too; it is null until init has run.
                if(_scanResultViewModel != null)
                    return this._scanResultViewModel.DeviceInfos;

                return null;
            }
        }

        public bool NoInterfacesFound
        {
            get { return _noInterfacesFound; }
            set
            {   
                _noInterfacesFound = value;
                RaisePropertyChanged("NoInterfacesFound");
            }
        }

        public override ConnectionAssistantWindows CurrentWindow
        {
            get { return _currentWindow; }
            set 
            { 
             
                _currentWindow = value;
                     
                // Only these three windows get a new title; for any other value the previous title
                // stays.
                switch (_currentWindow)
                {
                    case ConnectionAssistantWindows.ScanResultWindow: CurrentWindowTitle = LanguageSupport.GetTranslation("ScanResultWindow_Title"); break;
                    case ConnectionAssistantWindows.InterfaceConfigurationWindow: CurrentWindowTitle = LanguageSupport.GetTranslation("InterfaceConfigurationWindow_Title"); break;
                    case ConnectionAssistantWindows.AddDeviceWindow: CurrentWindowTitle = LanguageSupport.GetTranslation("ScanConfigurationWindow_Title"); break;
                }

                RaisePropertyChanged("CurrentWindow");
            }
        }

        public string CurrentWindowTitle
        {
            get 
            { 
                return _currentWindowTitle; 
            }
            set 
            { 
                _currentWindowTitle = String.Format("{0} - {1} Version: {2}",
                    value,LanguageSupport.GetTranslation("ConnectionAssistant"),ConnectionAssistantVersion);
                RaisePropertyChanged("CurrentWindowTitle"); 
            }
        }

        public string ConnectionAssistantVersion
        {
            get
            {
                // Reads the version of the entry assembly, so it reports the executable's version,
                // formatted by Version.ToString() as dot-separated parts.
                Version version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
                string appBuildType="";

                return String.Format("{0}{1}", version.ToString(), appBuildType);
            }
        }

        public ConfigVariables ConfigVariables { get; set; }
        
        public DeviceViewModel CurrentInterface
        {
            get
            {
                // Not null-checked; _scanResultViewModel is set in init, so this is valid only
                // after construction.
                return _scanResultViewModel.CurrentInterface;
            }
        }

        public IMessageService MessageService
        {
            get { return _messageService; }
        }

        /// <summary>
        /// Set only by the public constructor; list changes, progress updates and the command list
        /// build are marshalled through it.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get;
            private set; 
        }

        private bool _showErrorList;
        public bool ShowErrorList 
        { 
            get { return _showErrorList; }
            set
            {
                _showErrorList = value;
                RaisePropertyChanged("ShowErrorList");
            }
        }

        public ScanResultViewModel ScanResultViewModel 
        { 
            get{ return _scanResultViewModel; }
        }

        public InterfaceConfigurationViewModel InterfaceConfigurationViewModel 
        {
            get { return _interfaceConfigurationViewModel; }           
        }

        public bool HasErrors
        {
            // True as soon as one error is in the list; the view learns of changes through the
            // HasErrors notification raised from the CollectionChanged handler in init.
            get { return ErrorList != null && ErrorList.Count > 0; }
        }

        public ObservableCollection<ErrorViewModel> ErrorList
        {
            get { return _errorList; }
            private set
            {
                _errorList = value;
                RaisePropertyChanged("ErrorList");
            }
        }

        /// <summary>
        /// Raised by the On... methods with a freshly built child view model, for the view to show
        /// the matching dialog.
        /// </summary>
        public event EventHandler<LoggingConfigVmEventArgs> OpenLoggingConfig;
        public event EventHandler<OpenSpaConfigEventArgs> OpenSpaLoggingConfig;
        public event EventHandler<OpenAddTcpDeviceEventArgs> OpenAddTcpDevice;


        public string WorkingMessage
        {
            get { return _workingMessage; }
            set
            {
                _workingMessage = value;
                RaisePropertyChanged("WorkingMessage");
            }
        }
        
        public LanguageType Language
        {
            get { return _language; }
            set
            {
                if (_language == value)
                    return;

                _language = value;
                // Stores the enum member's name, e.g. English is stored as "English".
                ConfigVariables.Language = System.Enum.GetName(typeof(LanguageType), value);
                RaisePropertyChanged("Language");

                // Only English selects en-US; German and Japanese both select de-DE.
                if (_language == LanguageType.English)
                {
                    LanguageSupport.CurrentLanguage = "en-US";
                }
                else
                {
                    LanguageSupport.CurrentLanguage = "de-DE";
                }
                // Errors already listed are switched too, so their text follows the new language.
                // This loop runs on the caller's thread, while new errors are added on the
                // dispatcher.
                foreach (ErrorViewModel item in ErrorList)
                {
                    if (_language == LanguageType.English)
                    {
                        item.Language = "EN";
                    }
                    else
                    {
                        item.Language = "DE";
                    }

                }
            
            }
        }

        public IInterfaceCommunication InterfaceCommunication { get; protected set; }
       
        public IDirectoryAccessor DirectoryAccessor
        {
            // Exposes the same communication object under its directory access interface, so it
            // follows any replacement of InterfaceCommunication.
            get { return this.InterfaceCommunication; }
        }

        public IConfigImporter ConfigImporter { get; protected set; }
        
        private ICommand _openLoggingConfigCommand;
        public ICommand OpenLoggingConfigCommand 
        {
            get
            {
                // Each command is built on first read and cached; every later read returns the
                // same instance.
                if (_openLoggingConfigCommand == null)
                    _openLoggingConfigCommand = new RelayCommand(param =>
                    {

                        // A new dialog view model is made per execution, and its errors are routed
                        // into this error list before the view is told to open it.
                        LoggingConfigViewModel configViewModel = new LoggingConfigViewModel(ConfigImporter, UserFileSelection, ConfigVariables);
                        configViewModel.ErrorHappened += new EventHandler<ErrorViewModelEventArgs>(ErrorHappened);
                        OnOpenLoggingConfig(configViewModel);

                    }, param => true);
                
                return _openLoggingConfigCommand;
            }
        }
                    
        private ICommand _openSpaConfigCommand;
        public ICommand OpenSpaConfigCommand
        {
            get
            {
                if (_openSpaConfigCommand == null)
                    _openSpaConfigCommand = new RelayCommand(param =>
                    {

                        // Can only run with a current interface, because the dialog is built from
                        // that interface's device.
                        SpaConfigViewModel spaConfigViewModel = new SpaConfigViewModel(this.CurrentInterface.Device);
                        spaConfigViewModel.SpaConfigChanged += new EventHandler<EventArgs>(spaConfigViewModel_SpaConfigChanged);
                        OnOpenSpaConfig(spaConfigViewModel);

                    }, param => this.CurrentInterface != null);

                return _openSpaConfigCommand;
            }
        }

        void spaConfigViewModel_SpaConfigChanged(object sender, EventArgs e)
        {
            // Saves whichever interface is current when the dialog reports a change, which is not
            // necessarily the one it was opened for if the selection has moved meanwhile.
            this.CurrentInterface.SaveDevice();
        }

        public ICommand _openAddTcpDeviceCommand;
        public ICommand OpenAddTcpDeviceCommand
        {
            get
            {
                if (_openAddTcpDeviceCommand == null)
                    _openAddTcpDeviceCommand = new RelayCommand(param =>
                        {
                            // The dialog receives the scan result's own device and application
                            // collections rather than copies.
                            AddTcpDeviceViewModel addTcpDeviceViewModel = new AddTcpDeviceViewModel(Dispatcher, this.ConfigImporter, this.ConfigVariables, this.InterfaceCommunication, ScanResultViewModel.DeviceInfos,ScanResultViewModel.UsedApplications);
                            addTcpDeviceViewModel.StartManualIPScan += new EventHandler(addTcpDeviceViewModel_StartManualIPScan);
                            OnOpenAddTcpDevice(addTcpDeviceViewModel);
                        });

                return _openAddTcpDeviceCommand;
            }
        }

        void addTcpDeviceViewModel_StartManualIPScan(object sender, EventArgs e)
        {
            // The scan starts again, or for the first time where the addresses are entered by
            // hand, with manual-IP scanning on, so newly added addresses are picked up.
            ScanResultViewModel.StopScan();
            ScanResultViewModel.ScanManualIps = true;
            ScanResultViewModel.StartScan();
        }
       
        private ICommand _configInterfaceCommand;
        public ICommand ConfigInterfaceCommand
        {
            get
            {
                if (_configInterfaceCommand == null)
                {
                    // Enabled only for a current interface that is not HSL hardware, is available,
                    // has no virtual connection and is not in use.
                    _configInterfaceCommand = new RelayCommand(
                        param =>
                        {
                            Console.WriteLine("SelectConfigMode");
                            try
                            {
                                // The connection is opened before anything else. Only on success
                                // is the scan stopped, which also unhooks InterfacesFound, so a
                                // late scan result cannot switch the window back.
                                if (_scanResultViewModel.OpenConnection())
                                {
                                    StopScan();
                                    
                                    // Invoke blocks until the UI thread has rebuilt the parameter
                                    // list, because Parameters and the window state are bound to
                                    // the view.
                                    Dispatcher.Invoke(delegate
                                     {
                                         Console.Write("Config interface\n");
                                         // Cleared first so parameters from an earlier session are
                                         // not kept beside the newly read ones.
                                         CurrentInterface.Parameters.Clear();

                                         InterfaceParametersViewModel interfaceParametersViewModel = new InterfaceParametersViewModel(CurrentInterface.HardwareType,
                                                                                                                                      InterfaceCommunication,
                                                                                                                                      ConfigVariables,
                                                                                                                                      this);
                                        // Only the group named by the saved ParameterSelection,
                                        // translated, is allowed.
                                        interfaceParametersViewModel.AllowedGroupNames.Add(LanguageSupport.GetTranslation(ConfigVariables.ParameterSelection));
                                        interfaceParametersViewModel.ErrorHappened += new EventHandler<ErrorViewModelEventArgs>(ErrorHappened);

                                        // Reads the parameters from the connected interface; they
                                        // are then copied one by one into the bound collection.
                                        List<ParameterViewModel> parameterDTOList = interfaceParametersViewModel.ReadInterfaceParameters();

                                        parameterDTOList.ForEach(item =>
                                            {
                                                CurrentInterface.Parameters.Add(item);
                                            });

                                        //Configure res/bs button
                                        if (InterfaceCommunication == null)
                                        {
                                            // Without a communication object, the res/bs file
                                            // button stays disabled; otherwise it follows what the
                                            // interface reports as supported.
                                            this.InterfaceConfigurationViewModel.IsConfigResBSFileEnabled = false;
                                        }
                                        else
                                        {
                                            this.InterfaceConfigurationViewModel.IsConfigResBSFileEnabled = InterfaceCommunication.IsResBSSupported();
                                        }

                                        // Switching the window last means the configuration view
                                        // opens only after its parameters are in place.
                                        CurrentWindow = ConnectionAssistantWindows.InterfaceConfigurationWindow;
                                     });
                                    
                                }
                                else
                                {
                                    Console.WriteLine("ConnectionError");
                                    // A failed open and any exception both end in the same error:
                                    // code -1, with an empty long message that is not translated.
                                    AddError(-1, "Connecting", "ConnectionError", "",false);
                                }
                            }
                            catch (Exception)
                            {
                                Console.WriteLine("ConnectionError");
                                AddError(-1,"Connecting", "ConnectionError", "",false);
                            }
                        }, param => this.CurrentInterface != null && this.CurrentInterface.HardwareType != DeviceHardwareType.HSL && this.CurrentInterface.IsAvailable && !this.CurrentInterface.HasVirtualConnection && !this.CurrentInterface.IsInUse);
                }
                return _configInterfaceCommand;
            }
        }

        private ICommand _saveChangesCommand;
        public ICommand SaveChangesCommand
        {
            get
            {
                if (_saveChangesCommand == null)
                {
                    // Enabled while at least one device has unsaved changes.
                    _saveChangesCommand = new RelayCommand(
                        param =>
                        {
                            // A duplicate device name blocks the whole save, so nothing is
                            // written; this is the one error here whose long message is
                            // translated.
                            if (this.DeviceInfos.Where(device => device.DoubleNameExist).Any())
                            {
                                AddError(-1, "SaveChanges", "NameInUseShort", "NameInUseLong", true);

                                return;
                            }


                            TryToSaveChanges();
                        }, param => this.DeviceInfos.Where(device => device.DeviceChanged).Any());
                }

                return _saveChangesCommand;
            }
        }

        /// <summary>
        /// Runs on the dispatcher of the thread that creates it, in German, without file selection
        /// or message service.
        /// </summary>
        public MainViewModel()
            :this(LanguageType.German, Dispatcher.CurrentDispatcher, null, null)
        {
            
        }

        /// <summary>
        /// Lets a derived class decide whether init runs; no dispatcher, file selection or message
        /// service is assigned here.
        /// </summary>
        protected MainViewModel(bool initialize)
        {
            if (initialize)
                init();
        }

        /// <summary>
        /// Main ViewModel für den Zugriff auf die ViewModels der ganzen Anwendung
        /// </summary>
        public MainViewModel(LanguageType language,Dispatcher dispatcher, IUserFileSelection userFileSelection, IMessageService messageService)
        {
            // Dispatcher and the services are stored before init, because init passes them to the
            // child view models and posts work through the dispatcher.
            Dispatcher = dispatcher;
            _userFileSelection = userFileSelection;
            _messageService = messageService;
            init();
            // Set after init so ConfigVariables exists when the setter writes to it; for German,
            // the setter returns early because _language already holds German.
            Language = language;
        }

        public void OnOpenLoggingConfig(LoggingConfigViewModel loggingConfigViewModel)
        {
            // Copying the handler first means an unsubscribe on another thread between the check
            // and the call cannot lead to a null call.
            EventHandler<LoggingConfigVmEventArgs> handler = OpenLoggingConfig;
            if (handler != null)
            {
                handler(this, new LoggingConfigVmEventArgs(loggingConfigViewModel));
            }
        }

        public void OnOpenSpaConfig(SpaConfigViewModel viewModel)
        {
            // Raises OpenSpaLoggingConfig, the event that carries the SPA dialog.
            EventHandler<OpenSpaConfigEventArgs> handler = OpenSpaLoggingConfig;
            if (handler != null)
            {
                handler(this, new OpenSpaConfigEventArgs(viewModel));
            }
        }

        public void OnOpenAddTcpDevice(AddTcpDeviceViewModel viewModel)
        {
            EventHandler<OpenAddTcpDeviceEventArgs> handler = OpenAddTcpDevice;
            if (handler != null)
            {
                handler(this, new OpenAddTcpDeviceEventArgs(viewModel));
            }
        }

        public void ResetCommandList()
        {
            // Cleared first because this runs both from the ExpertMode setter and from init's
            // queued call; re-adding without clearing would duplicate the entries.
            if (this.CommandList.Count != 0)
            {
                this.CommandList.Clear();               
            }
           
            // Save and configure are always present; the SPA and TCP device commands are added
            // only in expert mode.
            this.CommandList.Add(new OtherCommandViewModel("/Icons/save.png", SaveChangesCommand, null, "SaveChanges", 200));
            this.CommandList.Add(new OtherCommandViewModel("/Icons/framework.gif", ConfigInterfaceCommand, null, "ConfigInterface", 200));

            if (this.ConfigVariables.ExpertMode)
            {
                this.CommandList.Add(new OtherCommandViewModel("/Icons/spaButton.png", OpenSpaConfigCommand, null, "OpenSpaConfig", 200));
                this.CommandList.Add(new OtherCommandViewModel("/Icons/add.gif", OpenAddTcpDeviceCommand, null, "AddTcpDevice", 200));
            }
        }
        
        public void LoadELDAVANConfig()
        {
            // Loading starts asynchronously and returns at once; failures come back through the
            // ConfigIOError event hooked in init.
            string configPath = ConfigImporter.GetConfigPath(ConfigLocation.Application);

            ConfigImporter.LoadConfigAsync(ConfigLocation.Application, configPath);
        }

        public void LoadLocalConfig()
        {
            string configPath = ConfigImporter.GetConfigPath(ConfigLocation.Local);

            ConfigImporter.LoadConfigAsync(ConfigLocation.Local, configPath);
        }

        public void SaveELDAVANConfig()
        {
            string configPath = ConfigImporter.GetConfigPath(ConfigLocation.Application);

            ConfigImporter.SaveConfigToAsync(ConfigLocation.Application, configPath);
        }

        /// <summary>
        /// This two-argument overload is the one handed to the communication layer as its error
        /// callback in init.
        /// </summary>
        public void AddError(int i, string str)
        {
            // The error is built and added on the dispatcher, because ErrorList is bound to the
            // view; the language is read when the queued work runs.
            Dispatcher.BeginInvoke((Action)delegate
                {
                    ErrorViewModel error = new ErrorViewModel(i, str);
                    if (Language == LanguageType.English)
                    {
                        error.Language = "EN";
                    }
                    else
                    {
                        error.Language = "DE";
                    }
                    ErrorList.Add(error);
                });

            // Set immediately on the calling thread, so the popup flag can be raised before the
            // queued error is in the list.
            ShowErrorList = true;

        }

        /// <summary>
        /// The long message is translated only when translateLongMessage is true; every call in
        /// this class except the duplicate-name error passes false.
        /// </summary>
        public void AddError(int i, string operation, string shortMessage, string longMessage, bool translateLongMessage = true)
        {
            Dispatcher.BeginInvoke((Action)delegate
            {
                ErrorViewModel error = new ErrorViewModel(i, operation, shortMessage, longMessage, translateLongMessage);
                if (Language == LanguageType.English)
                {
                    error.Language = "EN";
                }
                else
                {
                    error.Language = "DE";
                }
                ErrorList.Add(error);
            });

            ShowErrorList = true;

        }

        #region Events

        private void _scanResultViewModel_ShowErrors(object sender, EventArgs e)
        {
            // Only reopens the popup; the errors themselves arrive through ErrorHappened.
            ShowErrorList = true;
        }

        protected void ScanResult_InterfacesFound(object sender, EventArgs e)
        {
            // Hooked by StartScan and unhooked by StopScan, so it can switch to the scan result
            // window only while a scan started here is running.
            CurrentWindow = ConnectionAssistantWindows.ScanResultWindow;
            NoInterfacesFound = false;
        }

        protected void CurrentWindowChanged(object sender, EventArgs e)
        {
            // Mirrors a child's window. The sender must be a WindowViewModel; otherwise the cast
            // yields null and reading CurrentWindow throws.
            CurrentWindow = (sender as WindowViewModel).CurrentWindow;
        }

        protected void ErrorHappened(object sender, ErrorViewModelEventArgs e)
        {
            Dispatcher.BeginInvoke((Action)delegate
            {
                // The child's own ErrorViewModel instance is added after its language is set to
                // match this window.
                ErrorViewModel error = e.ErrorViewModel;

                if (Language == LanguageType.English)
                {
                    error.Language = "EN";
                }
                else
                {
                    error.Language = "DE";
                }
                ErrorList.Add(error);
            });

            ShowErrorList = true;
        }
        #endregion
        #region Methods

        private void init()
        {
            // The interface configuration view model is created first with the dispatcher, so
            // Dispatcher must already be set.
            _interfaceConfigurationViewModel = new InterfaceConfigurationViewModel(this,Dispatcher);

            InterfaceCommunication = new PriviNor2();

            // The license is set right after the communication object is created and before
            // anything else uses it.
            InterfaceCommunication.SetLicense();
 
            ConfigImporter = new ELDAVANConfigImporter();
            // Settings live in the local config directory and are loaded before any value is read
            // from them below.
            ConfigVariables = new ConfigVariables(ConfigImporter.GetConfigDirectoryPath(ConfigLocation.Local));
            ConfigVariables.Load();
            // The language in use (German, value 0, until the constructor sets another) is stored,
            // so that the saved one never differs from it.
            ConfigVariables.Language = System.Enum.GetName(typeof(LanguageType), this.Language);

            // The scan result view model receives the same importer, settings and communication
            // object; its errors, popup requests and window changes are routed back here.
            _scanResultViewModel = new ScanResultViewModel(ConfigImporter, Dispatcher, ConfigVariables, UserFileSelection, MessageService, InterfaceCommunication);
            _scanResultViewModel.ErrorHappened += new EventHandler<ErrorViewModelEventArgs>(ErrorHappened);
            _scanResultViewModel.ShowErrors += new EventHandler<EventArgs>(_scanResultViewModel_ShowErrors);
            _scanResultViewModel.CurrentWindowChanged += new EventHandler<EventArgs>(CurrentWindowChanged);
            // Copies the applications of the scan result's entries into a new collection; later
            // changes there are not mirrored here.
            UsedApplications = new ObservableCollection<UsedApplication>(_scanResultViewModel.UsedApplications.Select(application => application.Application));

            // HasErrors is computed, so its notification is raised on every change to the list,
            // queued on the dispatcher.
            ErrorList.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(delegate(object obj, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
                {
                    Dispatcher.BeginInvoke((Action)delegate
                        {
                            this.RaisePropertyChanged("HasErrors");
                        });
                });

            // Progress arrives from the communication layer; Invoke makes that caller wait until
            // the progress bar and message are updated on the UI thread.
            InterfaceCommunication.SetProgressDelegate(delegate(double d, string str)
            {
                Dispatcher.Invoke(delegate
                {
                    InterfaceConfigurationViewModel.Progress = d;
                    WorkingMessage = str;
                });
            });

            InterfaceCommunication.SetErrorDelegate(AddError);

            WorkingMessage = "";
           
            // Starts on the scan result window; this may be replaced below by the manual-entry
            // window.
            CurrentWindow = ConnectionAssistantWindows.ScanResultWindow;

            // The error popup gets two commands: one clears the list, the other only hides the
            // popup.
            _errorPopupCommandList.Add(new ConfigCommandViewModel(new RelayCommand(
                                         param =>
                                         {
                                             ErrorList.Clear();
                                         }), null, "ClearErrorList", 200));

            _errorPopupCommandList.Add(new OtherCommandViewModel("/Icons/Close.gif", new RelayCommand(param =>{ShowErrorList = false;}), null, "CloseErrorPopup", 200));

            ConfigImporter.ConfigIOError += new EventHandler<ConfigIOErrorEventArgs>(delegate(object sender, ConfigIOErrorEventArgs args)
                {
                    AddError(-1, args.Operation, args.ShortMessage, args.LongMessage,false);
                });

            // Scan options come from the saved settings before any scan starts.
            ScanResultViewModel.ScanTCP = ConfigVariables.ScanTCP;
            ScanResultViewModel.ScanUSB = ConfigVariables.ScanUSB;
            ScanResultViewModel.ScanManualIps = ConfigVariables.ScanManualIps;
            // The setter returns early when the saved value is false, so the command list is also
            // built below through the dispatcher in every case.
            ExpertMode = ConfigVariables.ExpertMode;

            // True only when TCP, USB and manual IP scanning are all on; e.g. TCP and USB on with
            // manual IPs off gives false.
            this.NoInterfacesFound = ScanResultViewModel.ScanTCP & ScanResultViewModel.ScanUSB & ScanResultViewModel.ScanManualIps;           

            // Queued rather than run now, so it executes on the dispatcher thread after the
            // current work, including this constructor, has finished.
            Dispatcher.BeginInvoke((Action)delegate
            {
                this.ResetCommandList();
            });


            // Local settings are requested before the application config; both loads are
            // asynchronous, so the order in which they complete is not fixed here.
            LoadLocalConfig();
            LoadELDAVANConfig();

            // Saved sizes are used only when both are non-zero, and each is capped at the screen
            // size minus 80; e.g. a saved width of 2000 on a 1920-pixel screen becomes 1840.
            if (ConfigVariables.WindowWidth != 0 && ConfigVariables.WindowHeight != 0)
            {
                if (ConfigVariables.WindowWidth >= SystemParameters.PrimaryScreenWidth)
                {
                    WindowWidth = SystemParameters.PrimaryScreenWidth - 80;
                }
                else
                {
                    WindowWidth = ConfigVariables.WindowWidth;
                }


                if (ConfigVariables.WindowHeight >= SystemParameters.PrimaryScreenHeight)
                {
                    WindowHeight = SystemParameters.PrimaryScreenHeight - 80;
                }
                else
                {
                    WindowHeight = ConfigVariables.WindowHeight;
                }
            }
            else
            {
                // Without saved sizes, the width grows with the number of used applications: 0 to
                // 4 give 560 plus 100 each (e.g. 3 give 860), and 5 or more give 1060.
                if (UsedApplications == null)
                {
                    WindowWidth = 560; //Min WindowWidth
                }
                if(UsedApplications.Count == 1)
                {
                    WindowWidth = 560 + (UsedApplications.Count * 100);
                }
                else if (UsedApplications.Count < 5)
                {
                    WindowWidth = 560 + (UsedApplications.Count * 100);
                }
                else
                {
                    WindowWidth = 1060;
                }
                
                // The derived width is capped the same way, and the height is half the screen.
                if (WindowWidth >= SystemParameters.PrimaryScreenWidth)
                {
                    WindowWidth = SystemParameters.PrimaryScreenWidth - 80;
                }
               
                WindowHeight = SystemParameters.PrimaryScreenHeight / 2;
                
            }


            // With manual IP entry on, the add-device window is shown instead of starting a scan.
            if (ConfigVariables.ManualIPEntering)
            {
                CurrentWindow = ConnectionAssistantWindows.AddDeviceWindow;
            }
            else
            {
                StartScan();
            }

            
        }

        public void StartScan()
        {
            if (_scanResultViewModel != null)
            {
                // Removing before adding keeps exactly one subscription even when StartScan is
                // called repeatedly, because delegates for the same method and target compare
                // equal.
                _scanResultViewModel.InterfacesFound -= new EventHandler<System.EventArgs>(ScanResult_InterfacesFound);
                _scanResultViewModel.InterfacesFound += new EventHandler<System.EventArgs>(ScanResult_InterfacesFound);

                _scanResultViewModel.StartScan();
            }
        }

        public void StopScan()
        {
            if (_scanResultViewModel != null)
            {
                // Unhooked before stopping, so results that arrive while the scan winds down no
                // longer change the window.
                _scanResultViewModel.InterfacesFound -= new EventHandler<System.EventArgs>(ScanResult_InterfacesFound);
                _scanResultViewModel.StopScan();
            }
        }

        public void CloseInterface()
        {
            if (InterfaceConfigurationViewModel != null)
            {              
                InterfaceConfigurationViewModel.CloseInterface();
            }
        }

        private void sortDevices()
        {
            // Both lists are taken on the calling thread before the collection is rebuilt on the
            // UI thread.
            List<DeviceViewModel> availableDevices = DeviceInfos.Where(item => item.IsAvailable).ToList();
            List<DeviceViewModel> unavailableDevices = DeviceInfos.Where(item => item.IsAvailable == false).ToList();

            Dispatcher.Invoke(delegate
            {

                // Available devices are inserted in sorted order first.
                DeviceInfos.Clear();
                availableDevices.ForEach(item =>
                    {
                        DeviceInfos.InsertSorted(item);
                    });

                // Unavailable devices are sorted in a separate list and then appended, so they
                // always follow all available ones instead of being sorted in among them.
                ObservableCollection<DeviceViewModel> tempList= new ObservableCollection<DeviceViewModel>();

                unavailableDevices.ForEach(item =>
                    {
                        tempList.InsertSorted(item);
                    });

               
                foreach (DeviceViewModel device in tempList)
                {
                    DeviceInfos.Add(device);
                }
            });
        }

        /// <summary>
        /// Try to save all devices changes
        /// </summary>
        public void TryToSaveChanges()
        {
            // Works on a copy so sortDevices can rebuild DeviceInfos afterwards. Each changed
            // device is saved and its flag cleared, which disables the save command once no
            // changes remain.
            List<DeviceViewModel> devices = DeviceInfos.ToList();
            foreach (DeviceViewModel device in devices)
            {
                if(device.DeviceChanged)
                {
                    device.SaveDevice();
                    device.DeviceChanged = false;
                }
            }

            // Re-sorted after saving, with available devices ahead of unavailable ones.
            sortDevices();
        }

        #endregion Methods
    }
}
