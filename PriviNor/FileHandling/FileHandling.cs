using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using PriviNor.ConnectionHandling;

namespace PriviNor.FileHandling
{
	public partial class FileHandling : IDisposable
	{
		private unsafe NativeFileHandling* m_data;

		/// <summary>
		/// The file system of the VCI the open connection leads to, with a current directory
		/// that starts at "/".
		/// </summary>
		public unsafe FileHandling(Connection connection)
		{
			m_data = FileHandlingNativeExternal.NewFileHandling(connection.NativeHandle);
		}

		private unsafe int Handle
		{
			get { return *(int*)((byte*)m_data + 4); }
		}

		/// <summary>
		/// The absolute path of the current directory, "/"-separated.
		/// </summary>
		public string CurrentDirectory
		{
			get { return FileHandlingNativeExternal.GetCurrentDirectory(Handle); }
		}

		/// <summary>
		/// Changes to a directory given absolutely or relative to the current one.
		/// </summary>
		public bool ChangeDirectory(string path)
		{
			return FileHandlingNativeExternal.ChangeDirectory(Handle, path);
		}

		/// <summary>
		/// The directories and files in the current directory.
		/// </summary>
		public unsafe List<FileSystemEntry> ReadDirectory()
		{
			List<FileSystemEntry> entries = new List<FileSystemEntry>();
			foreach (IntPtr entry in FileHandlingNativeExternal.ReadDirectory(Handle))
			{
				NativeFileSystemEntry* data = (NativeFileSystemEntry*)entry;
				entries.Add(FileHandlingNativeExternal.IsDirectory(*(int*)((byte*)data + 4)) ? (FileSystemEntry)new Directory(data) : new File(data));
			}
			return entries;
		}

		/// <summary>
		/// Creates a directory in the current directory; null if it can't.
		/// </summary>
		public unsafe Directory CreateDirectory(string name)
		{
			NativeFileSystemEntry* data = FileHandlingNativeExternal.CreateDirectory(Handle, name);
			return (data == null) ? null : new Directory(data);
		}

		/// <summary>
		/// Opens a file of the current directory; null if it can't.
		/// </summary>
		public unsafe File OpenFile(string name, FileMode mode)
		{
			NativeFileSystemEntry* data = FileHandlingNativeExternal.OpenFile(Handle, name, mode);
			return (data == null) ? null : new File(data);
		}

		/// <summary>
		/// Creates (or empties) a file of the current directory and opens it for writing.
		/// </summary>
		public File CreateFile(string name)
		{
			return OpenFile(name, FileMode.FILEMODE_WRITE);
		}

		public bool DeleteFile(string name)
		{
			return FileHandlingNativeExternal.DeleteFile(Handle, name);
		}

		/// <summary>
		/// Deletes an empty directory.
		/// </summary>
		public bool DeleteDirectory(string name)
		{
			return FileHandlingNativeExternal.DeleteDirectory(Handle, name);
		}

		/// <summary>
		/// Renames a file or directory within its directory.
		/// </summary>
		public bool Rename(string name, string newName)
		{
			return FileHandlingNativeExternal.Rename(Handle, name, newName);
		}

		private unsafe void ReleaseNative()
		{
			FileHandlingNativeExternal.DeleteObject(m_data);
			m_data = null;
		}

		private void ReleaseManaged()
		{
			this.ReleaseNative();
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both branches end in ReleaseNative; disposing only decides whether the call goes
			// through ReleaseManaged.
			if (disposing)
			{
				this.ReleaseManaged();
				return;
			}
			this.ReleaseNative();
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
