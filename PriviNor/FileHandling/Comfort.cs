using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using PriviNor.ConnectionHandling;
using PriviNor.Utilities;

namespace PriviNor.FileHandling
{
	public partial class Comfort : PriviNor.CommandProcessor.Comfort
	{
		internal unsafe NativeComfort* m_data;

		/// <summary>
		/// File commands in one step over the open connection: copying between host and VCI,
		/// and the VCI's resident block-sequencer file.
		/// </summary>
		public unsafe Comfort(Connection connection)
			: base(connection)
		{
			m_data = FileHandlingNativeExternal.NewComfort(connection.NativeHandle);
		}

		private unsafe int Handle
		{
			get { return *(int*)((byte*)m_data + 4); }
		}

		/// <summary>
		/// Copies a file between host and VCI; a VCI path is absolute or relative to "/".
		/// </summary>
		public bool CopyFile(string source, ELDAVANFileLocation sourceLocation, string target, ELDAVANFileLocation targetLocation)
		{
			return FileHandlingNativeExternal.CopyFile(Handle, source, sourceLocation, target, targetLocation);
		}

		public bool IsResidentBSSupported
		{
			get { return FileHandlingNativeExternal.IsResidentBSSupported(Handle); }
		}

		/// <summary>
		/// The name of the VCI's resident block-sequencer file; empty when it has none.
		/// </summary>
		public string ResidentBSFileName
		{
			get { return FileHandlingNativeExternal.GetResidentBSFileName(Handle); }
		}

		/// <summary>
		/// The user's information stored with the resident block-sequencer file.
		/// </summary>
		public string ResidentBSUserInformation
		{
			get { return FileHandlingNativeExternal.GetResidentBSUserInformation(Handle); }
		}

		/// <summary>
		/// Makes a host's block-sequencer file the VCI's resident one, stored in its flash or in
		/// its file system; the user information is replaced when given (not null).
		/// </summary>
		public bool StoreResidentBSFile(string hostFile, bool toFlash, string userInformation)
		{
			return FileHandlingNativeExternal.StoreResidentBSFile(Handle, hostFile, toFlash, userInformation);
		}

		public bool DeleteResidentBSFile(string name)
		{
			return FileHandlingNativeExternal.DeleteResidentBSFile(Handle, name);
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
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				// The finally disposes the CommandProcessor Comfort base even when releasing this
				// class's native data throws.
				try
				{
					this.ReleaseManaged();
					return;
				}
				finally
				{
					base.Dispose(true);
				}
			}
			try
			{
				this.ReleaseNative();
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}
