using System;
using PriviNor.Utilities;

namespace PriviNor.ConnectionHandling
{
	public partial class AutoConnection : IDisposable
	{
		#region Internal Stuff
		private unsafe NativeAutoConnection* m_data;
		#endregion

		#region Ctor, Dtor ...

		/// <summary>
		/// Connects automatically to the VCI that the selector picks.
		/// </summary>
		public unsafe AutoConnection(ComfortDeviceSelector selector)
		{
			m_data = ConnectionHandlingNativeExternal.NewAutoConnection(*(int*)((byte*)selector.m_data + 4));
		}

		private unsafe void DisposeNative()
		{
			ConnectionHandlingNativeExternal.DeleteObject(m_data);
			m_data = null;
		}

		#region NativeMethods

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose(System.Boolean disposing)
		{
			// Both branches end in DisposeNative, so the native handle is released whether
			// disposal is explicit or comes from finalization.
			if (disposing)
			{
				// Dispose managed resources
				DisposeUnsafe();
			}
			else
			{
				// No call to dispose at files end without use->dispose.
				DisposeUnsafe();
			}
		}

		/// <summary>
		/// Security wrapper for the native dispose only container.
		/// </summary>
		private unsafe void DisposeUnsafe()
		{
			// Dispose unmanaged resources
			DisposeNative();
		}
		#endregion

		/// <summary>
		/// Freisetzen aller verwendeten Ressourcen.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Skips finalization once the handle has been released explicitly.
			System.GC.SuppressFinalize(this);
		}
		#endregion

	}
}
