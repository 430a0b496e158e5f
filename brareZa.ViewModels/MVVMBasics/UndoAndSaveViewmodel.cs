using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;
using brareZa.ViewModels.Interfaces;

namespace brareZa.ViewModels.MVVMBasics
{
    /// <summary>
    /// ViewModel which provides support for undoing n saving
    /// </summary>
    public abstract class UndoAndSaveViewModel : ViewModelBase, ISaveAble, IUndoAble
    {

        /// <summary>
        /// registers changes on all properties in this collection
        /// </summary>
        /// <typeparam name="T">type of the elements</typeparam>
        /// <param name="collection">collection to be registered</param>
        protected void RegisterCollectionForChanges<T>(ObservableCollection<T> collection) where T: ViewModelBase
        {
            if (collection == null)
            {
                return;
            }
            collection.CollectionChanged += SetHasChanges;

            // Only the first element decides whether item changes are tracked; an empty collection
            // only tracks adding and removing.
            if (collection.Count > 0 && collection[0] is UndoAndSaveViewModel)
            {
                foreach (T item in collection)
                {
                    item.PropertyChanged += CheckForHasChangesChanged;

                    if (item is UndoAndSaveViewModel)
                    {
                        _subObjects.Add(item as UndoAndSaveViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// deregisters a collection from registered changes
        /// </summary>
        /// <typeparam name="T">type of items in this collection</typeparam>
        /// <param name="collection">collection to be deregistered</param>
        protected void DeregisterCollectionFromChanges<T>(ObservableCollection<T> collection) where T: ViewModelBase
        {
            if (collection == null)
            {
                return;
            }
            collection.CollectionChanged -= SetHasChanges;

            if (collection.Count > 0 && collection[0] is UndoAndSaveViewModel)
            {
                foreach (T item in collection)
                {
                    item.PropertyChanged -= CheckForHasChangesChanged;

                    UndoAndSaveViewModel assItem = item as UndoAndSaveViewModel;

                    if (assItem != null && _subObjects.Contains(assItem))
                    {
                        _subObjects.Remove(assItem);
                    }
                }
            }
        }

        /// <summary>
        /// registesrs an undoableandsaveableitem for changes
        /// </summary>
        /// <typeparam name="T">type of the item</typeparam>
        /// <param name="undoAndSaveViewModel">item to be registered</param>
        protected void RegisterForChanges<T>(T undoAndSaveViewModel) where T: UndoAndSaveViewModel
        {
            if (undoAndSaveViewModel == null)
            {
                return;
            }

            undoAndSaveViewModel.PropertyChanged += CheckForHasChangesChanged;
            _subObjects.Add(undoAndSaveViewModel);
        }

        /// <summary>
        /// deregisters an undoandsaveable item from changes
        /// </summary>
        /// <typeparam name="T">type of the item</typeparam>
        /// <param name="undoAndSaveViewModel">item to be deregistered</param>
        protected void DeregisterFromChanges<T>(T undoAndSaveViewModel) where T: UndoAndSaveViewModel
        {
            if (undoAndSaveViewModel == null)
            {
                return;
            }
            undoAndSaveViewModel.PropertyChanged -= CheckForHasChangesChanged;
            _subObjects.Remove(undoAndSaveViewModel);
        }

        #region overrideable functions
        /// <summary>
        /// save the changes
        /// </summary>
        protected abstract void saveChanges();

        /// <summary>
        /// undo the changes
        /// </summary>
        protected abstract void undoChanges();
        
        #endregion
        private  bool _hasChanges;
        private bool _hasSubChanges;
        /// <summary>
        /// Child view models whose HasChanges feeds into _hasSubChanges.
        /// </summary>
        private List<UndoAndSaveViewModel> _subObjects = new List<UndoAndSaveViewModel>();


        #region constructor
        /// <summary>
        /// default constructor
        /// </summary>
        protected UndoAndSaveViewModel()
        {
        }
        #endregion


        private ICommand _undoChangesCommand;
     
        /// <summary>
        /// returns a command for undoing changes
        /// </summary>
        public ICommand UndoChangesCommand
        {
            get
            {
                if (_undoChangesCommand == null)
                {
                    _undoChangesCommand = new RelayCommand(
                                                       p => UndoChanges(), 
                                                       p => HasChanges
                                                       );
                }
                return _undoChangesCommand;
            }
        }

        /// <summary>
        /// defines wether this ViewModel has unsaved changes
        /// </summary>
        public bool HasChanges
        {
            get
            {
                // The getter includes changes in children, but the setter compares only the local
                // flag.
                return _hasChanges || _hasSubChanges;
            }
            set
            {
                if (value == _hasChanges)
                {
                    return;
                }

                _hasChanges = value;
                this.RaisePropertyChanged("HasChanges");
            }
        }

        /// <summary>
        /// undos the changes to the original state  
        /// </summary>
        public void UndoChanges()
        {
            if (HasChanges)
            {
                undoValues();
            }
        }

        /// <summary>
        /// saves all changes made 
        /// </summary>
        public void SaveChanges()
        {
            if (HasChanges)
            {
                saveValues();
            }
        }



        private void saveValues()
        {
            saveChanges();

            // Child flags are cleared without saving the children themselves. The change is
            // raised even where only children had changes, and the local flag was already clear.
            _hasSubChanges = false;
            _hasChanges = false;
            RaisePropertyChanged("HasChanges");
        }

        private void undoValues()
        {
            undoChanges();
            
            _hasSubChanges = false;
            _hasChanges = false;
            RaisePropertyChanged("HasChanges");
        }

        private void CheckForHasChangesChanged(object sender, PropertyChangedEventArgs args)
        {
            UndoAndSaveViewModel senderAsUndoAndSave = sender as UndoAndSaveViewModel;

            if (senderAsUndoAndSave == null)
            {
                return;
            }
            
            if (args.PropertyName != "HasChanges")
            {
                return;
            }

            // Recomputed from all children, so one child going clean does not hide another that
            // still has changes.
            bool subHasChanges = false;

            foreach (UndoAndSaveViewModel item in _subObjects)
            {
                subHasChanges |= item.HasChanges;
            }
            
            if (_hasSubChanges == subHasChanges)
            {
                return;
            }

            _hasSubChanges = subHasChanges;
            RaisePropertyChanged("HasChanges");
        }

        /// <summary>
        /// Items added to a registered collection are tracked like those it held, and removed ones
        /// no longer.
        /// </summary>
        private void SetHasChanges(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.OldItems != null)
            {
                foreach (object item in args.OldItems)
                {
                    DeregisterFromChanges(item as UndoAndSaveViewModel);
                }
            }
            if (args.NewItems != null)
            {
                foreach (object item in args.NewItems)
                {
                    RegisterForChanges(item as UndoAndSaveViewModel);
                }
            }
            HasChanges = true;
        }

        #region abstracts
        protected abstract void initData();
        #endregion
        #region private functions

        protected void init()
        {
            // initData may set values and so mark changes; both flags are cleared afterwards so
            // the start state counts as clean.
            initData();

            HasChanges = false;
            _hasSubChanges = false;
        }
        #endregion
    }
}
