/*
 * Edits a device's Wi-Fi access point settings and saves them back to the device. The constructor
 * reads hostapd.conf from the device's root directory through IInterfaceCommunication and takes
 * the SSID, channel and passphrase from it. It shows those three values, plus some interface
 * parameters, in MoreParameters. The save command checks the password length and rebuilds the
 * whole file from a fixed template. It then writes the file, writes a list of device parameters
 * and calls OnResetAndReconnect. The abort command only raises CloseAccessPointConfig.
 * AccessPointConfigVmEventArgs carries a view model instance in an event argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using InterfaceCommunications;
using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;
using ConnectionAssistant.CommonViewModels;
using InterfaceCommunications.ELDAVAN;
using System.IO;
using System.Windows.Input;
using brareZa.ViewModels.MVVMBasics;
using System.Windows;
using System.Windows.Threading;
using System.Timers;
using ConnectionAssistant.LanguageSupports;

namespace ConnectionAssistant.ViewModels
{
    public class AccessPointConfigViewModel : WindowViewModel
    {
        #region Members
        /// <summary>
        /// Both limits are passed to the password's StringValueViewModel. PASSWORD_MIN_LENGTH is
        /// also checked again on save, so a password of 7 characters is refused with a warning.
        /// </summary>
        public const int PASSWORD_MIN_LENGTH = 8;
        public const int PASSWORD_MAX_LENGTH = 32;

        /// <summary>
        /// Complete hostapd.conf template filled by string.Format on save: {0} is the SSID, {1} the
        /// passphrase and {2} the channel. Every other setting is fixed text, so saving replaces
        /// any other edits in the device file. The template uses only "\n" line endings. Because
        /// string.Format is used, any literal brace added here would have to be doubled.
        /// </summary>
        private string _hostapdCfgFormat =
            "\n" +
            "#\n" +
            "# FILE MAY NOT CONTAIN ANY \r !!!\n" +
            "#\n" +
            "\n" +
            "interface=ath0\n" +
            "\n" +
            "logger_syslog=-1\n" +
            "logger_syslog_level=1\n" +
            "logger_stdout=-1\n" +
            "logger_stdout_level=1\n" +
            "\n" +
            "dump_file=/tmp/hostapd.dump\n" +
            "\n" +
            "ctrl_interface=/var/run/hostapd\n" +
            "\n" +
            "ctrl_interface_group=0\n" +
            "\n" +
            "beacon_int=100\n" +
            "\n" +
            "dtim_period=2\n" +
            "\n" +
            "max_num_sta=255\n" +
            "\n" +
            "rts_threshold=2347\n" +
            "\n" +
            "fragm_threshold=2346\n" +
            "\n" +
            "macaddr_acl=0\n" +
            "\n" +
            "auth_algs=1\n" +
            "\n" +
            "ignore_broadcast_ssid=0\n" +
            "\n" +
            "wmm_enabled=1\n" +
            "\n" +
            "wmm_ac_bk_cwmin=4\n" +
            "wmm_ac_bk_cwmax=10\n" +
            "wmm_ac_bk_aifs=7\n" +
            "wmm_ac_bk_txop_limit=0\n" +
            "wmm_ac_bk_acm=0\n" +
            "\n" +
            "wmm_ac_be_aifs=3\n" +
            "wmm_ac_be_cwmin=4\n" +
            "wmm_ac_be_cwmax=10\n" +
            "wmm_ac_be_txop_limit=0\n" +
            "wmm_ac_be_acm=0\n" +
            "\n" +
            "wmm_ac_vi_aifs=2\n" +
            "wmm_ac_vi_cwmin=3\n" +
            "wmm_ac_vi_cwmax=4\n" +
            "wmm_ac_vi_txop_limit=94\n" +
            "wmm_ac_vi_acm=0\n" +
            "\n" +
            "wmm_ac_vo_aifs=2\n" +
            "wmm_ac_vo_cwmin=2\n" +
            "wmm_ac_vo_cwmax=3\n" +
            "wmm_ac_vo_txop_limit=47\n" +
            "wmm_ac_vo_acm=0\n" +
            "\n" +
            "eapol_key_index_workaround=0\n" +
            "\n" +
            "eap_server=0\n" +
            "\n" +
            "own_ip_addr=127.0.0.1\n" +
            "\n" +
            "#######################\n" +
            "\n" +
            "ssid={0}\n" +
            "# 1 - Hide SSID\n" +
            "ignore_broadcast_ssid=0\n" +
            "\n" +
            "country_code=DE\n" +
            "\n" +
            "# a - IEEE 802.11a, b - IEEE 802.11b, g - IEEE 802.11g\n" +
            "hw_mode=g\n" +
            "\n" +
            "# 802.11n\n" +
            "\n" +
            "ieee80211n=0\n" +
            "#\tfreq\t\tHT40-\t\t  HT40+\n" +
            "# -------------------------------------------------------\n" +
            "#\t2.4 GHz\t\t5-13\t\t  1-7 (1-9 in Europe/Japan)\n" +
            "#\t5 GHz\t\t40,48,56,64\t  36,44,52,60\n" +
            "# -------------------------------------------------------\n" +
            "ht_capab=[HT40-][SHORT-GI-20][SHORT-GI-40]\n" +
            "\n" +
            "channel={2}\n" +
            "\n" +
            "ieee8021x=0\n" +
            "\n" +
            "# WPA\n" +
            "\n" +
            "# 0 - disable WPA\n" +
            "# bit0 = WPA\n" +
            "# bit1 = WPA2\n" +
            "wpa=2\n" +
            "\n" +
            "wpa_key_mgmt=WPA-PSK\n" +
            "wpa_pairwise=TKIP CCMP\n" +
            "rsn_pairwise=CCMP\n" +
            "wpa_group_rekey=3600\n" +
            "\n" +
            "# Passphrase length 8..63\n" +
            "wpa_passphrase={1}\n" +
            "\n" +
            "# WEP\n" +
            "\n" +
            "wep_default_key=0\n" +
            "\n" +
            "# A key may be a quoted string or unquoted hexadecimal digits.\n" +
            "# The key length should be 5, or 13 characters, or 10, or 26\n" +
            "# digits, depending on whether 40-bit (64-bit), or 104-bit (128-bit)\n" +
            "# WEP is used.\n" +
            "wep_key0=\"WEP_KEY_13CHR\"\n" +
            "wep_key1=\"WEP_KEY_13CHR\"\n" +
            "wep_key2=\"WEP_KEY_13CHR\"\n" +
            "wep_key3=\"WEP_KEY_13CHR\"\n";

        /// <summary>
        /// Names hostapd.conf in "/". It is used both for reading in Init and for writing on save.
        /// </summary>
        private DeviceDirectoryEntry _entry;
        /// <summary>
        /// Parameters sent with WriteParameter on save. These are the four parameters selected from
        /// InterfaceParameters and two adjusted parameters that are not shown in MoreParameters.
        /// </summary>
        private List<ParameterViewModel> _parametersToWrite;

        /// <summary>
        /// Values parsed from the device file by Init. They are read only while the constructor
        /// builds the displayed parameters. After that, the displayed parameter values are used
        /// instead.
        /// </summary>
        private string _ssid;
        private string _channel;
        private string _passphrase;
        private PasswordStringValueViewModel _passwordValueViewModel;

        /// <summary>
        /// The three entries shown first in MoreParameters. Saving reads their Values[0].Value to
        /// fill the template, so the values come from these same displayed objects.
        /// </summary>
        private ParameterViewModel _ssidParam;
        private ParameterViewModel _channelParam;
        private ParameterViewModel _passphraseParam;

        public event EventHandler CloseAccessPointConfig;

        private ObservableCollection<ParameterViewModel> _moreParameters;

        private bool _showPasswordWarning;

        #endregion

        /// <summary>
        /// Parameterless constructor that the public constructor chains to. It sets none of the
        /// members.
        /// </summary>
        protected AccessPointConfigViewModel()
        {
        }

        #region Constructors
        public AccessPointConfigViewModel(IInterfaceCommunication interfaceCommunication,
            ObservableCollection<ParameterViewModel> interfaceParameters)
            : this()
        {
            // InterfaceCommunication must be set before Init, and Init must run before the
            // parameter views are built below. The views read _ssid, _channel and _passphrase,
            // which Init fills.
            InterfaceCommunication = interfaceCommunication;
            InterfaceParameters = interfaceParameters;
            _entry = DeviceDirectoryEntry.CreateDeviceDirectoryEntry("hostapd.conf", "/", DirectoryEntryType.File);

            Init();
            
            // CommandList keeps the command instances created here. Each get of the command
            // properties builds a new RelayCommand.
            CommandList.Add(new GoOnCommandViewModel(AbortAccessPointConfigCommand, null, "FinishConfig", 250));
            CommandList.Add(new OtherCommandViewModel("/Icons/browserShow.gif", SaveAndCloseAccessPointConfigCommand, null, "SaveConfig", 250));
            
            _moreParameters = new ObservableCollection<ParameterViewModel>();

            // First throws InvalidOperationException if InterfaceParameters has no entry with this
            // id. The same applies to the channel, antenna and authentication lookups below.
            ParameterViewModel ssidParamView = new ParameterViewModel(
                InterfaceParameters.First(
                p => p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_ACCESSPOINT_SSID));
            ssidParamView.Values[0].Value = _ssid;
            ssidParamView.Comment = LanguageSupport.GetTranslation("APSSID_Comment");
            ssidParamView.Name = LanguageSupport.GetTranslation("APSSID");

            // The password entry is built from the SSID view, and then its first value is replaced
            // by a masked string value. That value starts with the parsed passphrase and uses the
            // 8 and 32 length limits.
            ParameterViewModel passwordParamView = new ParameterViewModel(ssidParamView);
            _passwordValueViewModel = new PasswordStringValueViewModel(
                new StringValueViewModel("", _passphrase, PASSWORD_MIN_LENGTH, PASSWORD_MAX_LENGTH, new object[0]));
            passwordParamView.Values[0] = _passwordValueViewModel;
            passwordParamView.Comment = LanguageSupport.GetTranslation("APPassword_Comment");
            passwordParamView.Name = LanguageSupport.GetTranslation("APPassword"); 

            ParameterViewModel channelParamView = new ParameterViewModel(
                InterfaceParameters.First(
                p => p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_ACCESSPOINT_CHANNEL));
            channelParamView.Values[0].Value = _channel;
            channelParamView.Comment = LanguageSupport.GetTranslation("APChannel_Comment");
            channelParamView.Name = LanguageSupport.GetTranslation("APChannel"); 

            _ssidParam = new ParameterViewModel(ssidParamView);
            _passphraseParam = new ParameterViewModel(passwordParamView);
            _channelParam = new ParameterViewModel(channelParamView);


            // The order matters: the save command reads the password as _moreParameters[1], so the
            // passphrase entry must stay second.
            _moreParameters.Add(_ssidParam);
            _moreParameters.Add(_passphraseParam);
            _moreParameters.Add(_channelParam);


            // Selects the module IP address, subnet mask, client SSID and automatic addressing
            // parameters. The query runs during the foreach below, in the order of
            // InterfaceParameters. These objects are added directly, not rebuilt, so edits made in
            // this dialog act on the entries in InterfaceParameters.
            var credParams = from p in InterfaceParameters
                             where p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_MODULE_IP_ADDRESS
                                || p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_MODULE_IP_SUBNET_MASK
                                || p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_CLIENT_SSID
                                || p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_ADDRESSING_AUTO
                             select p;

            _parametersToWrite = new List<ParameterViewModel>();

            foreach (ParameterViewModel param in credParams)
            {
                _moreParameters.Add(param);
                _parametersToWrite.Add(param);
            }

            ParameterViewModel antennaAutoParam = new ParameterViewModel(
                InterfaceParameters.First(
                p => p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.RF_WLAN_INTENNA_AUTO));
            // Sets the value to the last entry of PossibleDisplayValues. For example, with three
            // possible values it picks index 2. This parameter is only written on save and is
            // never displayed.
            antennaAutoParam.Values[0].Value = antennaAutoParam.Values[0].PossibleDisplayValues[antennaAutoParam.Values[0].PossibleDisplayValues.Count - 1];
            _parametersToWrite.Add(antennaAutoParam);

            ParameterViewModel authenticationOpenParam = new ParameterViewModel(
                InterfaceParameters.First(
                p => p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_ACCESSPOINT_WSEC_AUTH_OPEN));
            // Uses the same last-possible-value choice as the antenna parameter. It is also only
            // written on save.
            authenticationOpenParam.Values[0].Value = authenticationOpenParam.Values[0].PossibleDisplayValues[authenticationOpenParam.Values[0].PossibleDisplayValues.Count - 1];
            _parametersToWrite.Add(authenticationOpenParam);
        }

        /// <summary>
        /// Fills the three fields with defaults first: empty SSID, channel "1" and empty
        /// passphrase. These defaults stay in place if the file is empty or if any step throws,
        /// because the catch ignores every exception. Reading requires ChangeDir("/") before
        /// OpenFile. CloseFile is called only when no exception happened earlier.
        /// </summary>
        private void Init()
        {
            _ssid = "";
            _channel = "1";
            _passphrase = "";
            try
            {
                InterfaceCommunication.ChangeDir("/");

                Stream readStream = InterfaceCommunication.OpenFile(_entry);
                // A zero-length stream skips parsing, so an empty file keeps the defaults.
                if (readStream.Length > 0)
                {
                    using (StreamReader reader = new StreamReader(readStream))
                    {
                        string line = null;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Only lines that start with the key match, so commented lines such as
                            // "# ssid=" are ignored. If a key appears more than once, the last
                            // occurrence wins. The value is all after the first '=', equals signs
                            // included.
                            if (line.StartsWith("ssid="))
                                _ssid = line.Split(new[] { '=' }, 2).ElementAt(1);
                            else if (line.StartsWith("channel="))
                                _channel = line.Split(new[] { '=' }, 2).ElementAt(1);
                            else if (line.StartsWith("wpa_passphrase="))
                                _passphrase = line.Split(new[] { '=' }, 2).ElementAt(1);
                        }
                    }
                }
                readStream.Close();

                InterfaceCommunication.CloseFile(_entry);
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region Properties
        public IInterfaceCommunication InterfaceCommunication { get; protected set; }
        public ObservableCollection<ParameterViewModel> InterfaceParameters { get; protected set; }

        public ObservableCollection<ParameterViewModel> MoreParameters
        {
            get { return _moreParameters; }
        }

        /// <summary>
        /// Bound to the password warning display. The save command sets it, and so does the timer
        /// that hides the warning after 10 seconds.
        /// </summary>
        public bool ShowPasswordWarning
        {
            get { return _showPasswordWarning; }
            set
            {
                _showPasswordWarning = value;
                RaisePropertyChanged("ShowPasswordWarning");
            }
        }

        #endregion

        /// <summary>
        /// Exposes the running WPF Application object through the view model.
        /// </summary>
        public Application Application
        {
            get { return Application.Current; }
        }

        /// <summary>
        /// Raises CloseAccessPointConfig only if a handler is attached. With no handlers, nothing
        /// happens.
        /// </summary>
        public void OnCloseAccessPointConfig()
        {
            if (CloseAccessPointConfig != null)
            {
                CloseAccessPointConfig(this, new EventArgs());
            }
        }

        #region Commands
        /// <summary>
        /// Closes without writing to the device, so the unsaved edits are dropped.
        /// </summary>
        public ICommand AbortAccessPointConfigCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    OnCloseAccessPointConfig();
                });
            }
        }

        public ICommand SaveAndCloseAccessPointConfigCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    // Checks the password entry at index 1 of MoreParameters against the minimum
                    // length. For example, "abc123" has 6 characters, which is less than 8. In
                    // that case the warning is shown, a one-shot timer is started and nothing is
                    // written.
                    if (_moreParameters[1].Values[0].Value.Length < PASSWORD_MIN_LENGTH)
                    {
                        ShowPasswordWarning = true;
                        // System.Timers.Timer with AutoReset false fires once after 10000 ms. Its
                        // handler hides the warning and disposes the timer. A new timer is created
                        // on every failed save attempt.
                        Timer closeWarningTimer = new Timer();
                        closeWarningTimer.Interval = 10000;
                        closeWarningTimer.AutoReset = false;
                        closeWarningTimer.Elapsed += delegate(object tsender, ElapsedEventArgs te)
                        {
                            ShowPasswordWarning = false;
                            closeWarningTimer.Dispose();
                        };
                        closeWarningTimer.Start();
                        return;
                    }
                    // Clears any warning still shown from an earlier failed attempt.
                    ShowPasswordWarning = false;

                    Stream stream = new MemoryStream();
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        // The SSID, passphrase and channel are inserted into the template exactly
                        // as entered. No escaping is done, so a value with a newline would add
                        // extra lines to the file.
                        string toLoad = string.Format(_hostapdCfgFormat, _ssidParam.Values[0].Value, _passphraseParam.Values[0].Value, _channelParam.Values[0].Value);
                        // Keeps the file free of "\r": WriteLine would otherwise append the
                        // platform newline after the formatted text.
                        writer.NewLine = "\n";
                        writer.WriteLine(toLoad);
                        // Flush pushes the buffered text into the MemoryStream before WriteFile
                        // receives it. Without it, the stream could still be empty or incomplete.
                        writer.Flush();

                        InterfaceCommunication.ChangeDir("/");
                        InterfaceCommunication.WriteFile(_entry, stream);
                    }
                    
                    // Parameters are written one by one after the file. If any write throws, the
                    // later writes, CloseFile and the reset do not happen.
                    foreach (ParameterViewModel parameter in _parametersToWrite)
                    {
                        InterfaceCommunication.WriteParameter(parameter.MitarixPara_Id, parameter.toDeviceParameter());
                    }
                    
                    stream.Close();
                    
                    InterfaceCommunication.CloseFile(_entry);
                    
                    // Called only after the file write, all parameter writes and CloseFile have
                    // completed.
                    OnResetAndReconnect(new EventArgs());
                });
            }

        }

        #endregion
    }

    /// <summary>
    /// Event argument that carries the AccessPointConfigViewModel instance passed to its
    /// constructor. The property is read-only from outside the class.
    /// </summary>
    public class AccessPointConfigVmEventArgs : EventArgs
    {
        public AccessPointConfigVmEventArgs(AccessPointConfigViewModel APConfigViewModel)
        {
            AccessPointConfigViewModel = APConfigViewModel;
        }

        public AccessPointConfigViewModel AccessPointConfigViewModel { get; private set; }
    }

}
