// Stand-in (stubs/privinor): the C and C++ runtime functions that the <Module> helpers of the
// PriviNor wrappers (Module1) call: memory, narrow and wide strings, shared counters, exception
// and marshalling buffers, and the firmware comfort's policy setter (SetUpdatePolicy). The memory
// functions do the real work on the process heap; the destructors of objects that own nothing in
// the stand-in have nothing to release.
using System;
using System.Runtime.InteropServices;
using System.Text;

internal partial class Module1
{
    /// <summary>
    /// A block of the marshalling buffers, typed as the caller's characters.
    /// </summary>
    internal unsafe struct NativeBuffer
    {
        internal void* Pointer;

        public static implicit operator char*(NativeBuffer buffer) { return (char*)buffer.Pointer; }
        public static implicit operator sbyte*(NativeBuffer buffer) { return (sbyte*)buffer.Pointer; }
    }

    internal static unsafe void* memmove(void* _Dst, void* _Src, uint _Size)
    {
        Buffer.MemoryCopy(_Src, _Dst, _Size, _Size);
        return _Dst;
    }

    internal static unsafe void* @new(uint _Size)
    {
        return (void*)Marshal.AllocHGlobal((int)_Size);
    }

    internal static unsafe void delete(void* _Ptr)
    {
        Marshal.FreeHGlobal((IntPtr)_Ptr);
    }

    /// <summary>
    /// The allocators' report that memory ran out or a count was too large.
    /// </summary>
    internal static void ReportBadAlloc()
    {
        throw new OutOfMemoryException();
    }

    /// <summary>
    /// Allocates a marshalling buffer of _Size bytes.
    /// </summary>
    internal static unsafe NativeBuffer AllocateMarshalBuffer(uint _Size)
    {
        return new NativeBuffer { Pointer = @new(_Size) };
    }

