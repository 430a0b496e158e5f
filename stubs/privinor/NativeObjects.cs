// Stand-in (stubs/privinor): the native objects of the ELDAVAN library behind the PriviNor
// wrappers. A wrapper's native block (its m_data) holds, at the offset the wrapper reads, the
// handle of a stand-in object kept here; the entry points find their object by that handle.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PriviNor
{
    internal static class NativeObjects
    {
        const int BlockSize = 16;

        static readonly object lock_ = new object();
        static readonly Dictionary<int, object> objects_ = new Dictionary<int, object>();
        // the blocks handed out and not yet freed, with the offset of their handle
        static readonly Dictionary<IntPtr, int> blocks_ = new Dictionary<IntPtr, int>();
        static int nextHandle_ = 1;

        /// <summary>
        /// A new native block for the object, its handle at the given offset.
        /// </summary>
        internal static unsafe T* New<T>(object nativeObject, int offset) where T : unmanaged
        {
            IntPtr block = Marshal.AllocHGlobal(BlockSize);
            for (int i = 0; i < BlockSize; i++)
            {
                ((byte*)block)[i] = 0;
            }
            lock (lock_)
            {
                int handle = nextHandle_++;
                objects_.Add(handle, nativeObject);
                blocks_.Add(block, offset);
                *(int*)((byte*)block + offset) = handle;
            }
            return (T*)block;
        }

        /// <summary>
        /// Frees a block and its object; a block that isn't (or no longer) one of ours is left.
        /// </summary>
        internal static unsafe void Delete(void* block)
        {
            lock (lock_)
            {
                int offset;
                if (!blocks_.TryGetValue((IntPtr)block, out offset))
                {
                    return;
                }
                objects_.Remove(*(int*)((byte*)block + offset));
                blocks_.Remove((IntPtr)block);
            }
            Marshal.FreeHGlobal((IntPtr)block);
        }

        internal static T Get<T>(int handle) where T : class
        {
            lock (lock_)
            {
                object nativeObject;
                objects_.TryGetValue(handle, out nativeObject);
                T result = nativeObject as T;
                if (result == null)
                {
                    throw new ObjectDisposedException(typeof(T).Name, "no native object with handle " + handle);
                }
                return result;
            }
        }

        /// <summary>
        /// The object of a block whose handle lies at the given offset.
        /// </summary>
        internal static unsafe T Get<T>(void* block, int offset) where T : class
        {
            return Get<T>(*(int*)((byte*)block + offset));
        }
    }
}
