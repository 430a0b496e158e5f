using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace PriviNor.FileHandling
{
	public partial class Comfort : PriviNor.CommandProcessor.Comfort
	{
		internal unsafe NativeComfort* m_data;

		private void ReleaseManaged()
		{
			this.ReleaseNative();
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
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
