/*
 * Leaf view model for a file: it has no children, and when its entry reports a change it re-reads
 * names and icons via init and raises Size, FileName and DisplayName.
 */
using System;
using brareZa.ViewModels.MVVMBasics;
using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;

namespace brareZa.ViewModels.DirectoryAndFileBrowser.ViewModels
{
    public class DirectoryEntryFileViewModel: DirectoryEntryViewModelBase
    {
        public DirectoryEntryFileViewModel(DirectoryAndFileBrowserViewModel baseViewModel, DirectoryEntryViewModelBase parent, DirectoryEntry entry):
            base(baseViewModel, parent, entry)
        {
            entry.Changed += new EventHandler(delegate(object obj, EventArgs e)
            {
                init(entry);
                RaisePropertyChanged("Size");
                RaisePropertyChanged("FileName");
                RaisePropertyChanged("DisplayName");

            });
        }
    }
}
