/*
 * Checks the ComParam field wrappers. Small subclasses reach the element indexer so a test can
 * write elements. ParamActLen is then checked to follow the highest index written. A native byte
 * field is also built with a maximum length and no data pointer, and both the byte and long
 * wrappers must read it as empty.
 */
using System;
using System.Runtime.InteropServices;
using Calrito.PDUAPI.Interface;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The wrapper of the native D-PDU API (Calrito.PDUAPI.Interface): its ComParam fields.
    /// </summary>
    public class PduApiInterfaceTests
    {
        sealed class ByteField : ComParamByteField
        {
            internal ByteField() : base(1, T_PDU_PC.PDU_PC_TIMING, 4) { }
            /// <summary>
            /// This gives the test access to the base indexer, which the test reaches only through
            /// the subclass.
            /// </summary>
            internal void Set(int index, byte value) { this[index] = value; }
        }

        sealed class LongField : ComParamLongField
        {
            internal LongField() : base(1, T_PDU_PC.PDU_PC_TIMING, 4) { }
            internal void Set(int index, uint value) { this[index] = value; }
        }

        [Fact]
        public void FieldsHoldTheElementsWrittenAndTakeAnEmptyNativeField()
        {
            ByteField bytes = new ByteField();
            bytes.Set(0, 0x10);
            Assert.Equal(1u, bytes.ParamActLen);
            LongField longs = new LongField();
            // Writing only index 2 gives ParamActLen 3: the length is the highest index plus one,
            // not the number of elements written.
            longs.Set(2, 7);
            Assert.Equal(3u, longs.ParamActLen);

            // an empty field without a data pointer, as the wrapper writes one for a null array
            IntPtr native = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PDU_PARAM_BYTEFIELD_DATA)));
            try
            {
                // Only ParamMaxLen is set, so the data pointer stays zero. fDeleteOld is false
                // because the freshly allocated block holds no structure to free.
                Marshal.StructureToPtr(new PDU_PARAM_BYTEFIELD_DATA { ParamMaxLen = 4 }, native, false);
                Assert.Equal(0u, new ComParamByteField(1, T_PDU_PC.PDU_PC_TIMING, native).ParamActLen);
                Assert.Equal(0u, new ComParamLongField(1, T_PDU_PC.PDU_PC_TIMING, native).ParamActLen);
            }
            finally
            {
                // The unmanaged block is freed even when an assertion fails.
                Marshal.FreeHGlobal(native);
            }
        }
    }
}
