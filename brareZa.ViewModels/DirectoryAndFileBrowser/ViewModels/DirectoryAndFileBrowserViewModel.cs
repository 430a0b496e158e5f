using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Threading;
using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;
using brareZa.ViewModels.MVVMBasics;
namespace brareZa.ViewModels.DirectoryAndFileBrowser.ViewModels {
    /// <summary>
    /// This class is the viewModel of the explorer.
    /// </summary>
    /// <remarks>
    /// Attention: Even if files are created in a background thread, do NOT modify the ObservableCollection from another thread!
    /// </remarks>
    public class DirectoryAndFileBrowserViewModel : ViewModelBase {


        /// <summary>
        /// The Accessor, that specifies the underlying file system
        /// </summary>
        private IDirectoryAccessor _directoryAccessor;

        /// <summary>
        /// Manages all files and directories.
        /// </summary>
        /// <remarks>
        /// There is only one root node. The entries contained are directories and files.
        /// </remarks>
        private readonly ObservableCollection<DirectoryEntryViewModelBase> _entries = new ObservableCollection<DirectoryEntryViewModelBase>();

        /// <summary>
        /// The currently selected directory.
        /// </summary>
        private DirectoryEntryViewModelBase _selectedDirectory;

        /// <summary>
        /// The currently selected file.
        /// </summary>
        private DirectoryEntryViewModelBase _selectedFile;

        /// <summary>
        /// Creates DirectoryEntry objects.
        /// </summary>
        private DirectoryEntryFactory _dirEntryFactory;

        /// <summary>
        /// The Dispatcher that is linked to the UI thread.
        /// </summary>
        private Dispatcher _dispatcher;



        /// <summary>
        /// DIRECTIVES FOR CREATING NEW FOLDERS
        /// </summary>
        private string _createName = "newFolder";

        /// <summary>
        /// Allows a filtered collection of DirectoryViewModels.
        /// </summary>
        private ICollectionView _directoriesView;

        /// <summary>
        /// Allows a filtered collection of DirectoryViewModels and FileViewModels.
        /// </summary>
        private ICollectionView _entriesView;

        /// <summary>
        /// SETTINGS FOR THE CONTROL
        /// </summary>
        private bool _showSize = true;
        private bool _showDate = true;
        private bool _showIcon = true;
        private bool _showFiles = true;
        private bool _showDirectories = true;
        private int _fileIconSize = 16;
        private int _directoryIconSize = 16;
        private string _iconHeaderText = "Icon";
        private string _fileNameHeaderText = "Filename";
        private string _sizeHeaderText = "Size";
        private string _dateHeaderText = "Date";
        private string _directorySizeReplacer = "  <DIR>  ";

        /// <summary>
        /// This lock should be taken whenevery an FileAccessor method is invoked, to prevent concurrent method calls.
        /// </summary>
        /// <remarks>
        /// Caution: do not wait for the ui thread while holding this lock.
        /// </remarks>
        internal Object _directoryAccessorLock = new object();


        /// <summary>
        /// Selection is posted to the dispatcher instead of being set directly. A history command
        /// can then be invoked from any thread, and the bound collections still change only on the
        /// UI thread. Arguments that are not directory view models are ignored.
        /// </summary>
        void SelectDirectory(object param) {


            Dispatcher.BeginInvoke(new Action(() => {

                var vm = param as DirectoryEntryDirectoryViewModel;
                if (vm == null)
                    return;
                SelectedDirectory = vm;

            }));
        }

        /// <summary>
        /// Gets a linked list of commands that select the directories from the root to the selected directory.
        /// </summary>
        public LinkedList<CommandViewModel> DirectoryHistory {
            get {
                LinkedList<CommandViewModel> list = new LinkedList<CommandViewModel>();

                // Walks from the selected directory up through its parents and adds each one at
                // the front. The list therefore runs from the root to the selection. The walk
                // stops at the first parent that is not a directory view model.
                for (var i = SelectedDirectory as DirectoryEntryDirectoryViewModel; i != null; i = i.Parent as DirectoryEntryDirectoryViewModel) {

                    // Copies the loop variable into a local so that each command keeps its own
                    // directory. Otherwise every lambda would share the same captured variable.
                    var innerVm = i;

                    list.AddFirst(new CommandViewModel(new RelayCommand((param) => { this.SelectDirectory(innerVm); }), "", i.DisplayName, 200, "", ""));
                }

                return list;
            }
        }



