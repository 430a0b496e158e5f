/*
 * Reads the device's available parameters through the interface communication object, wraps each
 * one in a ParameterViewModel, and returns a filtered, ordered list. ReadInterfaceParameters does
 * all the work: it sets the shared language, skips blacklisted PIDs, numbers each wrapper in
 * arrival order, sorts by group name, filters by allowed groups and the read-only setting, then
 * sets up visibilities. The same _parameters list is cleared and refilled on each read, and
 * SearchParameterViewModel searches that list. Failures to build a single wrapper are raised
 * through ErrorHappened and do not stop the read.
 */
using ConnectionAssistant.CommonViewModels;
using ConnectionAssistant.CommonViewModels.Helpers;
using InterfaceCommunications;
using brareZa.ViewModels.MVVMBasics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConnectionAssistant.InterfaceParametersViewModels
{
    public class InterfaceParametersViewModel : ViewModelBase
    {
        private DeviceHardwareType _hardwareType;
        private List<ParameterViewModel> _parameters;
        private ViewModelBase _baseViewModel;

        public event EventHandler<ErrorViewModelEventArgs> ErrorHappened;

        /// <summary>
        /// Parameters whose PID is in this array are skipped during a read and never get a wrapper.
        /// </summary>
        private uint[] _PIDBlackList = new uint[] { 1300382, 1300383 };
        private List<string> _allowedGroupNames = new List<string>();

        /// <summary>
        /// Sets up the empty parameter list; the public constructor chains to this one before
        /// storing its arguments.
        /// </summary>
        protected InterfaceParametersViewModel()
        {
            _parameters = new List<ParameterViewModel>();
            if (this.AllowedGroupNames != null)
                if (this.AllowedGroupNames.Count > 0)
                    this.AllowedGroupNames.Clear();
        }

        public InterfaceParametersViewModel(DeviceHardwareType hardwareType, IInterfaceCommunication interfaceCommunication, ConfigVariables configVariables, ViewModelBase baseViewModel)
            : this()
        {
            this._hardwareType = hardwareType;
            this._baseViewModel = baseViewModel;
            this.InterfaceCommunication = interfaceCommunication;
            this.ConfigVariables = configVariables;
        }

        public IInterfaceCommunication InterfaceCommunication { get; protected set; }

        public ConfigVariables ConfigVariables { get; protected set; }

        /// <summary>
        /// Callers fill this list in place; while it is empty, no group filtering is applied.
        /// </summary>
        public List<string> AllowedGroupNames
        {
            get
            {
                return _allowedGroupNames;
            }
        }

        /// <summary>
        /// Linear search of the currently kept parameters by MitarixPara_Id, returning null when
        /// none match; each new ParameterViewModel receives it as its lookup.
        /// </summary>
        private ParameterViewModel SearchParameterViewModel(uint i)
        {
            foreach (ParameterViewModel item in _parameters)
            {
                if (item.MitarixPara_Id == i)
                {
                    return item;
                }
            }
            return null;
        }

        public List<ParameterViewModel> ReadInterfaceParameters()
        {
            // Set on the static first, so every wrapper built below sees the configured language.
            ParameterViewModel.LanguageString = ConfigVariables.Language;
            // When this is null, nothing is cleared and the list from the previous read is
            // returned unchanged.
            List<DeviceParameter> deviceParameters = InterfaceCommunication.ReadAvailableParameters();
            if (deviceParameters != null)
            {
                List<ParameterViewModel> unsortedList = new List<ParameterViewModel>();
                if (_parameters != null)
                    if (_parameters.Count > 0)
                        _parameters.Clear();
                int i = 0;
                foreach (DeviceParameter item in deviceParameters)
                {
                    if (!_PIDBlackList.Contains(item.PID))
                    {
                        try
                        {
                            ParameterViewModel toAdd = new ParameterViewModel(SearchParameterViewModel, item, _hardwareType, _baseViewModel, ConfigVariables.ExpertMode);
                            // The counter only advances after a successful construction, so
                            // positions start at 1 with no gaps: with three items where the second
                            // throws, the others get 1 and 2.
                            i++;
                            toAdd.ReceivedPosition = i;
                            unsortedList.Add(toAdd);
                        }
                        catch (Exception)
                        {
                            //Fehler in Reading loggen
                            ErrorViewModel errModel = new ErrorViewModel(-1, "Reading", "ReadInterfaceParameterError", "", false);
                            EventHandler<ErrorViewModelEventArgs> handler = ErrorHappened;
                            if (handler != null)
                            {
                                handler(this, new ErrorViewModelEventArgs(errModel));
                            }
                        }
                    }
                }

                // Ties on group name fall back to arrival order, so groups A(pos 3), B(pos 2),
                // A(pos 1) end up as A/1, A/3, B/2.
                unsortedList.Sort((x, y) => { int result = string.Compare(x.GroupName, y.GroupName); if (result == 0) { return x.ReceivedPosition - y.ReceivedPosition; } else return result; });

                foreach (ParameterViewModel item in unsortedList)
                {
                    if (AllowedGroupNames.Count == 0)
                    {
                        // Without allowed groups, only the read-only setting filters; hidden items
                        // are still kept on this path, unlike the path below.
                        if (!ConfigVariables.IgnoreReadonlyParameters || item.ReadOnly == false)
                        {
                            _parameters.Add(item);
                        }
                    }
                    else
                    {
                        bool add = false;
                        foreach (string name in AllowedGroupNames)
                        {
                            // An item qualifies when any of its five group levels compares equal
                            // to an allowed name.
                            if (item.GroupLevel1.CompareTo(name) == 0 ||
                            item.GroupLevel2.CompareTo(name) == 0 ||
                            item.GroupLevel3.CompareTo(name) == 0 ||
                            item.GroupLevel4.CompareTo(name) == 0 ||
                            item.GroupLevel5.CompareTo(name) == 0)
                            {
                                if (!ConfigVariables.IgnoreReadonlyParameters || item.ReadOnly == false)
                                {
                                    if (item.IsHidden == false)
                                    {
                                        add = true;
                                        // Stops at the first accepted name, so an item is added at
                                        // most once even when several names match.
                                        break;
                                    }
                                }
                            }
                        }
                        if (add)
                        {
                            _parameters.Add(item);
                        }
                    }
                }

                foreach (ParameterViewModel item in _parameters)
                {
                    // Visibility setup runs only after the kept list is complete.
                    item.SetupVisibilities();
                }
            }
            // The internal list itself is returned, so a caller's reference is cleared and
            // refilled by the next read.
            return _parameters;
        }
    }
}
