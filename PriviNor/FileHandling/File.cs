namespace PriviNor.FileHandling
{
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class File : FileSystemEntry
    {
        internal unsafe NativeFile* m_data;

        internal unsafe File(NativeFileSystemEntry* data)
            : base(data)
        {
            m_data = (NativeFile*)data;
        }

        /// <summary>
        /// Reads up to count bytes of an open file into buffer; returns how many it read.
        /// </summary>
        public int Read(byte[] buffer, int count)
        {
            return FileHandlingNativeExternal.Read(Handle, buffer, count);
        }

        /// <summary>
        /// Writes count bytes of buffer to a file open for writing; returns how many it wrote.
        /// </summary>
        public int Write(byte[] buffer, int count)
        {
            return FileHandlingNativeExternal.Write(Handle, buffer, count);
        }

        /// <summary>
        /// Closes the file; what was written is then in the VCI's file system.
        /// </summary>
        public bool Close()
        {
            return FileHandlingNativeExternal.Close(Handle);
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
            // When disposing is false, this frees this file's native data before disposing the
            // base with false.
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
