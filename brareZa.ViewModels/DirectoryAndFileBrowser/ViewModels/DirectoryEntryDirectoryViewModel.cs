/*
 * Directory node that loads its children lazily. LoadContent moves the shared directory accessor
 * to this directory on a worker thread, under the root's accessor lock, and reads its entries. It
 * waits for that thread, then wraps each entry into Entries through the root's EntryFactory and
 * queues property notifications on the UI dispatcher. When the underlying entry reports a change,
 * the loaded children are dropped and read again.
 */
using System;
using System.Collections.Generic;
using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;

namespace brareZa.ViewModels.DirectoryAndFileBrowser.ViewModels
{
    public class DirectoryEntryDirectoryViewModel: DirectoryEntryViewModelBase
    {
        bool _contentLoaded;
        
        
        /// <summary>
        /// Expansion state for a tree. It also raises IconName, because IconName picks the expanded
        /// or collapsed icon from this same field.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (_isExpanded==value)
                {
                    return;
                }
                _isExpanded = value;

                RaisePropertyChanged("IsExpanded");
                RaisePropertyChanged("IconName");
            }
        }



        /// <summary>
        /// Files count as loaded since they have no children. For directories it turns true once
        /// LoadContent has started.
        /// </summary>
        public bool ContentLoaded{
            get
            {
                if(Type!= DirectoryEntryType.Directory)
                {
                    return true;
                }
                return _contentLoaded;
            }
        }
        


        public DirectoryEntryDirectoryViewModel(DirectoryAndFileBrowserViewModel baseViewModel, DirectoryEntryViewModelBase parent, DirectoryEntry entry):
            base(baseViewModel, parent, entry)
        {
            // On change, the reset flag and cleared list let LoadContent read the directory afresh
            // at once. init then re-reads names and icons from the entry before the notifications
            // go out.
            entry.Changed += new EventHandler(delegate(object obj, EventArgs e)
            {
                _contentLoaded = false;
                _entries.Clear();
                LoadContent();

                init(entry);
                RaisePropertyChanged("Size");
                RaisePropertyChanged("FileName");
                RaisePropertyChanged("DisplayName");
                _baseViewModel.RaisePropertyChanged("DirectoryHistory");

            });
        }

        public void LoadContent()
        {
            // The flag is set before reading, so only the first call after a reset reads anything.
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            System.Console.WriteLine("loading content of : "+FileName);

            List<DirectoryEntry> entries = new List<DirectoryEntry>();
            System.Threading.Thread t = new System.Threading.Thread(
                            new System.Threading.ThreadStart(delegate()
                            {
                                lock(_baseViewModel._directoryAccessorLock)
                                {
                                    // Top-level entries have no Path, so the name alone is the
                                    // target. Otherwise, e.g. Path "/home" and FileName "docs"
                                    // give "/home/docs".
                                    if (string.IsNullOrEmpty(Entry.Path))
                                    {
                                        _baseViewModel.DirectoryAccessor.ChangeDir(Entry.FileName);
                                    }
                                    else
                                    {
                                        _baseViewModel.DirectoryAccessor.ChangeDir(Entry.Path + "/" + Entry.FileName);
                                    }

                                    entries = _baseViewModel.DirectoryAccessor.ReadEntries();
                                }
                            })
                        );
            t.Start();
            // Join makes the method wait for the read, so entries is filled before it is wrapped
            // below.
            t.Join();


            _baseViewModel.EntryFactory.AddToList(_entries, this, entries);

            _baseViewModel.Dispatcher.BeginInvoke(new System.Action(delegate()
            {
                RaisePropertyChanged("Entries");
                RaisePropertyChanged("EntriesView");
                RaisePropertyChanged("DirectoryView");
                RaisePropertyChanged("ContentLoaded");
            }));
        }
    }
}
