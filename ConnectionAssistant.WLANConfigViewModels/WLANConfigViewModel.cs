/*
 * Backs the WLAN configuration window: the constructor picks a fixed set of parameter ids out of
 * the full parameter list it is given and places the matches in two lists. MoreParameters drives a
 * grouped collection view for display and editing, and _parametersToWrite holds the same objects
 * for saving. Because both lists share instances, edits made through the view are what the save
 * command writes. The abort command only raises CloseWLANConfig. The save command writes each
 * selected parameter through InterfaceCommunication and then calls OnResetAndReconnect.
 */
using ConnectionAssistant.CommonViewModels;
using InterfaceCommunications;
using brareZa.ViewModels.MVVMBasics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;


namespace ConnectionAssistant.WLANConfigViewModels
{
    public class WLANConfigViewModel : WindowViewModel
    {
        /// <summary>
        /// Does nothing itself; the public constructor chains to it before doing all of the setup.
        /// </summary>
        protected WLANConfigViewModel()
        {
        }


        // Customized constructor to transfer the current available wlan parameters list
        public WLANConfigViewModel(IInterfaceCommunication interfaceCommunication,
                                  ObservableCollection<ParameterViewModel> parameters)
            : this()
        {
            // Take over the transfered parameter list to a protected member var
            this.InterfaceCommunication = interfaceCommunication;
            // Must be assigned before the query below, because that query reads this.Parameters.
            this.Parameters = parameters;

            // At first populate the CommandList and so allow access directly after startup
            this.CommandList.Add(new GoOnCommandViewModel(
                              this.AbortWLANConfigCommand
                              , null
                              , "FinishConfig"
                              , 250
                              )
                              );

            // The command properties build a new RelayCommand on every get, so each command view
            // model keeps the one instance it received here.
            this.CommandList.Add(new OtherCommandViewModel(
                              "/Icons/browserShow.gif"
                              , this.SaveAndCloseWLANConfigCommand
                              , null
                              , "SaveConfig"
                              , 250
                              )
                         );

            // Get all parameters that should be viewed and edited in the 2nd tab (configuration tab)
            this.MoreParameters = new ObservableCollection<ParameterViewModel>();

            // This query is deferred and runs once, when the foreach below enumerates it; matches
            // keep their order from Parameters. An item is selected once even if its id satisfies
            // more than one clause, since the clauses are joined with OR.
            var filteredParameters = (from p in this.Parameters
                                      where ((p.MitarixPara_Id == 1300020) ||
                                           (p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_ACCESSPOINT_SSID) ||
                                           (p.MitarixPara_Id == 1300390) ||
                                           (p.MitarixPara_Id == 1300090) ||
                                           (p.MitarixPara_Id == 1300040) ||
                                           (p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_CLIENT_SSID) ||
                                           (p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.RF_WLAN_INTENNA_AUTO) ||
                                           (p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_MODULE_IP_SUBNET_MASK) ||
                                           (p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_MODULE_IP_ADDRESS) ||
                                           (p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_ADDRESSING_AUTO) ||
                                           (p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_ADDRESSING_AUTO) ||
                                           (p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_ACCESSPOINT_CHANNEL) ||
                                           (p.MitarixPara_Id == (uint)TmcGeoCom.RpcPar.DEV_RF_WLAN_ACCESSPOINT_WSEC_AUTH_OPEN) ||
                                           (p.MitarixPara_Id == 1300330) ||
                                           (p.MitarixPara_Id == 1300331) ||
                                           (p.MitarixPara_Id == 1300332) ||
                                           (p.MitarixPara_Id == 1300333) ||
                                           (p.MitarixPara_Id == 1300340) ||
                                           (p.MitarixPara_Id == 1300500) ||
                                           (p.MitarixPara_Id == 1300501) ||
                                           (p.MitarixPara_Id == 1300502) ||
                                           (p.MitarixPara_Id == 1300503) ||
                                           (p.MitarixPara_Id == 1300504))
                                      select p);

            // Save the filtered parameters in a seperate list
            this._parametersToWrite = new List<ParameterViewModel>();

            // Store all filtered parameters to Moreparameters list
            foreach (ParameterViewModel p in filteredParameters)
            {
                // MoreParameters has already been assigned, so its default view is bound to this
                // collection and picks up each Add without being rebuilt.
                this.MoreParameters.Add(p);
                // The same instance goes into both lists, so a value edited in the view is the
                // value written on save.
                this._parametersToWrite.Add(p);
            }

            // Initial call of the set method for the visibility variables
            foreach (ParameterViewModel pVM in this._moreParameters)
            {
                    // This runs only after every selected parameter is in the list, once per
                    // parameter.
                    pVM.SetupVisibilities();
            }
        }

