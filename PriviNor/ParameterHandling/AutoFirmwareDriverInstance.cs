/*
 * Wraps a native CcA2lParameterManager pointer: the constructor gets it from the native create
 * call, and disposing passes it to the native delete call and then clears the field.
 */
using System;
using PriviNor.ParameterHandling;

namespace PriviNor.ParameterHandling
{
    public partial class AutoFirmwareDriverInstance : IDisposable
    {
        #pragma warning disable
        /// <summary>
        /// Pointer owned by this instance, set in the constructor and reset to null once released.
        /// </summary>
        private unsafe CcA2lParameterManager* m_data;
        #pragma warning restore

        public unsafe AutoFirmwareDriverInstance()
        {
            m_data = PriviNor.ParameterHandling.NativeMethods.AutoFirmwareDriverInstance_New();
        }

        private unsafe void DisposeNative()
        {
            PriviNor.ParameterHandling.NativeMethods.AutoFirmwareDriverInstance_Del(m_data);
            // Cleared so the field no longer holds the released address.
            m_data = null;
        }

        private void Destroy()
        {
            DisposeNative();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean disposing)
        {
            // Both branches release the native pointer the same way, whatever the disposing flag.
            if (disposing)
            {
                DisposeNative();
            }
            else
            {
                DisposeNative();
            }
        }

        #region IDisposable overrides

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }
        #endregion
    }
}
