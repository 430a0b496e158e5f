namespace PriviNor.FileHandling
{
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class File : FileSystemEntry
    {
        internal unsafe NativeFile* m_data;

        private void ReleaseManaged()
        {
            ReleaseNative();
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                // If ReleaseManaged throws, the finally still hands disposal on to FileSystemEntry
                // with true.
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
            // When A_0 is false, this frees this file's native data before disposing the base with
            // false.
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
