/*
 * Turns accessor results into view models for the browser tree, choosing the subclass by entry
 * type and attaching the given parent.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using brareZa.ViewModels.MVVMBasics;
using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;

namespace brareZa.ViewModels.DirectoryAndFileBrowser.ViewModels
{
    internal class DirectoryEntryFactory
    {
        private DirectoryAndFileBrowserViewModel _baseViewModel;

        public DirectoryEntryFactory(DirectoryAndFileBrowserViewModel baseViewModel)
        {
            _baseViewModel = baseViewModel;
        }

        public DirectoryEntryViewModelBase Create(DirectoryEntry entry, DirectoryEntryViewModelBase parent)
        {
            // Directories get the lazily loading view model; any other type gets the file view
            // model.
            if (entry.Type == DirectoryEntryType.Directory)
            {
                return new DirectoryEntryDirectoryViewModel(_baseViewModel, parent, entry);
                
            }
            return new DirectoryEntryFileViewModel(_baseViewModel, parent, entry);
        }

        public void AddToList(ObservableCollection<DirectoryEntryViewModelBase> toAddTo, DirectoryEntryViewModelBase parent, List<DirectoryEntry> entries)
        {
            // Appends in list order, each with the same parent; an empty list adds nothing.
            foreach (DirectoryEntry entry in entries)
            {
                toAddTo.Add(Create(entry, parent));
            }
        }
    }
}
