/*
 * Edits a device's SPA file associations as two separately ordered lists, one of CreateFromSpaFile
 * entries and one of ApplySpaFile entries, both split out of the device's SpaInstanceCreation list
 * when the view model is built. The add, remove and move commands change only these local
 * collections and leave the device list alone. Saving rewrites the device list from the two
 * collections, raises SpaConfigChanged and then raises CloseSpaConfig. Aborting raises only
 * CloseSpaConfig.
 */
namespace ConnectionAssistant.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using CommonViewModels;
    using InterfaceCommunications;
    using brareZa.ViewModels.MVVMBasics;
    using CommandViewModel = ConnectionAssistant.CommonViewModels.CommandViewModel;

    /// <summary>
    /// Event data that hands a SpaConfigViewModel to the handler; the property is set only by the
    /// constructor.
    /// </summary>
    public class OpenSpaConfigEventArgs : EventArgs
    {
        #region Constructors

        public OpenSpaConfigEventArgs(SpaConfigViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        #endregion Constructors

        #region Properties

        public SpaConfigViewModel ViewModel
        {
            get;
            private set;
        }

        #endregion Properties
    }

    public class SpaConfigViewModel : WindowViewModel
    {
        #region Private Fields

        /// <summary>
        /// Assigned only by the public constructor; saving clears and refills this device's
        /// SpaInstanceCreation list.
        /// </summary>
        private readonly IDevice _device;

        /// <summary>
        /// Starts empty so an instance made through the protected constructor still has
        /// collections; the public constructor replaces both.
        /// </summary>
        private ObservableCollection<ISpaFileAssociation> _applySpaFileElements = new ObservableCollection<ISpaFileAssociation>();

        private ObservableCollection<ISpaFileAssociation> _createFromSpaFileElements = new ObservableCollection<ISpaFileAssociation>();

        private bool _fileMissingMessageVisible;

        #endregion Private Fields

        #region Events

        /// <summary>
        /// Raised only after a successful save has rewritten the device list, and before
        /// CloseSpaConfig.
        /// </summary>
        public event EventHandler<EventArgs> SpaConfigChanged;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Entries are split by runtime type, so any entry that is neither kind is not shown, and
        /// because save clears the device list such entries are gone after a save. Example: a
        /// device list [A1, C1, A2, C2] gives create [C1, C2] and apply [A1, A2], and saving writes
        /// [C1, C2, A1, A2].
        /// </summary>
        public SpaConfigViewModel(IDevice device)
            : this()
        {
            _device = device;
            CreateFromSpaFileElements = new ObservableCollection<ISpaFileAssociation>(device.SpaInstanceCreation.Where(spa => spa is CreateFromSpaFile));
            ApplySpaFileElements = new ObservableCollection<ISpaFileAssociation>(device.SpaInstanceCreation.Where(spa => spa is ApplySpaFile));
        }

        /// <summary>
        /// Each command property returns a new RelayCommand on every get, so the instances captured
        /// here are the ones the buttons run. Their lambdas read the collection properties only
        /// when executed, so they act on the collections the public constructor assigns afterwards.
        /// </summary>
        protected SpaConfigViewModel()
        {
            ApplySpaFileCommandList = new List<CommandViewModel>
            {
                new OtherCommandViewModel ("/Icons/add.gif", AddApplySpaFileCommand, null, "AddElement"),
                new OtherCommandViewModel("/Icons/delete.gif", RemoveApplySpaFileElementCommand, null, "RemoveElement"),
                new OtherCommandViewModel("/Icons/up.gif", MoveApplySpaFileUpCommand, null, "MoveElementUp"),
                new OtherCommandViewModel("/Icons/down.gif", MoveApplySpaFileDownCommand, null, "MoveElementDown")
            };

            CreateFromSpaCommandList = new List<CommandViewModel>
            {
                new OtherCommandViewModel("/Icons/add.gif", AddCreateFromSpaFileCommand, null, "AddElement"),
                new OtherCommandViewModel("/Icons/delete.gif", RemoveCreateFromSpaFileElementCommand, null, "RemoveElement"),
                new OtherCommandViewModel("/Icons/up.gif", MoveCreateFromSpaFileUpCommand, null, "MoveElementUp"),
                new OtherCommandViewModel("/Icons/down.gif", MoveCreateFromSpaFileDownCommand, null, "MoveElementDown")
            };

            // The button with the FinishConfig key runs the abort command, which closes without
            // writing anything to the device.
            CommandList.Add(new GoOnCommandViewModel(AbortSpaConfigCommand, null, "FinishConfig"));
            CommandList.Add(new OtherCommandViewModel("/Icons/browserShow.gif", SaveAndCloseSpaConfigCommand, null, "SaveConfig"));
        }

        #endregion Constructors

        #region Public Properties

        public IEnumerable<CommandViewModel> ApplySpaFileCommandList { get; protected set; }

        public IEnumerable<CommandViewModel> CreateFromSpaCommandList { get; protected set; }

        public ICommand SaveAndCloseSpaConfigCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    // Cleared first so that a second attempt, once every File is filled in, hides
                    // the message left by an earlier failed attempt.
                    FileMissingMessageVisible = false;
                    // An entry with a null or empty File stops the save before the device list is
                    // touched. The message is shown, no change event is raised and the dialog
                    // stays open.
                    if (CreateFromSpaFileElements.Concat(ApplySpaFileElements).Any(element => String.IsNullOrEmpty(element.File)))
                    {
                        FileMissingMessageVisible = true;
                        return;
                    }
                    // The rebuilt list always holds all create entries before all apply entries,
                    // whatever their interleaving on the device was before.
                    _device.SpaInstanceCreation.Clear();
                    foreach (var element in CreateFromSpaFileElements)
                    {
                        _device.SpaInstanceCreation.Add(element);
                    }

                    foreach (var element in ApplySpaFileElements)
                    {
                        _device.SpaInstanceCreation.Add(element);
                    }

                    // A null check skips raising the event when nothing has subscribed.
                    if (SpaConfigChanged != null)
                    {
                        SpaConfigChanged(this, new EventArgs());
                    }

                    // Closing comes after the change event, so handlers of SpaConfigChanged see
                    // the updated device list before the close handlers run.
                    OnCloseSpaConfig();
                });
            }
        }

        public ICommand AbortSpaConfigCommand
        {
            get
            {
                return new RelayCommand ((param) =>
                    {
                        OnCloseSpaConfig();
                    });
            }
        }

        public ICommand AddApplySpaFileCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    // New entries are appended at the end of the list; save refuses to proceed
                    // while any entry's File is null or empty.
                    ApplySpaFileElements.Add(new ApplySpaFile());
                });
            }
        }

        public ICommand AddCreateFromSpaFileCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    CreateFromSpaFileElements.Add(new CreateFromSpaFile());
                });
            }
        }

        public ICommand RemoveApplySpaFileElementCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    // With nothing selected the command does nothing.
                    if (SelectedApplySpaFileElement != null)
                    {
                        ApplySpaFileElements.Remove(SelectedApplySpaFileElement);
                    }
                });
            }
        }

        public ICommand RemoveCreateFromSpaFileElementCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    if (SelectedCreateFromSpaFileElement != null)
                    {
                        CreateFromSpaFileElements.Remove(SelectedCreateFromSpaFileElement);
                    }
                });
            }
        }

        public ICommand MoveCreateFromSpaFileDownCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    // IndexOf returns -1 for a null or unknown selection, which the first check
                    // rejects. Example: with 3 entries, i = 1 moves to 2, while i = 2 is already
                    // last and stays put.
                    int i = CreateFromSpaFileElements.IndexOf(SelectedCreateFromSpaFileElement);
                    if (i >= 0 && i < CreateFromSpaFileElements.Count - 1)
                    {
                        CreateFromSpaFileElements.Move(i, i + 1);
                    }
                });
            }
        }

        public ICommand MoveCreateFromSpaFileUpCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    int i = CreateFromSpaFileElements.IndexOf(SelectedCreateFromSpaFileElement);
                    // The check i > 0 rejects both -1 (nothing selected or not found) and 0
                    // (already first).
                    if (i > 0)
                    {
                        CreateFromSpaFileElements.Move(i, i - 1);
                    }
                });
            }
        }

        public ICommand MoveApplySpaFileDownCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    // The same bounds as the create list: -1 and the last index are skipped.
                    int i = ApplySpaFileElements.IndexOf(SelectedApplySpaFileElement);
                    if (i >= 0 && i < ApplySpaFileElements.Count - 1)
                    {
                        ApplySpaFileElements.Move(i, i + 1);
                    }
                });
            }
        }

        public ICommand MoveApplySpaFileUpCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    // Rejects -1 and the first position, as for the create list.
                    int i = ApplySpaFileElements.IndexOf(SelectedApplySpaFileElement);
                    if (i > 0)
                    {
                        ApplySpaFileElements.Move(i, i - 1);
                    }
                });
            }
        }

        /// <summary>
        /// The setter raises a change notification so that bindings pick up the new collection when
        /// the constructor replaces it.
        /// </summary>
        public ObservableCollection<ISpaFileAssociation> ApplySpaFileElements
        {
            get
            {
                return _applySpaFileElements;
            }
            protected set
            {
                _applySpaFileElements = value;
                RaisePropertyChanged("ApplySpaFileElements");
            }
        }

        public ObservableCollection<ISpaFileAssociation> CreateFromSpaFileElements
        {
            get
            {
                return _createFromSpaFileElements;
            }
            protected set
            {
                _createFromSpaFileElements = value;
                RaisePropertyChanged("CreateFromSpaFileElements");
            }
        }

        /// <summary>
        /// Set to true by the save command when an entry lacks a File, and reset to false at the
        /// start of each save attempt.
        /// </summary>
        public bool FileMissingMessageVisible
        {
            get
            {
                return _fileMissingMessageVisible;
            }
            set
            {
                _fileMissingMessageVisible = value;
                RaisePropertyChanged("FileMissingMessageVisible");
            }
        }

        /// <summary>
        /// A plain property with no change notification; the remove and move commands read it at
        /// the moment they run.
        /// </summary>
        public ISpaFileAssociation SelectedApplySpaFileElement { get; set; }

        public ISpaFileAssociation SelectedCreateFromSpaFileElement { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Raises CloseSpaConfig with empty event data; with no handler attached it does nothing.
        /// </summary>
        public void OnCloseSpaConfig()
        {
            if (CloseSpaConfig != null)
            {
                CloseSpaConfig(this, new EventArgs());
            }
        }

        #endregion Public Methods

        #region Members

        /// <summary>
        /// Declared as a public delegate field, not as an event, so outside code can replace every
        /// handler with an assignment or invoke it directly.
        /// </summary>
        public EventHandler CloseSpaConfig;

        #endregion Members
    }
}