        public Boolean HasCommands {
            // Reads the current Allowed flags each time it is called. The PropertyChanged hooks
            // set up in setupCommands re-raise this property whenever one of those three commands
            // changes.
            get { return ((this.Delete.Allowed || this.Rename.Allowed || this.Create.Allowed)); }
        }

        /// <summary>
        /// Sets the string that will replace the file sizes of directories.
        /// </summary>
        public String DirectorySizeReplacer {
            get { return _directorySizeReplacer; }
            set {

                if (value == _directorySizeReplacer)
                    return;

                _directorySizeReplacer = value;
                RaisePropertyChanged("DirectorySizeReplacer");

            }
        }


        /// <summary>
        /// Gets or sets the text within the icon header column.
        /// </summary>
        /// <remarks>
        /// Default Value is "Icon"
        /// </remarks>
        public String IconHeaderText {
            get { return _iconHeaderText; }
            set {

                if (_iconHeaderText == value)
                    return;

                _iconHeaderText = value;
                this.RaisePropertyChanged("IconHeaderText");
            }
        }

        /// <summary>
        /// Gets or sets the text within the filename header column.
        /// </summary>
        /// <remarks>
        /// Default Value is "Filename"
        /// </remarks>
        public String FileNameHeaderText {
            get { return _fileNameHeaderText; }
            set {

                if (_fileNameHeaderText == value)
                    return;

                _fileNameHeaderText = value;
                this.RaisePropertyChanged("FileNameHeaderText");
            }
        }

        /// <summary>
        /// Gets or sets the text within the date header column.
        /// </summary>
        /// <remarks>
        /// Default Value is "Date"
        /// </remarks>
        public String DateHeaderText {
            get { return _dateHeaderText; }
            set {

                if (_dateHeaderText == value)
                    return;

                _dateHeaderText = value;
                this.RaisePropertyChanged("DateHeaderText");
            }
        }

        /// <summary>
        /// Gets or sets the text of the size header column.
        /// </summary>
        /// <remarks>
        /// Default Value is "Size"
        /// </remarks>
        public String SizeHeaderText {
            get { return _sizeHeaderText; }
            set {

                if (_sizeHeaderText == value)
                    return;

                _sizeHeaderText = value;
                this.RaisePropertyChanged("SizeHeaderText");
            }
        }

        /// <summary>
        /// Gets or sets whether the size column will be shown.
        /// </summary>
        public Boolean ShowSize {
            get { return _showSize; }
            set {

                if (_showSize == value)
                    return;

                this._showSize = value;
                this.RaisePropertyChanged("ShowSize");

            }
        }

        /// <summary>
        /// Gets or sets whether the the date column wil be shown.
        /// </summary>
        public Boolean ShowDate {
            get { return _showDate; }
            set {

                if (_showDate == value)
                    return;

                this._showDate = value;
                this.RaisePropertyChanged("ShowDate");

            }
        }

        /// <summary>
        /// Gets or sets whether the icon column should be shown.
        /// </summary>
        public Boolean ShowIcon {
            get { return _showIcon; }
            set {

                if (_showIcon == value)
                    return;

                this._showIcon = value;
                this.RaisePropertyChanged("ShowIcon");

            }
        }

        /// <summary>
        /// Defines whether files will be shown in the ListView.
        /// </summary>
        public Boolean ShowFiles {
            get { return _showFiles; }
            set {

                if (_showFiles == value)
                    return;

                this._showFiles = value;
                this.RaisePropertyChanged("ShowFiles");

                // The views are rebuilt rather than refreshed, because the entries filter reads
                // ShowFiles and ShowDirectories. The views are assigned new instances and change
                // notification is raised for them.
                this.setupViews();
            }
        }

        /// <summary>
        /// Defines whether directories will be shown in the ListView.
        /// If true and ShowFiles is also true, an explorer view will be simulated.
        /// </summary>
        public Boolean ShowDirectories {
            get { return _showDirectories; }
            set {

                if (_showDirectories == value)
                    return;

                this._showDirectories = value;
                this.RaisePropertyChanged("ShowDirectories");

                // Rebuilds both views for the same reason as ShowFiles, since the entries filter
                // depends on this flag.
                this.setupViews();
            }
        }

        /// <summary>
        /// Gets or sets the size of the icons in the file column.
        /// </summary>
        /// <remarks>
        /// Default Value is 16
        /// </remarks>
        public int FileIconSize {
            get { return _fileIconSize; }
            set {

                if (_fileIconSize == value)
                    return;

                this._fileIconSize = value;
                this.RaisePropertyChanged("FileIconSize");
            }
        }

