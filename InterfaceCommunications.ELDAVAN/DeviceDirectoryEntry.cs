using brareZa.ViewModels.DirectoryAndFileBrowser.Interfaces;

namespace InterfaceCommunications.ELDAVAN
{
    /// <summary>
    /// A file or directory on the connected VCI. Path is the directory holding it, ending in "/";
    /// the root directory is the entry named "/" with an empty path.
    /// </summary>
    public class DeviceDirectoryEntry : DirectoryEntry
    {
        public static DeviceDirectoryEntry CreateDeviceDirectoryEntry(string name, string path, DirectoryEntryType type)
        {
            return CreateDeviceDirectoryEntry(name, path, type, 0);
        }

        internal static DeviceDirectoryEntry CreateDeviceDirectoryEntry(string name, string path, DirectoryEntryType type, long size)
        {
            return new DeviceDirectoryEntry
            {
                FileName = name,
                DisplayName = name,
                Path = path,
                Type = type,
                Size = size,
                DeleteAble = path.Length > 0,
            };
        }

        /// <summary>
        /// The entry's absolute path on the VCI.
        /// </summary>
        internal string FullPath
        {
            get { return Path + FileName; }
        }
    }
}
