using System;
using System.ComponentModel;
namespace brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces {
    /// <summary>
    /// Represents a file or folder.
    /// </summary>
    public abstract class DirectoryEntry {

        /// <summary>
        /// Fires when the DirectoryEntry has changed.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Whether this is readonly.
        /// </summary>
        public virtual bool ReadOnly { get; protected set; }

        /// <summary>
        /// This determines whether a user can delete this.
        /// </summary>
        public virtual bool DeleteAble { get; protected set; }

        /// <summary>
        /// The name (or path) of this file or folder.
        /// </summary>
        public virtual string FileName { get; protected set; }

        /// <summary>
        /// The display name of this.
        /// </summary>
        public virtual string DisplayName { get; protected set; }

        /// <summary>
        /// The type of this (file or folder).
        /// </summary>
        public virtual DirectoryEntryType Type { get; protected set; }

        /// <summary>
        /// The number of bytes this file contains.
        /// </summary>
        public virtual long Size { get; protected set; }

        /// <summary>
        /// The last modified date.
        /// </summary>
        public virtual DateTime? Date { get; protected set; }

        /// <summary>
        /// The path this is contained in.
        /// </summary>
        public virtual String Path { get; protected set; }

        /// <summary>
        /// Gets the name of the Icon to be displayed when this DirectoryEntry is a Directory and the content is loaded.
        /// If this is a file this value is null.
        /// </summary>
        public virtual String ExpandedIconName { get; protected set; }

        /// <summary>
        /// Gets the name of the Icon to be displayed when this DirectoryEntry is a Directory and the content is not loaded.
        /// If this is a file this value is null.
        /// </summary>
        public virtual String CollapsedIconName { get; protected set; }

        /// <summary>
        /// Contains internal data from the original file system.
        /// </summary>
        public virtual Object InternalData { get; protected set; }

        /// <summary>
        /// Notifies listeners that this entry has changed.
        /// </summary>
        public virtual void Update() {
            // Raised synchronously on the calling thread. Callers that update bound collections in
            // response should call this on the UI thread, as the browser does through its
            // dispatcher. With no subscribers this does nothing.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

    }
}
