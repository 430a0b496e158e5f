// Stand-in (stubs/privinor): the native file handling of the ELDAVAN library that
// PriviNor.FileHandling wraps: the file system of a connected stand-in VCI ("/"-separated paths,
// a current directory per file handling), its open files, copying between host and VCI, and the
// resident block-sequencer file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PriviNor.ConnectionHandling;
using PriviNor.Utilities;

namespace PriviNor.FileHandling
{
    internal class SimFileHandling
    {
        internal int Connection;
        internal string Current = "/";

        internal SimVci Vci { get { return ConnectionHandlingNativeExternal.ConnectedVci(Connection); } }

        /// <summary>
        /// The absolute path of a name, relative to the current directory unless it starts with "/".
        /// </summary>
        internal string Resolve(string name)
        {
            List<string> parts = new List<string>();
            foreach (string part in ((name.StartsWith("/") ? "" : Current + "/") + name).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (part == "..")
                {
                    if (parts.Count > 0) parts.RemoveAt(parts.Count - 1);
                }
                else if (part != ".")
                {
                    parts.Add(part);
                }
            }
            return "/" + string.Join("/", parts.ToArray());
        }
    }

    /// <summary>
    /// An entry as ReadDirectory reports it; an open file keeps its content until it is closed.
    /// </summary>
    internal class SimEntry
    {
        internal SimVci Vci;
        internal string Path;
        internal MemoryStream Content;
        internal bool Writable;
    }

    internal static class FileHandlingNativeExternal
    {
        internal static unsafe void DeleteObject(void* data)
        {
            NativeObjects.Delete(data);
        }

        internal static unsafe NativeFileHandling* NewFileHandling(int connection)
        {
            ConnectionHandlingNativeExternal.ConnectedVci(connection);
            return NativeObjects.New<NativeFileHandling>(new SimFileHandling { Connection = connection }, 4);
        }

        internal static unsafe NativeFileEcuHandling* NewFileEcuHandling(int connection)
        {
            return NativeObjects.New<NativeFileEcuHandling>(new SimFileHandling { Connection = connection }, 4);
        }

        internal static unsafe NativeComfort* NewComfort(int connection)
        {
            return NativeObjects.New<NativeComfort>(new SimFileHandling { Connection = connection }, 4);
        }

        internal static unsafe NativeFileSystemEntry* NewEntry(SimVci vci, string path)
        {
            return NativeObjects.New<NativeFileSystemEntry>(new SimEntry { Vci = vci, Path = path }, 4);
        }

        internal static string GetCurrentDirectory(int handle)
        {
            return NativeObjects.Get<SimFileHandling>(handle).Current;
        }

        internal static bool ChangeDirectory(int handle, string path)
        {
            SimFileHandling files = NativeObjects.Get<SimFileHandling>(handle);
            string target = files.Resolve(path);
            SimVci vci = files.Vci;
            lock (vci.Lock)
            {
                if (!vci.Directories.Contains(target))
                {
                    return false;
                }
            }
            files.Current = target;
            return true;
        }

        /// <summary>
        /// The entries of the current directory: its subdirectories, then its files.
        /// </summary>
        internal static unsafe List<IntPtr> ReadDirectory(int handle)
        {
            SimFileHandling files = NativeObjects.Get<SimFileHandling>(handle);
            SimVci vci = files.Vci;
            string prefix = files.Current == "/" ? "/" : files.Current + "/";
            List<string> paths;
            lock (vci.Lock)
            {
                Func<string, bool> inCurrent = p => p.Length > prefix.Length && p.StartsWith(prefix, StringComparison.Ordinal) && p.IndexOf('/', prefix.Length) < 0;
                paths = vci.Directories.Where(inCurrent).Concat(vci.Files.Keys.Where(inCurrent).OrderBy(p => p, StringComparer.Ordinal)).ToList();
            }
            return paths.Select(p => (IntPtr)NewEntry(vci, p)).ToList();
        }

