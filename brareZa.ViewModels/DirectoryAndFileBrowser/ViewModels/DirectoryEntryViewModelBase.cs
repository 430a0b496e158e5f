/*
 * Wraps one DirectoryEntry for binding. It caches display, file and icon names from the entry, and
 * formats size and date through a shared format provider. It keeps a child collection with two
 * filtered, sorted views, which are rebuilt whenever the collection changes or the root view model
 * toggles ShowDirectories or ShowFiles. Renames and deletes run the shared directory accessor on a
 * worker thread under the root's _directoryAccessorLock, first changing its current directory to
 * this entry's Path. Collection updates are then handed back to the UI dispatcher. Subclasses fill
 * Entries and call init again when their entry changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.ComponentModel;
using brareZa.ViewModels.MVVMBasics;
using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;
using System.Windows.Data;
using System.Windows;

namespace brareZa.ViewModels.DirectoryAndFileBrowser.ViewModels
{
    public partial class DirectoryEntryViewModelBase : ViewModelBase
    {
        private DirectoryEntry _entry;
        private string _displayName;
        private string _fileName;
        private string _size;
        private ICommand _deleteCommand;
        private bool _editMode;

        /// <summary>
        /// Null for top-level entries; delete and rename then act on the first root entry instead.
        /// </summary>
        protected DirectoryEntryViewModelBase _parent;

        protected DirectoryAndFileBrowserViewModel _baseViewModel;
        /// <summary>
        /// Set by the directory subclass; IconName reads it to choose between the two icon names.
        /// </summary>
        protected bool _isExpanded;

        private ICollectionView _directoriesView;
        private ICollectionView _entriesView;

        /// <summary>
        /// Setting a new value first renames the entry through changeName, which waits for the
        /// directory accessor, and only takes the new name if that succeeds.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                if (value == _displayName)
                {
                    return;
                }
                if (changeName(value))
                {
                    _displayName = value;
                    FileName = value;
                }
                // Edit mode ends and DisplayName is raised even when the rename fails, so a bound
                // editor shows the unchanged name again.
                EditMode = false;
                RaisePropertyChanged("DisplayName");
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
            private set
            {
                if (value == _fileName)
                {
                    return;
                }
                _fileName = value;
                RaisePropertyChanged("FileName");
            }
        }

        public string Path
        {
            get
            {
                return _entry.Path;
            }
        }

        /// <summary>
        /// Size last formatted. Starting at -1 makes the first read format the entry's size.
        /// </summary>
        private long _longSize = -1;
        public string Size
        {
            get
            {
                // Directories show the root's replacement text instead of a size.
                if (Type == DirectoryEntryType.Directory)
                {
                    return _baseViewModel.DirectorySizeReplacer;
                }

                // The formatted text is rebuilt only when the entry's size differs from the cached
                // one.
                if (_longSize!=_entry.Size)
                {
                    _longSize = _entry.Size;

                    // The empty format sends the long to CustomFormatter, e.g. 2500 becomes "2.5
                    // kB".
                    _size = string.Format(FormatProvider, "{0}", _longSize);
                }
                return _size;
            }
        }

        public DirectoryEntryViewModelBase Parent
        {
            get
            {
                return _parent;
            }
        }

        public String Date
        {
            get
            {
                // Formatted on every read through the same provider. Values other than long use
                // their own ToString with the current culture.
                return string.Format(FormatProvider, "{0}", _entry.Date);
            }
        }

        public string ExpandedIconName { get; protected set; }
        public string CollapsedIconName { get; protected set; }
        /// <summary>
        /// Expanded icon while _isExpanded is true, else collapsed. init sets both to non-empty
        /// names or throws.
        /// </summary>
        public string IconName
        {
            get
            {
                if (_isExpanded)
                {
                    return ExpandedIconName;
                }
                return CollapsedIconName;
            }
        }


        /// <summary>
        /// Children of this entry. Both views wrap it, and every change to it rebuilds them.
        /// </summary>
        protected readonly ObservableCollection<DirectoryEntryViewModelBase> _entries 
            = new ObservableCollection<DirectoryEntryViewModelBase>();

        public bool EditMode{
            get
            {
                return _editMode;
            }
            set
            {
                if (value == _editMode)
                {
                    return;
                }
                _editMode = value;
                RaisePropertyChanged("EditMode");
            }
        }

        public bool ReadOnly{
            get
            {
                return _entry.ReadOnly;
            }
        }

        public bool DeleteAble
        {
            get
            {
                return _entry.DeleteAble;
            }
        }
        public DirectoryEntryType Type{
            get
            {
                return _entry.Type;
            }
        }
        public DirectoryEntry Entry
        {
            get
            {
                return _entry;
            }
            protected set
            {
                if(_entry==value)
                {
                    return;
                }
                _entry = value;
                RaisePropertyChanged("Entry");
            }
        }

        

        /// <summary>
        /// Fields are assigned before init and setupViews because both read _entry and
        /// _baseViewModel.
        /// </summary>
        public DirectoryEntryViewModelBase(DirectoryAndFileBrowserViewModel baseViewModel, DirectoryEntryViewModelBase parent, DirectoryEntry entry)
        {
            _parent = parent;
            _baseViewModel = baseViewModel;
            _entry = entry;
            init(entry);
            setupViews();

            // The views are rebuilt when the root toggles ShowDirectories or ShowFiles, so the
            // EntriesView filter runs again with the new flags.
            _baseViewModel.PropertyChanged += new PropertyChangedEventHandler(delegate(object obj, PropertyChangedEventArgs arg)
            {
                if (arg.PropertyName == "ShowDirectories" || arg.PropertyName == "ShowFiles")
                {
                    setupViews();
                }
                
            });
            // Any add, remove or clear in the children also rebuilds both views.
            _entries.CollectionChanged+= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
            delegate(object obj, System.Collections.Specialized.NotifyCollectionChangedEventArgs arg)
            {
                setupViews();
            });
        }

        public ObservableCollection<DirectoryEntryViewModelBase> Entries
        {
            get
            {
                 return _entries;
            }
        }

        public ICollectionView DirectoriesView
        {
            get
            {
                return _directoriesView;
            }
            private set
            {
                if (_directoriesView == value)
                {
                    return;
                }
                _directoriesView = value;
                RaisePropertyChanged("DirectoriesView");
            }
        }

        public ICollectionView EntriesView
        {
            get
            {
                return _entriesView;
            }
            private set
            {
                if (_entriesView == value)
                {
                    return;
                }
                _entriesView = value;
                RaisePropertyChanged("EntriesView");
            }
        }

        /// <summary>
        /// Created once on first read. It can run only while the entry is DeleteAble, and each run
        /// starts a worker thread that the caller does not wait for.
        /// </summary>
        internal ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new RelayCommand(param => {

                        System.Threading.Thread t = new System.Threading.Thread(
                            new System.Threading.ThreadStart(delegate(){
                                
                                bool deleted;
                                // The lock keeps the accessor's current directory from being
                                // changed by another worker between ChangeDir and the delete.
                                lock (_baseViewModel._directoryAccessorLock)
                                {
                                    // DeleteDir and DeleteFile take a name in the current
                                    // directory, so the accessor first moves to the folder holding
                                    // this entry.
                                    _baseViewModel.DirectoryAccessor.ChangeDir(Path);
                                    if (Type == DirectoryEntryType.Directory)
                                    {
                                        deleted = _baseViewModel.DirectoryAccessor.DeleteDir(FileName);
                                    }
                                    else
                                    {
                                        deleted = _baseViewModel.DirectoryAccessor.DeleteFile(FileName);
                                    }
                                    if(deleted)
                                    {
                                        // The child list is bound to the UI, so the removal and
                                        // the parent's Update are queued on the dispatcher.
                                        _baseViewModel.Dispatcher.BeginInvoke(new System.Action(delegate()
                                        {
                                            if (_parent != null)
                                            {
                                                _parent.Entries.Remove(this);
                                                _parent.Entry.Update();
                                            }
                                            else
                                            {
                                                // With no parent, the entry is taken to sit under
                                                // the first root entry.
                                                _baseViewModel.Entries[0].Entries.Remove(this);
                                                _baseViewModel.Entries[0].Entry.Update();
                                            }

                                        }));
                                    }
                                }
                            })
                        );
                        t.Start();

                    },  param => DeleteAble);
                }
                return _deleteCommand;
            }
        }

        public DirectoryAndFileBrowserViewModel BaseViewModel
        {
            get
            {
                return _baseViewModel;
            }
        }

        /// <summary>
        /// One provider is shared by all instances; it hands out a new CustomFormatter on each
        /// request.
        /// </summary>
        public static IFormatProvider FormatProvider = new DirectoryEntryViewModelBaseFormatProvider();

        private string formatSize(long size)
        {
            _longSize = size;

            double calcSize = size;

            string[] sizes = { "", " kB", " MB", " GB", " TB" };

            int index = 0;

            for (; calcSize > 1000; calcSize /= 1000)
            {
                index++;
            }

            return String.Format("{0:0.###}{1}", calcSize, sizes[index]);
        }

        /// <summary>
        /// Runs the rename on a worker thread under the accessor lock and joins it, so the caller
        /// blocks until toRet holds the accessor's result.
        /// </summary>
        private bool changeName(string newName)
        {
            bool toRet = false;
            System.Threading.Thread t = new System.Threading.Thread(
                            new System.Threading.ThreadStart(delegate()
                            {
                                lock(_baseViewModel._directoryAccessorLock)
                                {
                                    _baseViewModel.DirectoryAccessor.ChangeDir(Path);

                                    toRet = _baseViewModel.DirectoryAccessor.ChangeName(_entry, newName);

                                    if (toRet)
                                    {
                                        // On success the view model is taken out of its parent's
                                        // list on the UI thread, and the parent's entry is asked
                                        // to update.
                                        _baseViewModel.Dispatcher.BeginInvoke(new System.Action(delegate()
                                        {
                                            if (_parent != null)
                                            {
                                                _parent.Entries.Remove(this);
                                                _parent.Entry.Update();
                                            }
                                            else
                                            {
                                                _baseViewModel.Entries[0].Entries.Remove(this);
                                                _baseViewModel.Entries[0].Entry.Update();
                                            }

                                        }));
                                    }
                                }
                            })
                        );
            t.Start();
            t.Join();

            return toRet;
        }

        /// <summary>
        /// New views are built on each call. Assigning them raises DirectoriesView and EntriesView,
        /// so bindings pick up the replacements.
        /// </summary>
        private void setupViews()
        {
            DirectoriesView = new CollectionViewSource { Source = _entries }.View;
            EntriesView = new CollectionViewSource { Source = _entries }.View;
            // DirectoriesView holds directories only and ignores the show flags.
            DirectoriesView.Filter = (o) =>
            {
                if (o is DirectoryEntryDirectoryViewModel)
                {
                    return true;
                }
                return false;
                
            };

            // EntriesView reads ShowDirectories and ShowFiles each time it filters.
            EntriesView.Filter = (o) =>
            {
                if (o is DirectoryEntryDirectoryViewModel && _baseViewModel.ShowDirectories)
                {
                    return true;
                }
                if(o is DirectoryEntryFileViewModel && _baseViewModel.ShowFiles)
                {
                    return true;
                }
                return false;
            };

            // Type descending puts Directory (1) before File (0). Within each group names sort
            // ascending, e.g. folders "a", "b" then file "a.txt".
            EntriesView.SortDescriptions.Add(new SortDescription("Type", ListSortDirection.Descending));
            EntriesView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Copies names and icon names from the current entry; with none it leaves them unset.
        /// </summary>
        protected void init(DirectoryEntry entry)
        {
            if (_entry == null)
            {
                return;
            }

            // An empty display name falls back to the file name.
            if (string.IsNullOrEmpty(_entry.DisplayName))
            {
                _displayName = _entry.FileName;
            }
            else
            {
                _displayName = _entry.DisplayName;
            }
            _fileName = _entry.FileName;

            string xPath;

            // Each icon name comes from the entry if set, else from the root's folder or file
            // default for the entry's type.
            if (string.IsNullOrEmpty(_entry.ExpandedIconName))
            {
                if (_entry.Type == DirectoryEntryType.Directory)
                {
                    xPath = _baseViewModel.FolderExpandedIconName;
                }
                else
                {
                    xPath = _baseViewModel.FileExpandedIconName;
                }
            }
            else
            {
                xPath = _entry.ExpandedIconName;
            }

            string xPath2;

            if (string.IsNullOrEmpty(_entry.CollapsedIconName))
            {
                if (_entry.Type == DirectoryEntryType.Directory)
                {
                    xPath2 = _baseViewModel.FolderCollapsedIconName;
                }
                else
                {
                    xPath2 = _baseViewModel.FileCollapsedIconName;
                }
            }
            else
            {
                xPath2 = _entry.CollapsedIconName;
            }


            // If only one of the two is empty, it borrows the other, so e.g. an entry with just a
            // collapsed icon uses it for both states.
            if (string.IsNullOrEmpty(xPath))
            {
                xPath = xPath2;
            }

            if (string.IsNullOrEmpty(xPath2))
            {
                xPath2 = xPath;
            }


            // Both names empty at every level means no icon can be shown, so init fails here.
            if (string.IsNullOrEmpty(xPath))
            { throw new Exception("No images are assigned for directory entries. Use the properties in the MainViewModel or in the Entry"); }

            ExpandedIconName = xPath;
            CollapsedIconName = xPath2;
        }
    }
}
