using System;

namespace PriviNor.ConnectionHandling
{
	public partial class IConnectionObserverWaiter : IDisposable
	{
		#region Internal Stuff
		private unsafe NativeObserverWaiter* m_data;
		#endregion

		#region Ctor, Dtor ...

		/// <summary>
		/// A waiter on the observations of the given observer.
		/// </summary>
		public unsafe IConnectionObserverWaiter(ConnectionObserver observer)
		{
			m_data = ConnectionHandlingNativeExternal.NewObserverWaiter(*(int*)((byte*)observer.m_data + 4));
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
			// The explicit path reaches DisposeNative through DisposeUnsafe, and the finalizer
			// path calls it directly. Either way the native handle is released.
			if (disposing)
			{
				// Dispose managed resources
				DisposeUnsafe();
			}
			else
			{
				// No call to dispose at files end without use->dispose.
				DisposeNative();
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
