/*
 * Wraps one native entry from FileHandling's ReadDirectory, CreateDirectory or OpenFile; Directory
 * and File derive from it and leave freeing the native object to it. Name and Size query native
 * code through a handle read from that object, so both work only until Dispose.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace PriviNor.FileHandling
{
	public partial class FileSystemEntry : IDisposable
	{
		private unsafe NativeFileSystemEntry* m_data;

		internal unsafe FileSystemEntry(NativeFileSystemEntry* data)
		{
			m_data = data;
		}

		internal unsafe int Handle
		{
			// The handle is the int 4 bytes into the native object; after Dispose m_data is null.
			get { return *(int*)((byte*)m_data + 4); }
		}

		/// <summary>
		/// The entry's name in its directory.
		/// </summary>
		public string Name
		{
			get { return FileHandlingNativeExternal.EntryName(Handle); }
		}

		/// <summary>
		/// The size in bytes of a file; 0 for a directory.
		/// </summary>
		public uint Size
		{
			get { return FileHandlingNativeExternal.EntrySize(Handle); }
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
