/*
 * Manages unmanaged memory and handles for the connection-handling code. It works on shared
 * pointers, vectors of shared pointers, single bytes and garbage-collector handles that wrap
 * managed observers, connections and scan services. Each shared pointer here is two 4-byte slots:
 * slot 0 holds the raw object pointer and slot 1 holds the count block. InitSharedPointer zeroes
 * both slots, GetRawPointer reads slot 0, and ReleaseSharedPointer hands a non-zero slot 1 to
 * ReleaseCounter. Vectors are three slots (first, last, end of storage), sized and grown by the
 * MappedProperty helpers in 8-byte steps. Each GCHandle root is allocated by a Create call, read
 * by a Get call and must be freed exactly once by its Destroy call.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
  /// <summary>
  /// Bytes have no teardown, so nothing is done with the range between _First and _Last.
  /// </summary>
  internal static unsafe void DestroyBytes(byte* _First, byte* _Last, std.og* _Al)
  {
  }

  /// <summary>
  /// A zero count returns null without allocating. A failed allocation calls ReportBadAlloc and returns null.
  /// </summary>
  internal static unsafe byte* AllocateBytes(uint _Count, byte* hint)
  {
    void* buffer = null;
    if (_Count != 0u)
    {
      // Elements are single bytes, so _Count is passed straight to @new as the byte size, with no
      // multiplication and no upper-bound check.
      buffer = @new(_Count);
      if (buffer == null)
      {
        // ReportBadAlloc runs before the null return, because the return value alone cannot tell a
        // failed allocation apart from a zero count.
        ReportBadAlloc();
        return null;
      }
    }
    return (byte*)buffer;
  }

  internal static void EmptyHelper1()
  {
  }

  /// <summary>
  /// Returns its argument unchanged, so callers can pass a byte pointer through without copying the
  /// byte.
  /// </summary>
  internal static unsafe byte* ForwardByte(byte* _Arg)
  {
    return _Arg;
  }

  /// <summary>
  /// Copies one byte from _V0 into _Ptr, with a flag that records whether the copy finished.
  /// </summary>
  internal static unsafe void ConstructByteGuarded(std.oj* _Al, byte* _Ptr, byte* _V0)
  {
    bool constructed = false;
    try
    {
      if (_Ptr != null)
      {
        *_Ptr = *_V0;
      }
      // The flag is set only after the copy. If an exception leaves the try block before this
      // line, the flag is still false when the finally block runs.
      constructed = true;
    }
    finally
    {
      // On the normal path the flag is true and _Ptr is left alone. Only an early exit makes the
      // finally block pass _Ptr to delete.
      if (!constructed)
      {
        delete((void*)_Ptr, (void*)_Ptr);
      }
    }
  }

  internal static unsafe byte* MoveByte(byte* _Arg)
  {
    return _Arg;
  }

  /// <summary>
  /// A null _Ptr writes nothing. Otherwise the byte at _V0 is stored at _Ptr, and the allocator is
  /// not consulted.
  /// </summary>
  internal static unsafe void ConstructByte(std.oj* _Al, byte* _Ptr, byte* _V0)
  {
    if (_Ptr != null)
    {
      *_Ptr = *_V0;
    }
  }

  /// <summary>
  /// Copies the byte range [_First, _Last) to _Dest and returns the end of the copied range.
  /// memmove is used so overlapping source and destination ranges still copy correctly.
  /// </summary>
  internal static unsafe byte* CopyBytes(byte* _First, byte* _Last, byte* _Dest, std.og* _Al)
  {
    // The pointer difference is the byte count. For example, a 5-byte range gives count 5, and
    // since memmove returns _Dest, the result is _Dest + 5.
    uint count = (uint)(_Last - _First);
    return (byte*)memmove((void*)_Dest, (void*)_First, count) + count;
  }

  /// <summary>
  /// The returned tag holds no data. Only its type matters: it selects the overloads of
  /// DestroyBytes and CopyBytes that take a _Scalar_ptr_iterator_tag.
  /// </summary>
  internal static unsafe std._Scalar_ptr_iterator_tag GetIteratorCategory(byte* first, byte* last)
  {
    return default(std._Scalar_ptr_iterator_tag);
  }

  /// <summary>
  /// The tag-selected overload also does nothing, because byte elements need no teardown.
  /// </summary>
  internal static unsafe void DestroyBytes(byte* _First, byte* _Last, std.og* _Al, std._Scalar_ptr_iterator_tag category)
  {
  }

  /// <summary>
  /// Same as ConstructByte: a null _Ptr is skipped, and otherwise one byte is copied from _Val.
  /// </summary>
  internal static unsafe void ConstructByteFromValue(std.oj* allocator, byte* _Ptr, byte* _Val)
  {
    if (_Ptr != null)
    {
      *_Ptr = *_Val;
    }
  }

  /// <summary>
  /// Works the same way as ConstructByteGuarded: the flag stays false only if the copy is left
  /// early, and only then is _Ptr passed to delete.
  /// </summary>
  internal static unsafe void ConstructByteGuardedCopy(std.oj* allocator, byte* _Ptr, byte* _V0)
  {
    bool constructed = false;
    try
    {
      if (_Ptr != null)
      {
        *_Ptr = *_V0;
      }
      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        delete((void*)_Ptr, (void*)_Ptr);
      }
    }
  }

  /// <summary>
  /// Ignores value and always returns null.
  /// </summary>
  internal static unsafe byte* NullBytePointer(byte* value)
  {
    return null;
  }

  /// <summary>
  /// Uses the same byte-count arithmetic as the four-argument CopyBytes. The hint and the tag only
  /// choose this overload and do not change the copy.
  /// </summary>
  internal static unsafe byte* CopyBytes(byte* _First, byte* _Last, byte* _Dest, std.og* allocator, byte* hint, std._Scalar_ptr_iterator_tag category)
  {
    uint count = (uint)(_Last - _First);
    return (byte*)memmove((void*)_Dest, (void*)_First, count) + count;
  }

  /// <summary>
  /// Slot 1 of the shared pointer is read as a 32-bit value. Zero is what InitSharedPointer leaves
  /// in an empty pointer, so an empty pointer releases nothing.
  /// </summary>
  internal static unsafe void ReleaseSharedPointer(boost.shared_ptr_IConnectionObserverWaiter* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  /// <summary>
  /// Same release rule as the other ReleaseSharedPointer overloads: only a non-zero slot 1 reaches
  /// ReleaseCounter.
  /// </summary>
  internal static unsafe void ReleaseSharedPointer(boost.pa* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe void ReleaseSharedPointer(boost.pb* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe void ReleaseSharedPointer(boost.pc* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe void ReleaseSharedPointer(boost.pd* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe void ReleaseSharedPointer(boost.pf* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe void ReleaseSharedPointer(boost.pg* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe void ReleaseSharedPointer(boost.ph* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe void ReleaseSharedPointer(boost.pi* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe void ReleaseSharedPointer(boost.pj* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  /// <summary>
  /// The one-argument form writes nothing into reference and returns it as given.
  /// </summary>
  internal static unsafe PriviNor.pk* CreateWeakObserverReference(PriviNor.pk* reference)
  {
    return reference;
  }

  internal static unsafe PriviNor.pk* CreateWeakObserverReference(PriviNor.pk* reference, PriviNor.ConnectionHandling.ConnectionObserver t)
  {
    // A weak handle does not keep the observer alive. Its Target becomes null once the observer is
    // collected, so readers of the stored handle must allow for that.
    GCHandle handle = GCHandle.Alloc(t, GCHandleType.Weak);
    *(GCHandle*)reference = handle;
    return reference;
  }

  /// <summary>
  /// Reads slot 0, the raw ConnectionObserver pointer. The count in slot 1 is not touched, so the
  /// result holds no reference of its own.
  /// </summary>
  internal static unsafe eldavan_1_2_58_0.connectionHandling.ConnectionObserver* GetRawPointer(boost.shared_ptr_ConnectionObserver* pointer)
  {
    return *(eldavan_1_2_58_0.connectionHandling.ConnectionObserver**)pointer;
  }

  internal static unsafe gcroot_ConnectionObserver* CreateObserverRoot(gcroot_ConnectionObserver* root, PriviNor.ConnectionHandling.ConnectionObserver t)
  {
    // A normal (strong) handle keeps the observer alive until DestroyObserverRoot frees it. The
    // handle's pointer form is stored in the root's first slot.
    IntPtr handle = (IntPtr)GCHandle.Alloc(t);
    *(void**)root = handle.ToPointer();
    return root;
  }

  internal static unsafe gcroot_ConnectionObserver* CreateObserverRoot(gcroot_ConnectionObserver* root, gcroot_ConnectionObserver* r)
  {
    // Copying a root allocates a second, independent handle to the same target, so the source root
    // and the new root must each be destroyed separately.
    GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(void**)r));
    IntPtr handle = (IntPtr)GCHandle.Alloc(source.Target);
    *(void**)root = handle.ToPointer();
    return root;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void DestroyObserverRoot(gcroot_ConnectionObserver* root)
  {
    // Frees the handle stored in the root, then nulls the slot so the root no longer refers to the
    // freed handle.
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
    handle.Free();
    *(void**)root = null;
  }

  [SecuritySafeCritical]
  internal static unsafe PriviNor.ConnectionHandling.ConnectionObserver GetObserverFromRoot(gcroot_ConnectionObserver* root)
  {
    // Rebuilds the GCHandle from the root's slot and casts its Target. The root must still hold a
    // live handle, so this must not be called after DestroyObserverRoot.
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
    return (PriviNor.ConnectionHandling.ConnectionObserver)handle.Target;
  }

  /// <summary>
  /// Zeroes the raw pointer slot and the count slot. Release and swap calls on the pointer depend
  /// on this empty state.
  /// </summary>
  internal static unsafe boost.shared_ptr_IConnectionObserverWaiter* InitSharedPointer(boost.shared_ptr_IConnectionObserverWaiter* pointer)
  {
    ((int*)pointer)[0] = 0;
    ((int*)pointer)[1] = 0;
    return pointer;
  }

  internal static unsafe eldavan_1_2_58_0.connectionHandling.IConnectionObserverWaiter* GetRawPointer(boost.shared_ptr_IConnectionObserverWaiter* pointer)
  {
    return *(eldavan_1_2_58_0.connectionHandling.IConnectionObserverWaiter**)pointer;
  }

  /// <summary>
  /// Casts to the base type and lets DestroySafeBoolBase do the teardown.
  /// </summary>
  internal static unsafe void DestroySafeBool(pl* value)
  {
    DestroySafeBoolBase((Safe_Bool_Base*)value);
  }

  /// <summary>
  /// Casts to the base type, runs InitSafeBoolBase on it, and returns the same pointer.
  /// </summary>
  internal static unsafe pl* InitSafeBool(pl* value)
  {
    InitSafeBoolBase((Safe_Bool_Base*)value);
    return value;
  }

  internal static unsafe boost.shared_ptr_ConnectionObserver* InitSharedPointer(boost.shared_ptr_ConnectionObserver* pointer)
  {
    ((int*)pointer)[0] = 0;
    ((int*)pointer)[1] = 0;
    return pointer;
  }

  /// <summary>
  /// The owner argument is ignored, and nothing is recorded.
  /// </summary>
  internal static unsafe void IgnoreOwner(boost.shared_ptr_AutoConnection*** owner)
  {
  }

  internal static unsafe void IgnoreOwner(boost.shared_ptr_IConnectionObserverWaiter*** owner)
  {
  }

  /// <summary>
  /// Exchanges both slots of the two shared pointers. Reference counts are not changed, because
  /// each count block simply moves with its object pointer.
  /// </summary>
  internal static unsafe void SwapSharedPointers(boost.shared_ptr_IConnectionObserverWaiter* pointer, boost.shared_ptr_IConnectionObserverWaiter* other)
  {
    eldavan_1_2_58_0.connectionHandling.IConnectionObserverWaiter* target = *(eldavan_1_2_58_0.connectionHandling.IConnectionObserverWaiter**)pointer;
    *(eldavan_1_2_58_0.connectionHandling.IConnectionObserverWaiter**)pointer = *(eldavan_1_2_58_0.connectionHandling.IConnectionObserverWaiter**)other;
    *(eldavan_1_2_58_0.connectionHandling.IConnectionObserverWaiter**)other = target;
    // Slot 1 is swapped second, after the raw pointers in slot 0.
    boost.detail.sp_counted_base* counter = ((boost.detail.sp_counted_base**)other)[1];
    ((boost.detail.sp_counted_base**)other)[1] = ((boost.detail.sp_counted_base**)pointer)[1];
    ((boost.detail.sp_counted_base**)pointer)[1] = counter;
  }

  internal static unsafe boost.pa* InitSharedPointer(boost.pa* pointer)
  {
    ((int*)pointer)[0] = 0;
    ((int*)pointer)[1] = 0;
    return pointer;
  }

  internal static unsafe void IgnoreOwner(boost.pa*** owner)
  {
  }

  /// <summary>
  /// Plain three-step swap of two raw pointers through a temporary.
  /// </summary>
  internal static unsafe void SwapPointers(eldavan_1_2_58_0.connectionHandling.IConnectionObserverWaiter** _Left, eldavan_1_2_58_0.connectionHandling.IConnectionObserverWaiter** _Right)
  {
    eldavan_1_2_58_0.connectionHandling.IConnectionObserverWaiter* temp = *_Left;
    *_Left = *_Right;
    *_Right = temp;
  }

  internal static unsafe eldavan_1_2_58_0.connectionHandling.IConnectionObserverWaiter** ForwardPointer(eldavan_1_2_58_0.connectionHandling.IConnectionObserverWaiter** _Arg)
  {
    return _Arg;
  }

  /// <summary>
  /// InternalAcceptOwner is called only for a non-null pe; with a null pe, ppx and py are left as
  /// they are.
  /// </summary>
  internal static unsafe void EnableSharedFromThis(boost.shared_ptr_ConnectionObserver* ppx, PriviNor.ConnectionHandling.InternalConnectionObserverHandler* py, boost.nz* pe)
  {
    if (pe != null)
    {
      InternalAcceptOwner(pe, ppx, py);
    }
  }

  /// <summary>
  /// Reports no deleter for any requested type and always returns null.
  /// </summary>
  internal static unsafe void* GetDeleter(boost.detail.pw* counter, type_info* type)
  {
    return null;
  }

  internal static unsafe void* GetUntypedDeleter(boost.detail.pw* counter)
  {
    return null;
  }

  /// <summary>
  /// Same release rule as the other overloads, applied to the double-buffered observer pointer.
  /// </summary>
  internal static unsafe void ReleaseSharedPointer(boost.shared_ptr_ConnectionObserverDoubleBuffered* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe PriviNor.qk* CreateWeakObserverReference(PriviNor.qk* reference)
  {
    return reference;
  }

  internal static unsafe PriviNor.qk* CreateWeakObserverReference(PriviNor.qk* reference, PriviNor.ConnectionHandling.ConnectionObserverDoubleBuffered t)
  {
    // Weak handle, as in the ConnectionObserver overload: the observer can be collected while this
    // reference exists.
    GCHandle handle = GCHandle.Alloc(t, GCHandleType.Weak);
    *(GCHandle*)reference = handle;
    return reference;
  }

  internal static unsafe gcroot_ConnectionObserverDoubleBuffered* CreateObserverRoot(gcroot_ConnectionObserverDoubleBuffered* root, PriviNor.ConnectionHandling.ConnectionObserverDoubleBuffered t)
  {
    // Strong handle that keeps the double-buffered observer alive until DestroyObserverRoot frees
    // it.
    IntPtr handle = (IntPtr)GCHandle.Alloc(t);
    *(void**)root = handle.ToPointer();
    return root;
  }

  internal static unsafe gcroot_ConnectionObserverDoubleBuffered* CreateObserverRoot(gcroot_ConnectionObserverDoubleBuffered* root, gcroot_ConnectionObserverDoubleBuffered* r)
  {
    // Allocates a fresh handle to the source's target, so both roots must be freed separately.
    GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(void**)r));
    IntPtr handle = (IntPtr)GCHandle.Alloc(source.Target);
    *(void**)root = handle.ToPointer();
    return root;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void DestroyObserverRoot(gcroot_ConnectionObserverDoubleBuffered* root)
  {
    // Frees the handle and nulls the slot, as the ConnectionObserver overload does.
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
    handle.Free();
    *(void**)root = null;
  }

  [SecuritySafeCritical]
  internal static unsafe PriviNor.ConnectionHandling.ConnectionObserverDoubleBuffered GetObserverFromRoot(gcroot_ConnectionObserverDoubleBuffered* root)
  {
    // The root must hold a live handle; the Target is cast to ConnectionObserverDoubleBuffered.
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
    return (PriviNor.ConnectionHandling.ConnectionObserverDoubleBuffered)handle.Target;
  }

  internal static unsafe boost.shared_ptr_ConnectionObserverDoubleBuffered* InitSharedPointer(boost.shared_ptr_ConnectionObserverDoubleBuffered* pointer)
  {
    ((int*)pointer)[0] = 0;
    ((int*)pointer)[1] = 0;
    return pointer;
  }

  internal static unsafe void SwapSharedPointers(boost.shared_ptr_ConnectionObserverDoubleBuffered* pointer, boost.shared_ptr_ConnectionObserverDoubleBuffered* other)
  {
    // Swaps slot 0 and then slot 1, leaving all counts unchanged.
    eldavan_1_2_58_0.connectionHandling.ConnectionObserverDoubleBuffered* target = *(eldavan_1_2_58_0.connectionHandling.ConnectionObserverDoubleBuffered**)pointer;
    *(eldavan_1_2_58_0.connectionHandling.ConnectionObserverDoubleBuffered**)pointer = *(eldavan_1_2_58_0.connectionHandling.ConnectionObserverDoubleBuffered**)other;
    *(eldavan_1_2_58_0.connectionHandling.ConnectionObserverDoubleBuffered**)other = target;
    boost.detail.sp_counted_base* counter = ((boost.detail.sp_counted_base**)other)[1];
    ((boost.detail.sp_counted_base**)other)[1] = ((boost.detail.sp_counted_base**)pointer)[1];
    ((boost.detail.sp_counted_base**)pointer)[1] = counter;
  }

  internal static void EmptyHelper2()
  {
  }

  internal static unsafe void SwapPointers(eldavan_1_2_58_0.connectionHandling.ConnectionObserverDoubleBuffered** _Left, eldavan_1_2_58_0.connectionHandling.ConnectionObserverDoubleBuffered** _Right)
  {
    eldavan_1_2_58_0.connectionHandling.ConnectionObserverDoubleBuffered* temp = *_Left;
    *_Left = *_Right;
    *_Right = temp;
  }

  /// <summary>
  /// Hands ownership to InternalAcceptOwner only when pe is non-null.
  /// </summary>
  internal static unsafe void EnableSharedFromThis(boost.shared_ptr_ConnectionObserverDoubleBuffered* ppx, eldavan_1_2_58_0.connectionHandling.ConnectionObserverDoubleBuffered* py, boost.nz* pe)
  {
    if (pe != null)
    {
      InternalAcceptOwner(pe, ppx, py);
    }
  }

  internal static unsafe eldavan_1_2_58_0.connectionHandling.ConnectionObserverDoubleBuffered** ForwardPointer(eldavan_1_2_58_0.connectionHandling.ConnectionObserverDoubleBuffered** _Arg)
  {
    return _Arg;
  }

  internal static unsafe void* GetDeleter(boost.detail.ql* counter, type_info* type)
  {
    return null;
  }

  internal static unsafe void* GetUntypedDeleter(boost.detail.ql* counter)
  {
    return null;
  }

  /// <summary>
  /// Same hand-off rule, for the internal double-buffered observer.
  /// </summary>
  internal static unsafe void EnableSharedFromThis(boost.shared_ptr_ConnectionObserverDoubleBuffered* ppx, PriviNor.ConnectionHandling.InternalConnectionObserverDoubleBuffered* py, boost.nz* pe)
  {
    if (pe != null)
    {
      InternalAcceptOwner(pe, ppx, py);
    }
  }

  internal static unsafe void* GetDeleter(boost.detail.qm* counter, type_info* type)
  {
    return null;
  }

  internal static unsafe void* GetUntypedDeleter(boost.detail.qm* counter)
  {
    return null;
  }

  internal static unsafe PriviNor.qq* CreateWeakConnectionReference(PriviNor.qq* reference)
  {
    return reference;
  }

  /// <summary>
  /// Stores a weak handle to the connection, so the connection can still be collected.
  /// </summary>
  internal static unsafe PriviNor.qq* CreateWeakConnectionReference(PriviNor.qq* reference, PriviNor.ConnectionHandling.Connection t)
  {
    GCHandle handle = GCHandle.Alloc(t, GCHandleType.Weak);
    *(GCHandle*)reference = handle;
    return reference;
  }

  /// <summary>
  /// Reads slot 0 of the shared pointer as the indication pointer, without changing the count.
  /// </summary>
  internal static unsafe eldavan_1_2_58_0.utilities.ELDAVANIndication* GetRawPointer(boost.pc* pointer)
  {
    return *(eldavan_1_2_58_0.utilities.ELDAVANIndication**)pointer;
  }

  [SecuritySafeCritical]
  internal static unsafe PriviNor.ConnectionHandling.Connection GetConnectionFromRoot(gcroot_Connection* root)
  {
    // Casts the target of the handle stored in the root. The root must hold a live handle.
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
    return (PriviNor.ConnectionHandling.Connection)handle.Target;
  }

  /// <summary>
  /// Reads slot 0 of the shared pointer as a raw UDPServer pointer, without changing the count.
  /// </summary>
  internal static unsafe eldavan_1_2_58_0.connectionHandling.UDPServer* GetRawPointer(boost.shared_ptr_UDPServer* pointer)
  {
    return *(eldavan_1_2_58_0.connectionHandling.UDPServer**)pointer;
  }

  /// <summary>
  /// Zeroes all three vector slots, which makes the vector empty with no buffer.
  /// </summary>
  internal static unsafe std.od* InitVector(std.od* vector)
  {
    ((int*)vector)[0] = 0;
    ((int*)vector)[1] = 0;
    ((int*)vector)[2] = 0;
    return vector;
  }

  /// <summary>
  /// Delegates teardown to TidyVector.
  /// </summary>
  internal static unsafe void DestroyVector(std.od* vector)
  {
    TidyVector(vector);
  }

  internal static unsafe void ReleaseSharedPointer(boost.shared_ptr_UDPServer* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe boost.shared_ptr_UDPServer* InitSharedPointer(boost.shared_ptr_UDPServer* pointer)
  {
    ((int*)pointer)[0] = 0;
    ((int*)pointer)[1] = 0;
    return pointer;
  }

  internal static unsafe void TidyVector(std.od* vector)
  {
    // A vector whose first slot is null owns no buffer, so nothing is done.
    if (*(void**)vector != null)
    {
      // OrphanAll runs before delete so the container base is handled while the buffer still
      // exists.
      OrphanAll((std._Container_base0*)vector);
      delete(*(void**)vector);
      ((int*)vector)[0] = 0;
      ((int*)vector)[1] = 0;
      ((int*)vector)[2] = 0;
    }
  }

  /// <summary>
  /// The allocator argument is ignored; the vector only starts empty.
  /// </summary>
  internal static unsafe std.of* InitVector(std.of* vector, std.oj* allocator)
  {
    ((int*)vector)[0] = 0;
    ((int*)vector)[1] = 0;
    ((int*)vector)[2] = 0;
    return vector;
  }

  internal static unsafe std.ri* InitVector(std.ri* vector)
  {
    ((int*)vector)[0] = 0;
    ((int*)vector)[1] = 0;
    ((int*)vector)[2] = 0;
    return vector;
  }

  internal static unsafe void SwapSharedPointers(boost.shared_ptr_UDPServer* pointer, boost.shared_ptr_UDPServer* other)
  {
    // Swaps the raw UDPServer pointers and then the count slots, leaving counts unchanged.
    eldavan_1_2_58_0.connectionHandling.UDPServer* target = *(eldavan_1_2_58_0.connectionHandling.UDPServer**)pointer;
    *(eldavan_1_2_58_0.connectionHandling.UDPServer**)pointer = *(eldavan_1_2_58_0.connectionHandling.UDPServer**)other;
    *(eldavan_1_2_58_0.connectionHandling.UDPServer**)other = target;
    boost.detail.sp_counted_base* counter = ((boost.detail.sp_counted_base**)other)[1];
    ((boost.detail.sp_counted_base**)other)[1] = ((boost.detail.sp_counted_base**)pointer)[1];
    ((boost.detail.sp_counted_base**)pointer)[1] = counter;
  }

  internal static unsafe void SwapPointers(eldavan_1_2_58_0.connectionHandling.UDPServer** _Left, eldavan_1_2_58_0.connectionHandling.UDPServer** _Right)
  {
    eldavan_1_2_58_0.connectionHandling.UDPServer* temp = *_Left;
    *_Left = *_Right;
    *_Right = temp;
  }

  internal static unsafe eldavan_1_2_58_0.connectionHandling.UDPServer** ForwardPointer(eldavan_1_2_58_0.connectionHandling.UDPServer** _Arg)
  {
    return _Arg;
  }

  /// <summary>
  /// Calls InternalAcceptOwner only when the server has a non-null pe.
  /// </summary>
  internal static unsafe void EnableSharedFromThis(boost.shared_ptr_UDPServer* ppx, eldavan_1_2_58_0.connectionHandling.UDPServer* py, boost.enable_shared_from_this_UDPServer* pe)
  {
    if (pe != null)
    {
      InternalAcceptOwner(pe, ppx, py);
    }
  }

  internal static unsafe void DisposeServer(boost.detail.sp_counted_impl_p_UDPServer* counter)
  {
    // Reads the server pointer stored 12 bytes into the counter block and passes it to
    // DeleteServer.
    DeleteServer(*(eldavan_1_2_58_0.connectionHandling.UDPServer**)((byte*)counter + 12));
  }

  internal static unsafe void* GetDeleter(boost.detail.sp_counted_impl_p_UDPServer* counter, type_info* type)
  {
    return null;
  }

  internal static unsafe void* GetUntypedDeleter(boost.detail.sp_counted_impl_p_UDPServer* counter)
  {
    return null;
  }

  internal static unsafe void DeleteServer(eldavan_1_2_58_0.connectionHandling.UDPServer* x)
  {
    // A null server is skipped. Otherwise DestroyServer runs first and the memory is freed
    // afterwards, because the object must be torn down before its storage is released.
    if (x != null)
    {
      DestroyServer(x);
      delete((void*)x);
    }
  }

  internal static unsafe void* ScalarDeletingDestroy(eldavan_1_2_58_0.connectionHandling.UDPServer* server, uint flags)
  {
    DestroyServer(server);
    // Bit 0 of flags decides whether the storage is freed as well. With flags 0 the server is
    // destroyed but its memory stays allocated; with flags 1 it is also passed to delete.
    if ((flags & 1u) != 0u)
    {
      delete((void*)server);
    }
    return (void*)server;
  }

  internal static unsafe boost.weak_ptr_UDPServer* InitWeakPointer(boost.weak_ptr_UDPServer* weak, boost.shared_ptr_UDPServer* r)
  {
    *(eldavan_1_2_58_0.connectionHandling.UDPServer**)weak = *(eldavan_1_2_58_0.connectionHandling.UDPServer**)r;
    // Both count fields sit 4 bytes in, after the 4-byte raw pointer slot. The weak count is built
    // from the shared pointer's count.
    InitWeakCount((boost.detail.weak_count*)((byte*)weak + 4), (boost.detail.shared_count*)((byte*)r + 4));
    return weak;
  }

  internal static void EmptyHelper3()
  {
  }

  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal static unsafe gcroot_VCIScanService* CreateScanServiceRoot(gcroot_VCIScanService* root)
  {
    // Allocates a strong handle with a null target, so the root is usable before
    // AssignScanServiceRoot gives it a scan service.
    IntPtr handle = (IntPtr)GCHandle.Alloc(null);
    *(void**)root = handle.ToPointer();
    return root;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void DestroyScanServiceRoot(gcroot_VCIScanService* root)
  {
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
    // Frees the handle and nulls the slot. Get or Assign must not be called on this root
    // afterwards.
    handle.Free();
    *(void**)root = null;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe gcroot_VCIScanService* AssignScanServiceRoot(gcroot_VCIScanService* root, PriviNor.ConnectionHandling.Scan.VCIScanService t)
  {
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
    // Sets the target on the existing handle instead of allocating a new one, so the root keeps
    // one handle however often it is reassigned.
    handle.Target = t;
    return root;
  }

  [SecuritySafeCritical]
  internal static unsafe PriviNor.ConnectionHandling.Scan.VCIScanService GetScanServiceFromRoot(gcroot_VCIScanService* root)
  {
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
    // Returns null if no scan service has been assigned since CreateScanServiceRoot.
    return (PriviNor.ConnectionHandling.Scan.VCIScanService)handle.Target;
  }

  internal static unsafe boost.lq* ElementAt(std.lt* vector, uint _Pos)
  {
    // Each element is 8 bytes (two 4-byte slots). For example, _Pos 3 gives 24 bytes past the
    // first element. _Pos is not checked against the size.
    return (boost.lq*)(*(byte**)vector + _Pos * 8u);
  }

  internal static unsafe void ReleaseSharedPointer(boost.rv* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe boost.rv* InitSharedPointer(boost.rv* pointer)
  {
    ((int*)pointer)[0] = 0;
    ((int*)pointer)[1] = 0;
    return pointer;
  }

  internal static unsafe eldavan_1_2_58_0.connectionHandling.MappedProperty* GetRawPointer(boost.shared_ptr_MappedProperty* pointer)
  {
    return *(eldavan_1_2_58_0.connectionHandling.MappedProperty**)pointer;
  }

  internal static unsafe void ReleaseSharedPointer(boost.shared_ptr_MappedProperty* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe boost.shared_ptr_MappedProperty* InitSharedPointer(boost.shared_ptr_MappedProperty* pointer)
  {
    ((int*)pointer)[0] = 0;
    ((int*)pointer)[1] = 0;
    return pointer;
  }

  internal static unsafe void SwapSharedPointers(boost.shared_ptr_MappedProperty* pointer, boost.shared_ptr_MappedProperty* other)
  {
    eldavan_1_2_58_0.connectionHandling.MappedProperty* target = *(eldavan_1_2_58_0.connectionHandling.MappedProperty**)pointer;
    *(eldavan_1_2_58_0.connectionHandling.MappedProperty**)pointer = *(eldavan_1_2_58_0.connectionHandling.MappedProperty**)other;
    *(eldavan_1_2_58_0.connectionHandling.MappedProperty**)other = target;
    boost.detail.sp_counted_base* counter = ((boost.detail.sp_counted_base**)other)[1];
    ((boost.detail.sp_counted_base**)other)[1] = ((boost.detail.sp_counted_base**)pointer)[1];
    ((boost.detail.sp_counted_base**)pointer)[1] = counter;
  }

  internal static unsafe void SwapPointers(eldavan_1_2_58_0.connectionHandling.MappedProperty** _Left, eldavan_1_2_58_0.connectionHandling.MappedProperty** _Right)
  {
    eldavan_1_2_58_0.connectionHandling.MappedProperty* temp = *_Left;
    *_Left = *_Right;
    *_Right = temp;
  }

  internal static unsafe eldavan_1_2_58_0.connectionHandling.MappedProperty** ForwardPointer(eldavan_1_2_58_0.connectionHandling.MappedProperty** _Arg)
  {
    return _Arg;
  }

  internal static unsafe boost.detail.sp_any_pointer* InitAnyPointer(boost.detail.sp_any_pointer* anyPointer, boost.shared_ptr_MappedProperty* source)
  {
    return anyPointer;
  }

  internal static unsafe boost.detail.sp_any_pointer* InitAnyPointer(boost.detail.sp_any_pointer* anyPointer, eldavan_1_2_58_0.connectionHandling.MappedProperty* source)
  {
    return anyPointer;
  }

  internal static unsafe void* GetDeleter(boost.detail.rz* counter, type_info* type)
  {
    return null;
  }

  internal static unsafe void* GetUntypedDeleter(boost.detail.rz* counter)
  {
    return null;
  }

  internal static unsafe eldavan_1_2_58_0.connectionHandling.UDPScanner* GetRawPointer(boost.shared_ptr_UDPScanner* pointer)
  {
    return *(eldavan_1_2_58_0.connectionHandling.UDPScanner**)pointer;
  }

  internal static unsafe std.vector_shared_ptr_MappedProperty* InitVector(std.vector_shared_ptr_MappedProperty* vector)
  {
    ((int*)vector)[0] = 0;
    ((int*)vector)[1] = 0;
    ((int*)vector)[2] = 0;
    return vector;
  }

  internal static unsafe void DestroyVector(std.vector_shared_ptr_MappedProperty* vector)
  {
    TidyVector(vector);
  }

  internal static unsafe void ReleaseSharedPointer(boost.shared_ptr_UDPScanner* pointer)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe boost.shared_ptr_UDPScanner* InitSharedPointer(boost.shared_ptr_UDPScanner* pointer)
  {
    ((int*)pointer)[0] = 0;
    ((int*)pointer)[1] = 0;
    return pointer;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsInside(std.vector_shared_ptr_MappedProperty* vector, boost.shared_ptr_MappedProperty* _Ptr)
  {
    boost.shared_ptr_MappedProperty* first = ((boost.shared_ptr_MappedProperty**)vector)[0];
    boost.shared_ptr_MappedProperty* last = ((boost.shared_ptr_MappedProperty**)vector)[1];
    return _Ptr < last && _Ptr >= first;
  }

  /// <summary>
  /// Does nothing with the given range.
  /// </summary>
  internal static unsafe void OrphanRange(std.vector_shared_ptr_MappedProperty* vector, boost.shared_ptr_MappedProperty* first, boost.shared_ptr_MappedProperty* last)
  {
  }

  internal static unsafe std.allocator_shared_ptr_MappedProperty* InitAllocator(std.allocator_shared_ptr_MappedProperty* allocator)
  {
    return allocator;
  }

  internal static unsafe std._Vector_alloc_shared_ptr_MappedProperty* InitVector(std._Vector_alloc_shared_ptr_MappedProperty* vector, std.allocator_shared_ptr_MappedProperty* allocator)
  {
    ((int*)vector)[0] = 0;
    ((int*)vector)[1] = 0;
    ((int*)vector)[2] = 0;
    return vector;
  }

  internal static unsafe std._Wrap_alloc_shared_ptr_MappedProperty* GetAllocator(std._Vector_alloc_shared_ptr_MappedProperty* vector, std._Wrap_alloc_shared_ptr_MappedProperty* allocator)
  {
    return allocator;
  }

  internal static unsafe uint UnusedCapacity(std.vector_shared_ptr_MappedProperty* vector)
  {
    // Unused capacity is (end of storage - last) / 8. For example, with slots at offsets 0, 16 and
    // 64, Size is 2, UnusedCapacity is 6 and Capacity is 8.
    return (uint)((((int*)vector)[2] - ((int*)vector)[1]) >> 3);
  }

  internal static unsafe uint Size(std.vector_shared_ptr_MappedProperty* vector)
  {
    // Size is (last - first) bytes divided by the 8-byte element size.
    return (uint)((((int*)vector)[1] - ((int*)vector)[0]) >> 3);
  }

  internal static unsafe uint MaxSize(std.vector_shared_ptr_MappedProperty* vector)
  {
    // 536870911 elements of 8 bytes take 4294967288 bytes, the largest element count whose byte
    // size still fits in 32 bits.
    return 536870911u;
  }

  internal static unsafe uint GrowTo(std.vector_shared_ptr_MappedProperty* vector, uint _Count)
  {
    // Current capacity in elements, computed from first and end of storage.
    uint capacity = (uint)((((int*)vector)[2] - ((int*)vector)[0]) >> 3);
    uint half = capacity >> 1;
    uint newCapacity;
    // Growing by half would pass the maximum element count. Zero is chosen here so the check below
    // falls back to the requested _Count.
    if (536870911u - half < capacity)
    {
      newCapacity = 0u;
    }
    else
    {
      // Grows by half. For example, capacity 4 gives 6, and capacity 0 gives 0.
      newCapacity = half + capacity;
    }
    // The result is never below the requested count. For example, capacity 4 with _Count 10 gives
    // 10.
    if (newCapacity < _Count)
    {
      newCapacity = _Count;
    }
    return newCapacity;
  }

  internal static unsafe std._Wrap_alloc_shared_ptr_MappedProperty* InitAllocator(std._Wrap_alloc_shared_ptr_MappedProperty* allocator)
  {
    return allocator;
  }

  internal static unsafe void Deallocate(std._Wrap_alloc_shared_ptr_MappedProperty* allocator, boost.shared_ptr_MappedProperty* _Ptr, uint _Count)
  {
    // _Count is not used; the whole buffer is passed to delete.
    delete((void*)_Ptr);
  }

  internal static unsafe std.sp* InitVector(std.sp* vector)
  {
    ((int*)vector)[0] = 0;
    ((int*)vector)[1] = 0;
    ((int*)vector)[2] = 0;
    return vector;
  }

  internal static unsafe uint Capacity(std.vector_shared_ptr_MappedProperty* vector)
  {
    // Total storage in elements, measured from first to end of storage.
    return (uint)((((int*)vector)[2] - ((int*)vector)[0]) >> 3);
  }

  internal static unsafe void Deallocate(std.allocator_shared_ptr_MappedProperty* allocator, boost.shared_ptr_MappedProperty* _Ptr, uint count)
  {
    delete((void*)_Ptr);
  }

  internal static unsafe boost.shared_ptr_MappedProperty* Allocate(std._Wrap_alloc_shared_ptr_MappedProperty* allocator, uint _Count)
  {
    void* buffer = null;
    if (_Count != 0u)
    {
      // Counts above the maximum would overflow when shifted to a byte size, so they are reported
      // and null is returned.
      if (_Count > 536870911u)
      {
        ReportBadAlloc();
        return null;
      }
      // Byte size is _Count * 8. For example, 3 elements ask @new for 24 bytes.
      buffer = @new(_Count << 3);
      if (buffer == null)
      {
        ReportBadAlloc();
        return null;
      }
    }
    return (boost.shared_ptr_MappedProperty*)buffer;
  }

  internal static unsafe uint MaxSize(std._Wrap_alloc_shared_ptr_MappedProperty* allocator)
  {
    return 536870911u;
  }

  /// <summary>
  /// Same count check and 8-byte sizing as the wrapped-allocator Allocate.
  /// </summary>
  internal static unsafe boost.shared_ptr_MappedProperty* Allocate(std.allocator_shared_ptr_MappedProperty* allocator, uint _Count)
  {
    void* buffer = null;
    if (_Count != 0u)
    {
      if (_Count > 536870911u)
      {
        ReportBadAlloc();
        return null;
      }
      buffer = @new(_Count << 3);
      if (buffer == null)
      {
        ReportBadAlloc();
        return null;
      }
    }
    return (boost.shared_ptr_MappedProperty*)buffer;
  }

  internal static unsafe uint MaxSizeOfAllocator(std.allocator_shared_ptr_MappedProperty* _Al)
  {
    return 536870911u;
  }

  internal static unsafe uint MaxSize(std.allocator_shared_ptr_MappedProperty* allocator)
  {
    return 536870911u;
  }

  internal static unsafe boost.shared_ptr_MappedProperty* MoveMappedProperty(boost.shared_ptr_MappedProperty* _Val)
  {
    return _Val;
  }

  internal static unsafe void DestroyRange(boost.shared_ptr_MappedProperty* _First, boost.shared_ptr_MappedProperty* _Last, std._Wrap_alloc_shared_ptr_MappedProperty* _Al)
  {
    // Walks the range 8 bytes at a time and releases each non-zero count slot. The element memory
    // itself is not freed, and an empty range does nothing.
    for (boost.shared_ptr_MappedProperty* current = _First; current != _Last; current = (boost.shared_ptr_MappedProperty*)((byte*)current + 8))
    {
      uint counter = ((uint*)current)[1];
      if (counter != 0u)
      {
        ReleaseCounter(counter);
      }
    }
  }

  /// <summary>
  /// Same rules as Allocate: zero gives null, counts above the maximum are reported, and otherwise
  /// _Count * 8 bytes are requested.
  /// </summary>
  internal static unsafe boost.shared_ptr_MappedProperty* AllocateMappedProperties(uint _Count, boost.shared_ptr_MappedProperty* hint)
  {
    void* buffer = null;
    if (_Count != 0u)
    {
      if (_Count > 536870911u)
      {
        ReportBadAlloc();
        return null;
      }
      buffer = @new(_Count << 3);
      if (buffer == null)
      {
        ReportBadAlloc();
        return null;
      }
    }
    return (boost.shared_ptr_MappedProperty*)buffer;
  }

  internal static unsafe void SwapSharedPointers(boost.shared_ptr_UDPScanner* pointer, boost.shared_ptr_UDPScanner* other)
  {
    eldavan_1_2_58_0.connectionHandling.UDPScanner* target = *(eldavan_1_2_58_0.connectionHandling.UDPScanner**)pointer;
    *(eldavan_1_2_58_0.connectionHandling.UDPScanner**)pointer = *(eldavan_1_2_58_0.connectionHandling.UDPScanner**)other;
    *(eldavan_1_2_58_0.connectionHandling.UDPScanner**)other = target;
    boost.detail.sp_counted_base* counter = ((boost.detail.sp_counted_base**)other)[1];
    ((boost.detail.sp_counted_base**)other)[1] = ((boost.detail.sp_counted_base**)pointer)[1];
    ((boost.detail.sp_counted_base**)pointer)[1] = counter;
  }

  internal static unsafe boost.shared_ptr_MappedProperty* ForwardMappedProperty(boost.shared_ptr_MappedProperty* _Arg)
  {
    return _Arg;
  }

  internal static unsafe boost.shared_ptr_MappedProperty* UnfancyMappedProperty(boost.shared_ptr_MappedProperty* _Arg)
  {
    return _Arg;
  }

  internal static unsafe std._Nonscalar_ptr_iterator_tag GetIteratorCategory(boost.shared_ptr_MappedProperty* first, boost.shared_ptr_MappedProperty* last)
  {
    return default(std._Nonscalar_ptr_iterator_tag);
  }

  /// <summary>
  /// Moves _First itself forward one 8-byte element at a time, releasing each non-zero count until
  /// it reaches _Last.
  /// </summary>
  internal static unsafe void DestroyRange(boost.shared_ptr_MappedProperty* _First, boost.shared_ptr_MappedProperty* _Last, std._Wrap_alloc_shared_ptr_MappedProperty* _Al, std._Nonscalar_ptr_iterator_tag category)
  {
    for (; _First != _Last; _First = (boost.shared_ptr_MappedProperty*)((byte*)_First + 8))
    {
      uint counter = ((uint*)_First)[1];
      if (counter != 0u)
      {
        ReleaseCounter(counter);
      }
    }
  }

  /// <summary>
  /// Passes a null hint and the nonscalar category so UninitializedMove takes the element-by-element path.
  /// </summary>
  internal static unsafe boost.shared_ptr_MappedProperty* UninitializedMove(boost.shared_ptr_MappedProperty* _First, boost.shared_ptr_MappedProperty* _Last, boost.shared_ptr_MappedProperty* _Dest, std._Wrap_alloc_shared_ptr_MappedProperty* _Al)
  {
    // The tag value holds no data; only its type selects the element-by-element overload.
    std._Nonscalar_ptr_iterator_tag category = default(std._Nonscalar_ptr_iterator_tag);
    return UninitializedMove(_First, _Last, _Dest, _Al, null, category);
  }

  internal static unsafe void SwapPointers(eldavan_1_2_58_0.connectionHandling.UDPScanner** _Left, eldavan_1_2_58_0.connectionHandling.UDPScanner** _Right)
  {
    eldavan_1_2_58_0.connectionHandling.UDPScanner* temp = *_Left;
    *_Left = *_Right;
    *_Right = temp;
  }

  /// <summary>
  /// Releases only this element's count slot. Its 8 bytes of storage stay allocated.
  /// </summary>
  internal static unsafe void DestroyElement(std._Wrap_alloc_shared_ptr_MappedProperty* allocator, boost.shared_ptr_MappedProperty* _Ptr)
  {
    uint counter = ((uint*)_Ptr)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  /// <summary>
  /// Ignores value and always returns null.
  /// </summary>
  internal static unsafe boost.shared_ptr_MappedProperty* NullMappedPropertyPointer(boost.shared_ptr_MappedProperty* value)
  {
    return null;
  }

  internal static unsafe eldavan_1_2_58_0.connectionHandling.UDPScanner** ForwardPointer(eldavan_1_2_58_0.connectionHandling.UDPScanner** _Arg)
  {
    return _Arg;
  }

  internal static unsafe boost.detail.sp_any_pointer* InitAnyPointer(boost.detail.sp_any_pointer* anyPointer, boost.shared_ptr_UDPScanner* source)
  {
    return anyPointer;
  }

  internal static unsafe boost.detail.sp_any_pointer* InitAnyPointer(boost.detail.sp_any_pointer* anyPointer, eldavan_1_2_58_0.connectionHandling.UDPScanner* source)
  {
    return anyPointer;
  }

  internal static unsafe void DestroyElementWithAllocator(std.allocator_shared_ptr_MappedProperty* _Al, boost.shared_ptr_MappedProperty* _Ptr)
  {
    uint counter = ((uint*)_Ptr)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe void* GetDeleter(boost.detail.st* counter, type_info* type)
  {
    return null;
  }

  internal static unsafe void* GetUntypedDeleter(boost.detail.st* counter)
  {
    return null;
  }

  internal static unsafe void DestroyElement(std.allocator_shared_ptr_MappedProperty* allocator, boost.shared_ptr_MappedProperty* _Ptr)
  {
    uint counter = ((uint*)_Ptr)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
  }

  internal static unsafe boost.shared_ptr_MappedProperty* ForwardMappedPropertyArgument(boost.shared_ptr_MappedProperty* _Arg)
  {
    return _Arg;
  }

  /// <summary>
  /// Releases the count held in slot 1, then frees the storage only when bit 0 of flags is set.
  /// </summary>
  internal static unsafe void* ScalarDeletingDestroy(boost.shared_ptr_MappedProperty* pointer, uint flags)
  {
    uint counter = ((uint*)pointer)[1];
    if (counter != 0u)
    {
      ReleaseCounter(counter);
    }
    // With flags 0 the element is torn down in place, and the caller keeps ownership of its
    // memory.
    if ((flags & 1u) != 0u)
    {
      delete((void*)pointer);
    }
    return (void*)pointer;
  }

  /// <summary>
  /// Starts the vector empty by zeroing its three slots.
  /// </summary>
  internal static unsafe std.fc* InitVector(std.fc* vector)
  {
    ((int*)vector)[0] = 0;
    ((int*)vector)[1] = 0;
    ((int*)vector)[2] = 0;
    return vector;
  }

  /// <summary>
  /// Delegates teardown to TidyVector, which frees the buffer and leaves the vector empty again.
  /// </summary>
  internal static unsafe void DestroyVector(std.fc* vector)
  {
    TidyVector(vector);
  }
}