        /// <summary>
        /// Gets or sets the size of the icons in the directory column.
        /// </summary>
        /// <remarks>
        /// Default Value is 16
        /// </remarks>
        public int DirectoryIconSize {
            get { return _directoryIconSize; }
            set {

                if (_directoryIconSize == value)
                    return;

                this._directoryIconSize = value;
                this.RaisePropertyChanged("DirectoryIconSize");
            }
        }



        /// <summary>
        /// Gets the DirectoryAccessor.
        /// </summary>
        public IDirectoryAccessor DirectoryAccessor { get { return _directoryAccessor; } }

        /// <summary>
        /// Gets the directories view.
        /// </summary>
        public ICollectionView DirectoriesView { get { return _directoriesView; } }
        /// <summary>
        /// Gets the files and directories view.
        /// </summary>
        public ICollectionView EntriesView { get { return _entriesView; } }



        /// <summary>
        /// Gets the entry collection.
        /// </summary>
        public ObservableCollection<DirectoryEntryViewModelBase> Entries { get { return _entries; } }



        /// <summary>
        /// Gets or sets the currently selected directory
        /// </summary>
        /// <remarks>
        /// Setting this loads the content of the directory.
        /// </remarks>
        public DirectoryEntryViewModelBase SelectedDirectory {
            get { return _selectedDirectory; }
            set {

                //ignore files.
                var directory = value as DirectoryEntryDirectoryViewModel;
                // Files and null are silently rejected, so SelectedDirectory only ever holds a
                // directory view model. Setting it to null never clears it.
                if (directory == null)
                    return;

                //ignore duplicates
                if (_selectedDirectory == value)
                    return;


                // The field is assigned before LoadContent is called. Code that runs during
                // loading and reads SelectedDirectory therefore already sees the new directory.
                _selectedDirectory = value;


                //load its entries
                if (!directory.ContentLoaded)
                    directory.LoadContent();
                RaisePropertyChanged("SelectedDirectory");
                // DirectoryHistory is computed, so it has to be announced together with the
                // selection change.
                RaisePropertyChanged("DirectoryHistory");

            }
        }


        /// <summary>
        /// Any change to the selected entry or one of its ancestors re-raises SelectedFile, so
        /// bindings can pick up renames and content changes.
        /// </summary>
        private void updateSelectedFile(object sender, EventArgs args) {
            this.RaisePropertyChanged("SelectedFile");

        }

        /// <summary>
        /// Gets or sets the currently selected file.
        /// </summary>
        /// <remarks>
        /// Does not change the selected directory.
        /// </remarks>
        public DirectoryEntryViewModelBase SelectedFile {
            get { return _selectedFile; }
            set {

                //ignore duplicates
                if (_selectedFile == value)
                    return;

                //bind the entry changed handler
                var i = _selectedFile;
                // Unhooks from the old selection and its whole parent chain before switching. This
                // keeps event handlers from piling up on entries that are no longer selected.
                while (i != null) {
                    i.Entry.Changed -= updateSelectedFile;
                    i = i.Parent;
                }


                _selectedFile = value;

                i = _selectedFile;
                // Subscribes to the new selection and every ancestor, so a change anywhere on the
                // path refreshes SelectedFile. A null value subscribes nothing.
                while (i != null) {
                    i.Entry.Changed += updateSelectedFile;
                    i = i.Parent;
                }

                //raise property changed, because the interface should update the UI
                RaisePropertyChanged("SelectedFile");
            }
        }

        /// <summary>
        /// Gets the name of the Icon to be displayed when the DirectoryEntry is a Directory and the content is loaded.
        /// </summary>
        public String FolderExpandedIconName { get; set; }

        /// <summary>
        /// Gets the name of the Icon to be displayed when the DirectoryEntry is a Directory and the content is not loaded.
        /// </summary>
        public String FolderCollapsedIconName { get; set; }

        /// <summary>
        /// Gets the name of the Icon to be displayed when the DirectoryEntry is a File and the content is loaded.
        /// </summary>
        public String FileExpandedIconName { get; set; }

        /// <summary>
        /// Gets the name of the Icon to be displayed when the DirectoryEntry is a File and the content is not loaded.
        /// </summary>
        public String FileCollapsedIconName { get; set; }




        internal DirectoryEntryFactory EntryFactory { get { return _dirEntryFactory; } }

        internal Dispatcher Dispatcher { get { return _dispatcher; } }


