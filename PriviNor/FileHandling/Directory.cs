namespace PriviNor.FileHandling
{
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class Directory : FileSystemEntry
    {
        internal unsafe NativeDirectory* m_data;

        internal unsafe Directory(NativeFileSystemEntry* data)
            : base(data)
        {
            m_data = (NativeDirectory*)data;
        }

        /// <summary>
        /// The entry's native object belongs to FileSystemEntry, which frees it.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            m_data = null;
        }

        private void ReleaseManaged()
        {
            ReleaseNative();
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The finally still runs base.Dispose(true) if ReleaseManaged throws, so the
                // FileSystemEntry base is disposed as well.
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
            // When disposing is false, this releases native data only, then disposes the base
            // with false.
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