        #region Prop 

        public Application Application
        {
            get
            {
                // Gives bindings access to the running WPF application object.
                return Application.Current;
            }
        }

        public ICollectionView ParameterView
        {
            get
            {
                return this._parameterView;
            }
            set
            {
                this._parameterView = value;

                // Notifies bindings so that they switch to the newly assigned view.
                this.RaisePropertyChanged("ParameterView");
            }
        }

        public IInterfaceCommunication InterfaceCommunication { get; protected set; }

        public ObservableCollection<ParameterViewModel> Parameters { get; protected set; }

        public ObservableCollection<ParameterViewModel> MoreParameters
        {
            get
            {
                return this._moreParameters;
            }
            set
            {
                this._moreParameters = value;

                // GetDefaultView returns the one shared view for a given collection. Assigning the
                // same collection again therefore reuses the existing view instead of creating a
                // new one.
                this.ParameterView = CollectionViewSource.GetDefaultView(this.MoreParameters);

                // Without this Clear, reassigning the same collection would stack a second set of
                // the four group levels on the shared view.
                this.ParameterView.GroupDescriptions.Clear();

                // Grouping parameters by group level
                this.ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel2"));
                // The levels nest in the order they are added. For example, a parameter with
                // GroupLevel2 "A" and GroupLevel3 "B" is shown under group A, inside its subgroup
                // B.
                this.ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel3"));
                this.ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel4"));
                this.ParameterView.GroupDescriptions.Add(new PropertyGroupDescription("GroupLevel5"));

                this.RaisePropertyChanged("MoreParameters");
            }
        }

        #endregion Prop 

        #region Events
        public event EventHandler CloseWLANConfig;

        public void OnCloseWLANConfig()
        {
            if (this.CloseWLANConfig != null)
            {
                // Passes a plain EventArgs; handlers get the sender and no other data.
                this.CloseWLANConfig(this, new EventArgs());
            }
        }
        #endregion Events

        #region Commands
        public ICommand AbortWLANConfigCommand
        {
            get
            {
                // Closes without writing anything to the device.
                return new RelayCommand(delegate(object param)
                {
                    OnCloseWLANConfig();
                });
            }
        }

        public ICommand SaveAndCloseWLANConfigCommand
        {
            get
            {
                return new RelayCommand(delegate(object param)
                {
                    // Writes run one after another in the filtered order. If one WriteParameter
                    // call throws, the parameters after it are not written and OnResetAndReconnect
                    // is not reached.
                    foreach (ParameterViewModel p in this._parametersToWrite)
                    {
                        InterfaceCommunication.WriteParameter(p.MitarixPara_Id,
                                                              p.toDeviceParameter());
                    }

                    // Runs only after every write has returned; this command does not raise
                    // CloseWLANConfig itself.
                    OnResetAndReconnect(new EventArgs());
                });
            }
        }

        #endregion Commands

        #region Vars

        /// <summary>
        /// Filled once in the constructor; it is not updated if MoreParameters is later replaced.
        /// </summary>
        private List<ParameterViewModel> _parametersToWrite;

        private ICollectionView _parameterView;
        private ObservableCollection<ParameterViewModel> _moreParameters;

        #endregion Vars
    }
}