        /// <summary>
        /// The command called when the Delete Menuitem is clicked
        /// </summary>
        public ICommand DeleteCommand {

            get {
                if (_deleteCommand == null) {
                    // Built lazily on first access and cached afterwards. CanExecute is false
                    // while nothing is selected, so Execute should never reach a null SelectedFile
                    // through normal command routing.
                    _deleteCommand = new RelayCommand((param) => this.SelectedFile.DeleteCommand.Execute(param), (param) => { return (this.SelectedFile == null ? false : this.SelectedFile.DeleteCommand.CanExecute(param)); });

                }
                return _deleteCommand;
            }
        }





        CommandViewModel _delete;
        CommandViewModel _rename;
        CommandViewModel _create;
        CommandViewModel _goUp;
        CommandViewModel _addFile;

        public CommandViewModel Delete { get { return _delete; } }
        public CommandViewModel Rename { get { return _rename; } }
        public CommandViewModel Create { get { return _create; } }
        public CommandViewModel GoUp { get { return _goUp; } }
        public CommandViewModel AddFile { get { return _addFile; } }


        ICommand _deleteCommand;
        ICommand _beforeCreateCallbackCommand;
        public ICommand BeforeCreateCallBackCommand {
            get { return _beforeCreateCallbackCommand; }
            set {
                if (_beforeCreateCallbackCommand == value)
                    return;
                _beforeCreateCallbackCommand = value;
                this.RaisePropertyChanged("BeforeCreateCallBackCommand");
            }
        }

        public String CreateName {
            get { return _createName; }
            set {
                Console.WriteLine("value of createName = " + value);
                if (_createName == value) {
                    return;
                }

                _createName = value;
                this.RaisePropertyChanged("CreateName");
            }
        }

        /// <summary>
        /// This field is readonly and is never assigned in this class, so it stays null.
        /// </summary>
        public readonly EventHandler<ProgressChangedEventArgs> ProgressEventHandler;

        /// <summary>
        /// Sets up views (ListViews)
        /// </summary>
        private void setupViews() {

            // Two separate views are created over the same collection. Each one then keeps its own
            // filter and sort without affecting the other.
            _directoriesView = new CollectionViewSource { Source = this._entries }.View;
            _entriesView = new CollectionViewSource { Source = this._entries }.View;


            _directoriesView.Filter = (o) => {

                if (o is DirectoryEntryDirectoryViewModel) {
                    return true;
                }
                return false;

            };


            _entriesView.Filter = (o) => {

                if (o is DirectoryEntryDirectoryViewModel && this.ShowDirectories) {
                    return true;
                }
                if (o is DirectoryEntryFileViewModel && this.ShowFiles) {
                    return true;
                }

                return false;
            };

            // Sorts by Type first and then by name. This groups directories and files separately,
            // and their order depends on how DirectoryEntryType values compare when descending.
            _entriesView.SortDescriptions.Add(new SortDescription("Type", ListSortDirection.Descending));
            _entriesView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));