    /// <summary>
    /// Frees a marshalling buffer.
    /// </summary>
    internal static unsafe void FreeMarshalBuffer(void* _Ptr)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Converts narrow characters (code page 3, the thread's) to wide ones; with no destination it
    /// only counts them.
    /// </summary>
    internal static unsafe int MultiByteToWideChar(uint _CodePage, uint _Flags, sbyte* _Src, int _Count, char* _Dest, int _Size)
    {
        string text = new string(_Src, 0, _Count, Encoding.Default);
        if (_Dest != null)
        {
            int length = Math.Min(_Size, text.Length);
            for (int i = 0; i < length; i++)
            {
                _Dest[i] = text[i];
            }
        }
        return text.Length;
    }

    internal static unsafe void __ExceptionPtrCopy(void* _Dest, void* _Src)
    {
        *(void**)_Dest = *(void**)_Src;
    }

    /// <summary>
    /// Copies the iterator _Right into _This and registers it with the same container.
    /// </summary>
    internal static unsafe void AssignIterator(global::std._Iterator_base12* _This, global::std._Iterator_base12* _Right)
    {
        _This->_Myproxy = _Right->_Myproxy;
    }

    /// <summary>
    /// Destructor of std::exception; the stand-in's exceptions own no text.
    /// </summary>
    internal static unsafe void DestroyException(global::std.exception* _This)
    {
    }

    /// <summary>
    /// Destructor and constructors of the safe-bool base; it holds no state.
    /// </summary>
    internal static unsafe void DestroySafeBoolBase(global::Safe_Bool_Base* _This)
    {
    }

    internal static unsafe global::Safe_Bool_Base* InitSafeBoolBase(global::Safe_Bool_Base* _This)
    {
        return _This;
    }

    internal static unsafe global::Safe_Bool_Base* InitSafeBoolBase(global::Safe_Bool_Base* _This, global::Safe_Bool_Base* _Right)
    {
        return _This;
    }

    /// <summary>
    /// Releases one owner of a shared counter. The stand-in's native objects belong to their
    /// wrappers, which free them, so a counter owns nothing to release.
    /// </summary>
    internal static unsafe void ReleaseCounter(global::boost.detail.sp_counted_base* _Counter)
    {
    }

    internal static void ReleaseCounter(uint _Counter)
    {
    }

    /// <summary>
    /// Takes a second reference to the error info container.
    /// </summary>
    internal static unsafe void AdoptErrorInfoContainer(global::boost.exception_detail.refcount_ptr_error_info_container* _This, global::boost.exception_detail.error_info_container* _Px)
    {
        _This->px = _Px;
    }

    /// <summary>
    /// Frees a narrow string's heap buffer (when built) and leaves _Newsize characters inline.
    /// </summary>
    internal static unsafe void TidyString(global::std.basic_string_char* _This, bool _Built, uint _Newsize)
    {
        if (_Built && 15 < _This->_Myres)
        {
            delete(_This->_Bx._Ptr);
        }
        _This->_Myres = 15;
        _This->_Mysize = _Newsize;
        ((sbyte*)_This)[_Newsize] = 0;
    }

    /// <summary>
    /// The same for a wide string, which holds 7 characters inline.
    /// </summary>
    internal static unsafe void TidyString(global::std.basic_string_wchar_t* _This, bool _Built, uint _Newsize)
    {
        if (_Built && 7 < _This->_Myres)
        {
            delete(_This->_Bx._Ptr);
        }
        _This->_Myres = 7;
        _This->_Mysize = _Newsize;
        ((char*)_This)[_Newsize] = '\0';
    }

    /// <summary>
    /// Assigns _Count narrow characters.
    /// </summary>
    internal static unsafe global::std.basic_string_char* AssignString(global::std.basic_string_char* _This, sbyte* _Ptr, uint _Count)
    {
        TidyString(_This, true, 0u);
        if (15 < _Count)
        {
            _This->_Bx._Ptr = (sbyte*)@new(_Count + 1);
            _This->_Myres = _Count;
        }
        sbyte* target = 15 < _This->_Myres ? _This->_Bx._Ptr : (sbyte*)_This;
        memmove(target, _Ptr, _Count);
        target[_Count] = 0;
        _This->_Mysize = _Count;
        return _This;
    }

    /// <summary>
    /// Assigns at most _Count characters of _Right from _Roff on.
    /// </summary>
    internal static unsafe global::std.basic_string_char* AssignString(global::std.basic_string_char* _This, global::std.basic_string_char* _Right, uint _Roff, uint _Count)
    {
        sbyte* source = 15 < _Right->_Myres ? _Right->_Bx._Ptr : (sbyte*)_Right;
        return AssignString(_This, source + _Roff, Math.Min(_Count, _Right->_Mysize - _Roff));
    }

    /// <summary>
    /// Assigns at most _Count wide characters of _Right from _Roff on.
    /// </summary>
    internal static unsafe global::std.basic_string_wchar_t* AssignString(global::std.basic_string_wchar_t* _This, global::std.basic_string_wchar_t* _Right, uint _Roff, uint _Count)
    {
        char* source = 7 < _Right->_Myres ? _Right->_Bx._Ptr : (char*)_Right;
        uint count = Math.Min(_Count, _Right->_Mysize - _Roff);
        TidyString(_This, true, 0u);
        if (7 < count)
        {
            _This->_Bx._Ptr = (char*)@new((count + 1) * 2);
            _This->_Myres = count;
        }
        char* target = 7 < _This->_Myres ? _This->_Bx._Ptr : (char*)_This;
        memmove(target, source + _Roff, count * 2);
        target[count] = '\0';
        _This->_Mysize = count;
        return _This;
    }

    /// <summary>
    /// Frees the elements of a vector of strings and its array.
    /// </summary>
    internal static unsafe void TidyVector(global::std.vector_basic_string_char* _This)
    {
        for (global::std.basic_string_char* s = _This->_Myfirst; s != _This->_Mylast; s++)
        {
            TidyString(s, true, 0u);
        }
        if (_This->_Myfirst != null)
        {
            delete(_This->_Myfirst);
        }
        _This->_Myfirst = _This->_Mylast = _This->_Myend = null;
    }

    /// <summary>
    /// Frees the array of a vector of shared pointers.
    /// </summary>
    internal static unsafe void TidyVector(global::std.lt* _This)
    {
        if (_This->_Myfirst != null)
        {
            delete(_This->_Myfirst);
        }
        _This->_Myfirst = _This->_Mylast = _This->_Myend = null;
    }

    /// <summary>
    /// Frees a vector's array (the first word of the vector).
    /// </summary>
    internal static unsafe void TidyVector(global::std.vector_shared_ptr_MappedProperty* _Vector)
    {
        FreeVectorArray(_Vector);
    }

    internal static unsafe void TidyVector(global::std.fc* _Vector)
    {
        FreeVectorArray(_Vector);
    }

    private static unsafe void FreeVectorArray(void* _Vector)
    {
        if (*(void**)_Vector != null)
        {
            delete(*(void**)_Vector);
            *(void**)_Vector = null;
        }
    }

    /// <summary>
    /// Orphans the iterators of a container; the stand-in's containers keep no iterator list.
    /// </summary>
    internal static unsafe void OrphanAll(global::std._Container_base0* _This)
    {
    }

    /// <summary>
    /// Destructor of the native UDP server; the stand-in's server is closed by UDPServer.Stop.
    /// </summary>
    internal static unsafe void DestroyServer(global::eldavan_1_2_58_0.connectionHandling.UDPServer* _This)
    {
    }

    /// <summary>
    /// A weak count taken from a shared count points to the same counter.
    /// </summary>
    internal static unsafe void InitWeakCount(global::boost.detail.weak_count* _This, global::boost.detail.shared_count* _Right)
    {
        *(void**)_This = _Right->pi_;
    }

    /// <summary>
    /// enable_shared_from_this: the object learns the shared pointer that owns it (its first
    /// words).
    /// </summary>
    internal static unsafe void InternalAcceptOwner(global::boost.nz* _Pe, global::boost.shared_ptr_ConnectionObserver* _Ppx, global::PriviNor.ConnectionHandling.InternalConnectionObserverHandler* _Py)
    {
        AcceptOwner(_Pe, _Ppx);
    }

    internal static unsafe void InternalAcceptOwner(global::boost.nz* _Pe, global::boost.shared_ptr_ConnectionObserverDoubleBuffered* _Ppx, global::eldavan_1_2_58_0.connectionHandling.ConnectionObserverDoubleBuffered* _Py)
    {
        AcceptOwner(_Pe, _Ppx);
    }

    internal static unsafe void InternalAcceptOwner(global::boost.nz* _Pe, global::boost.shared_ptr_ConnectionObserverDoubleBuffered* _Ppx, global::PriviNor.ConnectionHandling.InternalConnectionObserverDoubleBuffered* _Py)
    {
        AcceptOwner(_Pe, _Ppx);
    }

    internal static unsafe void InternalAcceptOwner(global::boost.enable_shared_from_this_UDPServer* _Pe, global::boost.shared_ptr_UDPServer* _Ppx, global::eldavan_1_2_58_0.connectionHandling.UDPServer* _Py)
    {
        AcceptOwner(_Pe, _Ppx);
    }

    private static unsafe void AcceptOwner(void* _Pe, void* _Ppx)
    {
        if (_Pe != null)
        {
            *(void**)_Pe = *(void**)_Ppx;
        }
    }

    /// <summary>
    /// Moves the shared pointers of [_First, _Last) to _Dest, 8 bytes each.
    /// </summary>
    internal static unsafe global::boost.shared_ptr_MappedProperty* UninitializedMove(global::boost.shared_ptr_MappedProperty* _First, global::boost.shared_ptr_MappedProperty* _Last, global::boost.shared_ptr_MappedProperty* _Dest, global::std._Wrap_alloc_shared_ptr_MappedProperty* _Al, void* _Hint, global::std._Nonscalar_ptr_iterator_tag _Category)
    {
        uint count = (uint)((byte*)_Last - (byte*)_First);
        memmove(_Dest, _First, count);
        return (global::boost.shared_ptr_MappedProperty*)((byte*)_Dest + count);
    }
}

internal partial class Module1
{
    /// <summary>
    /// Sets the update policy of a firmware comfort: the policy's handle lies in its shared
    /// pointer.
    /// </summary>
    internal static unsafe void SetUpdatePolicy(int _Comfort, global::boost.shared_ptr_UpdatePolicy* _Policy)
    {
        PriviNor.FirmwareHandling.FirmwareHandlingNativeExternal.SetUpdatePolicy(_Comfort, *(int*)_Policy);
    }
}