        internal static string EntryName(int entry)
        {
            string path = NativeObjects.Get<SimEntry>(entry).Path;
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        internal static uint EntrySize(int entry)
        {
            SimEntry e = NativeObjects.Get<SimEntry>(entry);
            lock (e.Vci.Lock)
            {
                byte[] content;
                return e.Vci.Files.TryGetValue(e.Path, out content) ? (uint)content.Length : 0u;
            }
        }

        internal static bool IsDirectory(int entry)
        {
            SimEntry e = NativeObjects.Get<SimEntry>(entry);
            lock (e.Vci.Lock)
            {
                return e.Vci.Directories.Contains(e.Path);
            }
        }

        internal static unsafe NativeFileSystemEntry* CreateDirectory(int handle, string name)
        {
            SimFileHandling files = NativeObjects.Get<SimFileHandling>(handle);
            string path = files.Resolve(name);
            SimVci vci = files.Vci;
            lock (vci.Lock)
            {
                if (!vci.Directories.Contains(Parent(path)) || vci.Directories.Contains(path) || vci.Files.ContainsKey(path))
                {
                    return null;
                }
                vci.Directories.Add(path);
            }
            return NewEntry(vci, path);
        }

        /// <summary>
        /// Opens a file as fopen does: read ("r"), write ("w", emptied or created), append ("a"),
        /// and the same with update ("r+", "w+", "a+"). Null when it can't be opened.
        /// </summary>
        internal static unsafe NativeFileSystemEntry* OpenFile(int handle, string name, FileMode mode)
        {
            SimFileHandling files = NativeObjects.Get<SimFileHandling>(handle);
            string path = files.Resolve(name);
            SimVci vci = files.Vci;
            MemoryStream content = new MemoryStream();
            lock (vci.Lock)
            {
                byte[] old;
                bool exists = vci.Files.TryGetValue(path, out old);
                bool create = mode != FileMode.FILEMODE_READ && mode != FileMode.FILEMODE_READ_UPDATE;
                if ((!exists && !create) || !vci.Directories.Contains(Parent(path)) || vci.Directories.Contains(path))
                {
                    return null;
                }
                if (exists && mode != FileMode.FILEMODE_WRITE && mode != FileMode.FILEMODE_WRITE_UPDATE)
                {
                    content.Write(old, 0, old.Length);
                }
                if (mode != FileMode.FILEMODE_APPEND && mode != FileMode.FILEMODE_APPEND_UPDATE)
                {
                    content.Position = 0;
                }
                if (create)
                {
                    vci.Files[path] = content.ToArray();
                }
            }
            NativeFileSystemEntry* data = NewEntry(vci, path);
            SimEntry entry = NativeObjects.Get<SimEntry>(data, 4);
            entry.Content = content;
            entry.Writable = mode != FileMode.FILEMODE_READ;
            return data;
        }

        internal static int Read(int entry, byte[] buffer, int count)
        {
            SimEntry e = OpenEntry(entry);
            return e.Content.Read(buffer, 0, count);
        }

        internal static int Write(int entry, byte[] buffer, int count)
        {
            SimEntry e = OpenEntry(entry);
            if (!e.Writable)
            {
                return 0;
            }
            e.Content.Write(buffer, 0, count);
            return count;
        }

        /// <summary>
        /// Closes an open file; what was written reaches the VCI's file system.
        /// </summary>
        internal static bool Close(int entry)
        {
            SimEntry e = NativeObjects.Get<SimEntry>(entry);
            if (e.Content == null)
            {
                return false;
            }
            if (e.Writable)
            {
                lock (e.Vci.Lock)
                {
                    e.Vci.Files[e.Path] = e.Content.ToArray();
                }
            }
            e.Content = null;
            return true;
        }

        static SimEntry OpenEntry(int entry)
        {
            SimEntry e = NativeObjects.Get<SimEntry>(entry);
            if (e.Content == null)
            {
                throw new InvalidOperationException(e.Path + " is not open.");
            }
            return e;
        }

        internal static bool DeleteFile(int handle, string name)
        {
            SimFileHandling files = NativeObjects.Get<SimFileHandling>(handle);
            SimVci vci = files.Vci;
            lock (vci.Lock)
            {
                return vci.Files.Remove(files.Resolve(name));
            }
        }

        /// <summary>
        /// Deletes an empty directory.
        /// </summary>
        internal static bool DeleteDirectory(int handle, string name)
        {
            SimFileHandling files = NativeObjects.Get<SimFileHandling>(handle);
            string path = files.Resolve(name);
            SimVci vci = files.Vci;
            lock (vci.Lock)
            {
                bool empty = !vci.Directories.Concat(vci.Files.Keys).Any(p => p.StartsWith(path + "/", StringComparison.Ordinal));
                return path != "/" && empty && vci.Directories.Remove(path);
            }
        }

        /// <summary>
        /// Renames a file or a directory (with everything in it) within its directory.
        /// </summary>
        internal static bool Rename(int handle, string name, string newName)
        {
            SimFileHandling files = NativeObjects.Get<SimFileHandling>(handle);
            string path = files.Resolve(name);
            string target = Parent(path).TrimEnd('/') + "/" + newName;
            SimVci vci = files.Vci;
            lock (vci.Lock)
            {
                if (newName.Contains("/") || path == "/" || vci.Directories.Contains(target) || vci.Files.ContainsKey(target))
                {
                    return false;
                }
                byte[] content;
                if (vci.Files.TryGetValue(path, out content))
                {
                    vci.Files.Remove(path);
                    vci.Files[target] = content;
                    return true;
                }
                if (!vci.Directories.Contains(path))
                {
                    return false;
                }
                Func<string, string> move = p => (p == path || p.StartsWith(path + "/", StringComparison.Ordinal)) ? target + p.Substring(path.Length) : p;
                List<string> directories = vci.Directories.Select(move).ToList();
                vci.Directories.Clear();
                directories.ForEach(d => vci.Directories.Add(d));
                foreach (KeyValuePair<string, byte[]> file in vci.Files.ToList())
                {
                    vci.Files.Remove(file.Key);
                    vci.Files[move(file.Key)] = file.Value;
                }
                return true;
            }
        }

        /// <summary>
        /// Copies a file between the host and the VCI (or within one of them).
        /// </summary>
        internal static bool CopyFile(int handle, string source, ELDAVANFileLocation sourceLocation, string target, ELDAVANFileLocation targetLocation)
        {
            SimFileHandling files = NativeObjects.Get<SimFileHandling>(handle);
            byte[] content;
            if (sourceLocation == ELDAVANFileLocation.ELDAVAN_FILE_LOCATION_HOST)
            {
                if (!System.IO.File.Exists(source))
                {
                    return false;
                }
                content = System.IO.File.ReadAllBytes(source);
            }
            else
            {
                SimVci vci = files.Vci;
                lock (vci.Lock)
                {
                    if (!vci.Files.TryGetValue(files.Resolve(source), out content))
                    {
                        return false;
                    }
                }
            }
            if (targetLocation == ELDAVANFileLocation.ELDAVAN_FILE_LOCATION_HOST)
            {
                System.IO.File.WriteAllBytes(target, content);
                return true;
            }
            SimVci targetVci = files.Vci;
            string path = files.Resolve(target);
            lock (targetVci.Lock)
            {
                if (!targetVci.Directories.Contains(Parent(path)) || targetVci.Directories.Contains(path))
                {
                    return false;
                }
                targetVci.Files[path] = content;
            }
            return true;
        }

        static string Parent(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash <= 0 ? "/" : path.Substring(0, slash);
        }

        internal static bool IsResidentBSSupported(int handle)
        {
            return NativeObjects.Get<SimFileHandling>(handle).Vci.ResidentBSSupported;
        }

        internal static string GetResidentBSFileName(int handle)
        {
            return NativeObjects.Get<SimFileHandling>(handle).Vci.ResidentBSFile;
        }

        internal static string GetResidentBSUserInformation(int handle)
        {
            return NativeObjects.Get<SimFileHandling>(handle).Vci.ResidentBSInfo;
        }

        /// <summary>
        /// Stores a host's block-sequencer file as the VCI's resident one: in its flash, or in its
        /// file system's root. The user information is set when given.
        /// </summary>
        internal static bool StoreResidentBSFile(int handle, string hostFile, bool toFlash, string userInformation)
        {
            SimFileHandling files = NativeObjects.Get<SimFileHandling>(handle);
            SimVci vci = files.Vci;
            if (!vci.ResidentBSSupported || !System.IO.File.Exists(hostFile))
            {
                return false;
            }
            string name = Path.GetFileName(hostFile);
            byte[] content = System.IO.File.ReadAllBytes(hostFile);
            lock (vci.Lock)
            {
                if (!toFlash)
                {
                    vci.Files["/" + name] = content;
                }
                vci.ResidentBSFile = name;
                if (userInformation != null)
                {
                    vci.ResidentBSInfo = userInformation;
                }
            }
            return true;
        }

        internal static bool DeleteResidentBSFile(int handle, string name)
        {
            SimVci vci = NativeObjects.Get<SimFileHandling>(handle).Vci;
            lock (vci.Lock)
            {
                if (string.IsNullOrEmpty(name) || name != vci.ResidentBSFile)
                {
                    return false;
                }
                vci.Files.Remove("/" + name);
                vci.ResidentBSFile = "";
                vci.ResidentBSInfo = "";
            }
            return true;
        }
    }
}