            this.RaisePropertyChanged("DirectoriesView");
            this.RaisePropertyChanged("EntriesView");
        }

        /// <summary>
        /// Sets up Commands.
        /// </summary>
        private void setupCommands() {


            this._delete = new CommandViewModel(new RelayCommand((param) => SelectedFile.DeleteCommand.Execute(param)
                                                                , (param) => { return (this.SelectedFile == null ? false : this.SelectedFile.DeleteCommand.CanExecute(param)); }), null, "Delete", 250, "", "");

            // Rename only switches the selected entry into edit mode. The actual rename happens
            // wherever EditMode is handled. CanExecute blocks this for read-only entries and when
            // nothing is selected.
            _rename = new CommandViewModel(new RelayCommand(param => {
                SelectedFile.EditMode = true;
            }, (param) => { return (this.SelectedFile == null ? false : !this.SelectedFile.ReadOnly); }), null, "Rename", 250, "", "");

            _create = new CommandViewModel(new RelayCommand(param => {

                // Accessor calls run on a background thread while holding the accessor lock. The
                // resulting view model is created on the UI thread through BeginInvoke.
                // BeginInvoke does not wait, so the lock is never held while blocking on the UI
                // thread.
                var t = new Thread(() => {


                    lock (_directoryAccessorLock) {
                        // The path is built as Path plus FileName, with "/" in front when Path is
                        // empty, as CreateFile does.
                        _directoryAccessor.ChangeDir((String.IsNullOrEmpty(SelectedDirectory.Path) ? "/" : "") + SelectedDirectory.Path + SelectedDirectory.FileName);
                        DirectoryEntry retEntry;

                        // Creates a folder when directories are shown, and a file otherwise. Both
                        // use the current CreateName.
                        if (_showDirectories) {
                            retEntry = _directoryAccessor.CreateDir(_createName);
                        } else {
                            retEntry = _directoryAccessor.CreateFile(_createName);
                        }

                        if (retEntry != null) {

                            // A newly created file is closed right away. Directories need no
                            // close.
                            if (retEntry.Type != DirectoryEntryType.Directory)
                                _directoryAccessor.CloseFile(retEntry);

                            Dispatcher.BeginInvoke(new Action(() => {
                                //Create the View Model
                                var newEntry = _dirEntryFactory.Create(retEntry, SelectedDirectory as DirectoryEntryDirectoryViewModel);

                                //Notify watchers before renaming the selected item. This causes the previously selected item to not be edited anymore.
                                this.SelectedDirectory.Entry.Update();

                                //make the new Entry the currently selected item.
                                this.SelectedFile = newEntry;  //this raises the OnSelectedFile Event and updates the ui anyway


                            }));

                        }

                    }



                });

                t.Start();


            }), null, "Create", 250, "", "");


            _goUp = new CommandViewModel(new RelayCommand(param => {
                // CanExecute guarantees both a selection and a parent. The setter then ignores the
                // assignment if the parent is not a directory view model.
                SelectedDirectory = SelectedDirectory.Parent;
            }, param => {

                if (this.SelectedDirectory == null)
                    return (false);
                if (this.SelectedDirectory.Parent == null)
                    return (false);

                return (true);

            }), null, "GoUp", 250, "", "");

            _addFile = new CommandViewModel(new RelayCommand(param => {

                if (SelectedDirectory == null)
                    return;

                var dlg = new OpenFileDialog();
                var res = dlg.ShowDialog();
                // A null dialog result or a cancel both end here. The later check is therefore
                // always true-valued at that point.
                if (!res.HasValue)
                    return;

                if (res.Value == false || res == null)
                    return;

                var fileName = dlg.FileName;

                FileStream fstr = null;

                try {

                    var fi = new FileInfo(fileName);

                    fstr = new FileStream(fileName, FileMode.Open, FileAccess.Read);

                    if (fstr == null)
                        return;

                    // Only the bare file name is kept. The new entry takes the local file's name,
                    // without its local folder.
                    fileName = fi.Name;

                } catch (Exception) {
                    return;
                }

                // CreateFile owns the stream from here on and closes it.
                CreateFile(fileName, fstr);

            }), null, "AddFile", 250, "", "");



            // These forward changes on Delete, Create and Rename so that HasCommands is
            // re-evaluated. GoUp and AddFile do not affect it.
            _delete.PropertyChanged += (obj, args) => {
                this.RaisePropertyChanged("HasCommands");
            };

            _create.PropertyChanged += (obj, args) => {
                this.RaisePropertyChanged("HasCommands");
            };

            _rename.PropertyChanged += (obj, args) => {
                this.RaisePropertyChanged("HasCommands");
            };


        }


        /// <summary>
        /// Creates a new explorer.
        /// </summary>
        /// <param name="dispatcher">The dispatcher that is assigned to the UI thread</param>
        /// <param name="directoryAccessor">The IDirectoryAccessor that defines what file system will be used</param>
        public DirectoryAndFileBrowserViewModel(Dispatcher dispatcher, IDirectoryAccessor directoryAccessor) {

            _dispatcher = dispatcher;


            _directoryAccessor = directoryAccessor;

            _dirEntryFactory = new DirectoryEntryFactory(this);

            // The single root node is created from the accessor's root entry with no parent. Its
            // content is loaded eagerly before it is selected.
            _entries.Add(_dirEntryFactory.Create(_directoryAccessor.RootDirEntry, null));

            (_entries[0] as DirectoryEntryDirectoryViewModel).LoadContent();
            // Assigned after LoadContent, so the setter's ContentLoaded check skips a second load.
            SelectedDirectory = _entries[0];




            // Views and commands are created after the root is selected. Any notification raised
            // during that selection fires before these exist.
            this.setupViews();
            this.setupCommands();

        }


        /// <summary>
        /// Creates a new explorer.
        /// </summary>
        /// <param name="dispatcher">The dispatcher that is assigned to the UI thread</param>
        /// <param name="directoryAccessor">The IDirectoryAccessor that defines what file system will be used</param>
        public DirectoryAndFileBrowserViewModel(Dispatcher dispatcher, IDirectoryAccessor directoryAccessor, String folderExpandedIconName, String folderCollapsedIconName, String fileExpandedIconName, String fileCollapsedIconName) {

            _dispatcher = dispatcher;

            this.FolderExpandedIconName = folderExpandedIconName;
            this.FolderCollapsedIconName = folderCollapsedIconName;
            this.FileExpandedIconName = fileExpandedIconName;
            this.FileCollapsedIconName = fileCollapsedIconName;

            
            _directoryAccessor = directoryAccessor;

            _dirEntryFactory = new DirectoryEntryFactory(this);

            _entries.Add(_dirEntryFactory.Create(_directoryAccessor.RootDirEntry, null));

            (_entries[0] as DirectoryEntryDirectoryViewModel).LoadContent();
            SelectedDirectory = _entries[0];




            this.setupViews();
            this.setupCommands();

        }


        /// <summary>
        /// Creates a new file in another thread and adds it to the explorer.
        /// </summary>
        /// <param name="filename">The name of the new file.</param>
        /// <param name="stream">The stream with the file content.</param>
        /// <remarks>
        /// This is done in another thread, because large files could block the UI 
        /// </remarks>
        public void CreateFile(String filename, Stream stream) {

            var t = new Thread(() => {

                lock (_directoryAccessorLock) {

                    var path = "";
                    // A "/" is prepended only when the directory has no Path, as the root's path
                    // separator. Non-root paths are used as they are.
                    if (String.IsNullOrEmpty(SelectedDirectory.Path))
                        path = "/";

                    this._directoryAccessor.ChangeDir(path + SelectedDirectory.Path + SelectedDirectory.FileName);

                    var entry = _directoryAccessor.CreateFile(filename);

                    if (entry == null)
                    {
                        stream.Close();
                        return;
                    }

                    //Write the File
                    if (_directoryAccessor.WriteFile(entry, stream)) {

                        //Notify watchers that the directory content has changed.
                        Dispatcher.BeginInvoke(new Action(() => {
                            this.SelectedDirectory.Entry.Update();
                        }));

                    }

                    //Close the file
                    _directoryAccessor.CloseFile(entry);

                }
                // The stream is closed once the worker is done with it, also where CreateFile
                // returned null.
                stream.Close();
            });

            // The calling thread, usually the UI thread, doesn't wait for the copy.
            t.Start();
        }



        /// <summary>
        /// This is a linear scan with exact, case-sensitive string comparison. It returns the first
        /// match, or null if there is none.
        /// </summary>
        private DirectoryEntryViewModelBase findEntry(ObservableCollection<DirectoryEntryViewModelBase> list, String name) {

            foreach (var entry in list) {
                if (entry.FileName == name) {
                    return (entry);
                }
            }

            return null;
        }


        /// <summary>
        /// Selects this item, expands the folder etc
        /// </summary>
        /// <param name="fileName"></param>
        public void SelectFile(String fileName) {

            // Each path segment is resolved against the children of the previous entry, starting
            // at the root. The root's own name is not part of the segments.
            var paths = _directoryAccessor.SplitPath(fileName);


            if (this.Entries == null)
                return;

            if (this.Entries.Count == 0)
                return;


            var e = this.Entries[0];
            DirectoryEntryViewModelBase prevEntry = null;

            // Stops at the first segment that does not match. In that case e is null and nothing
            // is selected.
            for (int i = 0; e != null && i < paths.Count; i++) {
                //Save the previous Item. Dir or File
                prevEntry = e;

                //Find the next item
                e = findEntry(e.Entries, paths[i]);


                if (e == null)
                    break;

                //Expand if it is a Dir
                if (prevEntry != null && prevEntry.Type == DirectoryEntryType.Directory)
                    (prevEntry as DirectoryEntryDirectoryViewModel).IsExpanded = true;

                // Directories are expanded and loaded while walking, so that the next segment can
                // be found among their entries.
                if (e.Type == DirectoryEntryType.Directory) {
                    (e as DirectoryEntryDirectoryViewModel).IsExpanded = true;
                    (e as DirectoryEntryDirectoryViewModel).LoadContent();
                }


            }

            // When a match is found, the selected directory becomes the parent of the final entry.
            // For a single-segment path, that parent is the root.
            if (e != null) {
                //fix the selected Dir, if neccesary
                if (prevEntry != null)
                    this.SelectedDirectory = prevEntry;

                this.SelectedFile = e;
            }

        }






    }
}
