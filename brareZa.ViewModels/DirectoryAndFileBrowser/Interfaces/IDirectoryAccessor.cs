using System;
using System.Collections.Generic;
using System.IO;

namespace brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces
{
    public enum DirectoryEntryType
    {
        File,
        Directory
    }

    /// <summary>
    /// Keeps a current directory that state is tied to; callers change directory and then work on
    /// plain names, so the steps must be kept together.
    /// </summary>
    public interface IDirectoryAccessor
    {
        /// <summary>
        /// read all entries in the current directory
        /// </summary>
        /// <returns>list with the FilesystemEntry objects of the current directory</returns>
        List<DirectoryEntry> ReadEntries();

        /// <summary>
        /// Absolute Path to the current dir  
        /// </summary>
        String RootDir { get; }

        /// <summary>
        /// Entry of the current dir  
        /// </summary>
        DirectoryEntry RootDirEntry { get; }

        /// <summary>
        /// changes the name of the given DirectoryEntry
        /// </summary>
        /// <param name="entry">entry to change</param>
        /// <param name="newName">new name for the DirectoryEntry</param>
        /// <returns>true if successful</returns>
        bool ChangeName(DirectoryEntry entry, string newName);

        /// <summary>
        /// creates a new file in the current dir
        /// </summary>
        /// <param name="name">name of the new file</param>
        /// <returns>new DirectoryEntry of the created file</returns>
        DirectoryEntry CreateFile(string name);
        
        /// <summary>
        /// deletes the given file
        /// </summary>
        /// <param name="name">name of the file in the current dir</param>
        /// <returns>true if successful</returns>
        bool DeleteFile(string name);

        /// <summary>
        /// opens the given DriectoryEntry for reading
        /// </summary>
        /// <param name="entry">entry to open</param>
        /// <returns>Stream for reading the file or null if it couldnt be opened</returns>
        Stream OpenFile(DirectoryEntry entry);

        /// <summary>
        /// writes to the given File
        /// </summary>
        /// <param name="file">file to write to</param>
        /// <param name="toWrite">stream of the data to be written</param>
        /// <returns>true if successful</returns>
        bool WriteFile(DirectoryEntry file, Stream toWrite);

        ///<summary>
        /// closes the given file
        /// </summary>
        /// <param name="entry">entry to close</param>
        /// <returns>true if successful</returns>
        bool CloseFile(DirectoryEntry entry);
        

        /// <summary>
        /// deletes the given directory in the current directory
        /// </summary>
        /// <param name="name">name of the directory to be deleted</param>
        /// <returns>true if successful</returns>
        bool DeleteDir(string name);

        /// <summary>
        /// creates a new directory in the current directory
        /// </summary>
        /// <param name="name">name of the new directory</param>
        /// <returns>DirectoryEntry describing the new directory</returns>
        DirectoryEntry CreateDir(string name);

        /// <summary>
        /// changes to the specified directory
        /// </summary>
        /// <param name="name">path of the new Dir</param>
        /// <returns>true if successful</returns>
        bool ChangeDir(string name);


        /// <summary>
        /// This pair of calls saves the current directory and sets it back later.
        /// </summary>
        void SaveCurrentDir();

        void RestoreCurrentDir();

        List<string> SplitPath(string path);

    }
}
