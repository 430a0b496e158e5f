internal partial class Module1
{
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.exception_ptr* CopyExceptionPointer(global::std.exception_ptr* _This, global::std.exception_ptr* _Right_cref)
    {
        // The copy is done by __ExceptionPtrCopy on the raw storage. _This is returned so the
        // caller can use the result of the copy directly.
        __ExceptionPtrCopy((void*)_This, (void*)_Right_cref);
        return _This;
    }

    /// <summary>
    /// Copies _N two-byte characters by converting the count to bytes for memmove. For example, _N
    /// = 5 moves 10 bytes. memmove is used, so overlapping source and destination ranges are
    /// allowed.
    /// </summary>
    internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
    {
        return (char*)memmove(_S1, _S2, _N * 2);
    }

    /// <summary>
    /// Placement form: nothing is allocated. The storage the caller already owns at _Where is
    /// returned unchanged, so any construction happens in place.
    /// </summary>
    internal static unsafe void* @new(uint _Size, void* _Where)
    {
        return _Where;
    }

    internal static unsafe void delete(void* p0, void* p1)
    {
    }

    /// <summary>
    /// Unlike wmemmove, a zero _Count skips memmove entirely and returns _First1. A nonzero count
    /// is doubled into bytes, so _Count = 4 moves 8 bytes.
    /// </summary>
    internal static unsafe char* MoveWideChars(char* _First1, char* _First2, uint _Count)
    {
        return (0) < (_Count) ? (char*)memmove(_First1, _First2, _Count * 2) : _First1;
    }

    internal static unsafe void AssignWideChar(char* _Left, char* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// Counts bytes up to the first zero byte, which is not counted. _First must point at a
    /// zero-terminated sequence.
    /// </summary>
    internal static unsafe uint NarrowLength(sbyte* _First)
    {
        // The loop below advances before it tests. Without this check, an empty string would make
        // it read past the terminator.
        if (*_First == 0)
        {
            return 0;
        }

        // Trace for "ab": _End starts at 'a', steps to 'b' (nonzero), then to the terminator
        // (zero) and stops. The difference is 2.
        sbyte* _End = _First;
        do
        {
            _End++;
        }
        while (*_End != 0);

        // Subtracting sbyte pointers gives a byte count, which is narrowed to uint.
        return (uint)(_End - _First);
    }

    /// <summary>
    /// Narrow counterpart of MoveWideChars. The count is already in bytes, and a zero count returns
    /// _First1 without calling memmove.
    /// </summary>
    internal static unsafe sbyte* MoveNarrowChars(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        return 0 < _Count ? (sbyte*)memmove(_First1, _First2, _Count) : _First1;
    }

    internal static unsafe void AssignNarrowChar(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// The proxy and link are cleared first so that AssignIterator starts from an unregistered iterator.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std._Iterator_base12* CopyIterator(global::std._Iterator_base12* _This, global::std._Iterator_base12* _Right_cref)
    {
        // Both links are nulled before AssignIterator runs, so it never reads whatever happened to
        // be in the fresh storage.
        _This->_Myproxy = null;
        _This->_Mynextiter = null;
        AssignIterator(_This, _Right_cref);
        return _This;
    }

    /// <summary>
    /// Empty: destroying an iterator here releases nothing and does not unlink it from any proxy.
    /// </summary>
    internal static unsafe void DestroyIterator(global::std._Iterator_base12* _This)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.cm* CopyConstruct(global::std.cm* _This, global::std.cm* _Right)
    {
        return _This;
    }

    internal static unsafe void DestroyRuntimeError(global::std.runtime_error* _This)
    {
        DestroyException((global::std.exception*)_This);
    }

    /// <summary>
    /// Categories are compared by address only. Two distinct category objects never compare equal,
    /// even if their contents match.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CategoriesEqual(global::std.error_category* _This, global::std.error_category* _Right)
    {
        return _This == _Right;
    }

    internal static unsafe int ErrorCodeValue(global::std.error_code* _This)
    {
        return _This->_Myval;
    }

    internal static unsafe global::std.error_category* ErrorCodeCategory(global::std.error_code* _This)
    {
        return _This->_Mycat;
    }

    /// <summary>
    /// Fills the caller-owned condition in place and returns the same pointer. No validation is
    /// done on _Val or _Cat.
    /// </summary>
    internal static unsafe global::std.error_condition* InitErrorCondition(global::std.error_condition* _This, int _Val, global::std.error_category* _Cat)
    {
        _This->_Myval = _Val;
        _This->_Mycat = _Cat;
        return _This;
    }

    internal static unsafe int ErrorConditionValue(global::std.error_condition* _This)
    {
        return _This->_Myval;
    }

    internal static unsafe global::std.error_category* ErrorConditionCategory(global::std.error_condition* _This)
    {
        return _This->_Mycat;
    }

    /// <summary>
    /// Two conditions are equal only when they share the same category object (address comparison)
    /// and hold the same value. For example, value 2 in two different category objects compares
    /// unequal.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ErrorConditionsEqual(global::std.error_condition* _This, global::std.error_condition* _Right)
    {
        return _This->_Mycat == _Right->_Mycat && _This->_Myval == _Right->_Myval;
    }

    /// <summary>
    /// _Cond is caller-provided storage. It receives _Errval with this category as its owner and is
    /// returned as the result.
    /// </summary>
    internal static unsafe global::std.error_condition* DefaultErrorCondition(global::std.error_category* _Cat, global::std.error_condition* _Cond, int _Errval)
    {
        _Cond->_Myval = _Errval;
        _Cond->_Mycat = _Cat;
        return _Cond;
    }

    /// <summary>
    /// True only when the code belongs to exactly this category and carries _Errval. A code with a
    /// matching value from another category gives false.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CategoryEquivalent(global::std.error_category* _Cat, global::std.error_code* _Code, int _Errval)
    {
        return _Cat == _Code->_Mycat && _Code->_Myval == _Errval;
    }

    internal static unsafe void DestroySystemError(global::std.system_error* _This)
    {
        DestroyException((global::std.exception*)_This);
    }

    internal static unsafe void DestroyIosFailure(global::std.ios_base.failure* _This)
    {
        DestroyException((global::std.exception*)_This);
    }

    internal static unsafe global::std._Ignore* ForwardIgnore(global::std._Ignore* _Val)
    {
        return _Val;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.cz* CopyConstruct(global::std.cz* _This, global::std.cz* _Right_cref)
    {
        return _This;
    }

    /// <summary>
    /// Leaves the count empty. A null pi_ is what makes the release routines skip ReleaseCounter.
    /// </summary>
    internal static unsafe global::boost.detail.shared_count* InitSharedCount(global::boost.detail.shared_count* _This)
    {
        _This->pi_ = null; return _This;
    }

    /// <summary>
    /// Releases this holder's reference through ReleaseCounter. An empty count with a null pi_ is skipped.
    /// </summary>
    internal static unsafe void ReleaseSharedCount(global::boost.detail.shared_count* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            ReleaseCounter(tmp);
        }
    }

    /// <summary>
    /// Only the pi_ pointers are exchanged. No reference counts change, because each count object
    /// still has exactly one holder.
    /// </summary>
    internal static unsafe void SwapSharedCounts(global::boost.detail.shared_count* _This, global::boost.detail.shared_count* _Other)
    {
        global::boost.detail.sp_counted_base* tmp = _Other->pi_;
        _Other->pi_ = _This->pi_;
        _This->pi_ = tmp;
    }

    internal static unsafe void DestroyBadWeakPointer(global::boost.bad_weak_ptr* _This)
    {
        DestroyException((global::std.exception*)_This);
    }

    internal static void EnableSharedFromThis(global::boost.detail.sp_any_pointer p0, global::boost.detail.sp_any_pointer p1, global::boost.detail.sp_any_pointer p2)
    {
    }

    internal static unsafe void ReleaseSharedPointer(global::boost.de* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            ReleaseCounter(tmp);
        }
    }

    internal static unsafe global::PriviNor.ELDAVANResponseNativeExternal* CopyConstruct(global::PriviNor.ELDAVANResponseNativeExternal* _This, global::PriviNor.ELDAVANResponseNativeExternal* _Right_cref)
    {
        return _This;
    }

    internal static unsafe global::PriviNor.ELDAVANSharedNativeExternal* CopyConstruct(global::PriviNor.ELDAVANSharedNativeExternal* _This, global::PriviNor.ELDAVANSharedNativeExternal* _Right_cref)
    {
        return _This;
    }

    internal static unsafe global::PriviNor.ELDAVANNativeExternal* CopyConstruct(global::PriviNor.ELDAVANNativeExternal* _This, global::PriviNor.ELDAVANNativeExternal* _Right_cref)
    {
        return _This;
    }

    /// <summary>
    /// Only the count is released here; px is left as it was. The null check means an empty pointer
    /// never reaches ReleaseCounter.
    /// </summary>
    internal static unsafe void ReleaseSharedPointer(global::boost.shared_ptr_Connection* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            ReleaseCounter(tmp);
        }
    }

    /// <summary>
    /// A null px marks the holder as having no container yet. GetErrorInfoContainer then returns
    /// null.
    /// </summary>
    internal static unsafe global::boost.exception_detail.refcount_ptr_error_info_container* InitErrorInfoPointer(global::boost.exception_detail.refcount_ptr_error_info_container* _This)
    {
        _This->px = null; return _This;
    }

    internal static unsafe global::boost.exception_detail.refcount_ptr_error_info_container* CopyErrorInfoPointer(global::boost.exception_detail.refcount_ptr_error_info_container* _This, global::boost.exception_detail.refcount_ptr_error_info_container* _Right_cref)
    {
        // The source's container pointer is passed to AdoptErrorInfoContainer rather than written
        // to px directly, so that routine decides how the target takes it over.
        AdoptErrorInfoContainer(_This, _Right_cref->px);
        return _This;
    }

    internal static unsafe global::boost.exception_detail.error_info_container* GetErrorInfoContainer(global::boost.exception_detail.refcount_ptr_error_info_container* _This)
    {
        return _This->px;
    }

    /// <summary>
    /// Builds a narrow string from a zero-terminated byte sequence. The length comes from
    /// NarrowLength, so the terminator itself is not part of the assigned text.
    /// </summary>
    internal static unsafe global::std.basic_string_char* InitString(global::std.basic_string_char* _This, sbyte* _Ptr)
    {
        // Size and reserve are zeroed, then TidyString is called with false. This same empty-state
        // setup opens every InitString variant in this class before any content is assigned.
        _This->_Mysize = 0;
        _This->_Myres = 0;
        TidyString(_This, false, 0u);
        AssignString(_This, _Ptr, NarrowLength(_Ptr));

        return _This;
    }

    /// <summary>
    /// Destruction calls TidyString with true, while the InitString variants call it with false on
    /// a freshly zeroed string.
    /// </summary>
    internal static unsafe void DestroyString(global::std.basic_string_char* _This)
    {
        TidyString(_This, true, 0u);
    }

    internal static unsafe uint StringSize(global::std.basic_string_char* _This)
    {
        return _This->_Mysize;
    }

    internal static unsafe void DestroyString(global::std.basic_string_wchar_t* _This)
    {
        TidyString(_This, true, 0u);
    }

    internal static unsafe global::eldavan_1_2_58_0.connectionHandling.Connection* GetRawPointer(global::eldavan_1_2_58_0.utilities.bb* _This)
    {
        return _This->pi_;
    }

    internal static unsafe void DestroySafeBool(global::fe* _This)
    {
        DestroySafeBoolBase((global::Safe_Bool_Base*)_This);
    }

    internal static unsafe void ReleaseSharedPointer(global::boost.shared_ptr_AutoConnection* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            ReleaseCounter(tmp);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.basic_string_char* InitString(global::std.basic_string_char* _This, global::std.basic_string_char* _Right_cref)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        TidyString(_This, false, 0u);
        // The whole of _Right is requested as offset 0 with count uint.MaxValue, not with _Right's
        // own size.
        AssignString(_This, _Right_cref, 0u, uint.MaxValue);
        return _This;
    }

    internal static unsafe global::std.basic_string_char* AssignString(global::std.basic_string_char* _This, sbyte* _Ptr)
    {
        return AssignString(_This, _Ptr, NarrowLength(_Ptr));
    }

    internal static unsafe global::std.allocator_char* InitAllocator(global::std.allocator_char* _This)
    {
        return _This;
    }

    /// <summary>
    /// The element count p0 is ignored. The block is handed to delete by its pointer alone.
    /// </summary>
    internal static unsafe void Deallocate(global::std.allocator_char* _This, sbyte* _Ptr, uint p0)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// A zero count returns null without allocating. When the allocation fails, ReportBadAlloc is called and
    /// null is returned.
    /// </summary>
    internal static unsafe sbyte* Allocate(global::std.allocator_char* _This, uint _Count)
    {
        // sbrk stays null when _Count is zero. The null test below therefore only raises
        // ReportBadAlloc for a nonzero request.
        void* sbrk = null;
        if (_Count != 0)
        {
            if (_Count <= 0xffffffff)
            {
                sbrk = @new(_Count);
            }
            if (sbrk == null)
            {
                ReportBadAlloc();
                return null;
            }
        }

        return (sbyte*)sbrk;
    }

    /// <summary>
    /// The allocator argument is not used. Only size and reserve are reset to zero.
    /// </summary>
    internal static unsafe global::std._String_alloc_char* InitStringValue(global::std._String_alloc_char* _This, global::std.allocator_char* _Al)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        return _This;
    }

    internal static unsafe global::std._Wrap_alloc_char* GetAllocator(global::std._String_alloc_char* _This, global::std._Wrap_alloc_char* _Right)
    {
        return _Right;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.basic_string_wchar_t* InitString(global::std.basic_string_wchar_t* _This, global::std.basic_string_wchar_t* _Right_cref)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        TidyString(_This, false, 0u);
        AssignString(_This, _Right_cref, 0u, uint.MaxValue);
        return _This;
    }

    internal static unsafe uint StringSize(global::std.basic_string_wchar_t* _This)
    {
        return _This->_Mysize;
    }

    internal static unsafe global::std.allocator_wchar_t* InitAllocator(global::std.allocator_wchar_t* _This)
    {
        return _This;
    }

    internal static unsafe global::std._String_alloc_wchar_t* InitStringValue(global::std._String_alloc_wchar_t* _This, global::std.allocator_wchar_t* _Al)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        return _This;
    }

    internal static unsafe global::std._Wrap_alloc_wchar_t* GetAllocator(global::std._String_alloc_wchar_t* _This, global::std._Wrap_alloc_wchar_t* _Right)
    {
        return _Right;
    }

    /// <summary>
    /// Both the object pointer and the count pointer are nulled. The result is an empty holder that
    /// ReleaseSharedPointer will skip.
    /// </summary>
    internal static unsafe global::boost.shared_ptr_AutoConnection* InitSharedPointer(global::boost.shared_ptr_AutoConnection* _This)
    {
        _This->px = null;
        _This->pi_ = null; return _This;
    }

    internal static unsafe global::eldavan_1_2_58_0.connectionHandling.Connection* GetRawPointer(global::boost.shared_ptr_Connection* _This)
    {
        return _This->px;
    }

    /// <summary>
    /// Always yields the source allocator, so the destination's allocator plays no part in the
    /// choice.
    /// </summary>
    internal static unsafe global::std._Wrap_alloc_char* SelectAllocator(global::std._Wrap_alloc_char* _Dest, global::std._Wrap_alloc_char* _Source)
    {
        return _Source;
    }

    internal static unsafe global::std._Wrap_alloc_char* CopyAllocator(global::std._Wrap_alloc_char* _Candidate)
    {
        return _Candidate;
    }

    internal static unsafe void Deallocate(global::std._Wrap_alloc_char* _This, sbyte* _Ptr, uint p1)
    {
        delete(_Ptr);
    }

    internal static unsafe global::std._String_val_char* InitStringValue(global::std._String_val_char* _This)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        return _This;
    }

    /// <summary>
    /// Sets the wide string's size and writes a zero character right after the last one. _Newsize
    /// must be below the current capacity.
    /// </summary>
    internal static unsafe void SetStringEnd(global::std.basic_string_wchar_t* _This, uint _Newsize)
    {
        _This->_Mysize = _Newsize;
        // A reserve of 8 or more means the characters live at _Bx._Ptr; a smaller reserve means
        // they sit inside the object itself. For example, _Myres = 7 writes the terminator at the
        // object's own address plus _Newsize characters.
        char* _Ptr = (8) <= (_This->_Myres) ? _This->_Bx._Ptr : (char*)_This;
        _Ptr[_Newsize] = '\0';
    }

    internal static unsafe global::std._Wrap_alloc_wchar_t* SelectAllocator(global::std._Wrap_alloc_wchar_t* _Dest, global::std._Wrap_alloc_wchar_t* _Source)
    {
        return _Source;
    }

    internal static unsafe global::std._Wrap_alloc_wchar_t* CopyAllocator(global::std._Wrap_alloc_wchar_t* _Candidate)
    {
        return _Candidate;
    }

    internal static unsafe void Deallocate(global::std._Wrap_alloc_wchar_t* _This, char* _Ptr, uint p1)
    {
        delete(_Ptr);
    }

    internal static unsafe global::std._String_val_wchar_t* InitStringValue(global::std._String_val_wchar_t* _This)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        return _This;
    }

    /// <summary>
    /// A fixed limit that does not depend on the string's contents. The wide variant below returns
    /// a value roughly half this size.
    /// </summary>
    internal static unsafe uint MaxSize(global::std.basic_string_char* _This)
    {
        return 0xfffffffe;
    }

    /// <summary>
    /// Reports whether _Ptr points at one of the string's current characters. The position just
    /// past the last character, where the terminator is, is excluded.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsInside(global::std.basic_string_char* _This, sbyte* _Ptr)
    {
        if (((void*)0) != _Ptr)
        {
            // Both bounds start from the same address: the object itself when _Myres is 15 or
            // less, otherwise the block at _Bx._Ptr.
            sbyte* _Ptr2 = _This->_Myres <= (15) ? (sbyte*)_This : _This->_Bx._Ptr;

            sbyte* _Ptr1 = _This->_Myres <= (15) ? (sbyte*)_This : _This->_Bx._Ptr;
            // Trace for an inline string of size 5 at address A: A through A+4 give true, while
            // A+5 and anything below A give false. A null _Ptr never reaches this test and returns
            // false.
            if (_Ptr2 <= _Ptr && _Ptr < _Ptr1 + _This->_Mysize)
            {
                return true;
            }
        }

        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.allocator_char* InitAllocator(global::std.allocator_char* p0, global::std.allocator_char* p1)
    {
        return p0;
    }

    internal static unsafe global::std._Wrap_alloc_char* CopyAllocator(global::std._Wrap_alloc_char* p0, global::std.allocator_char* _Right)
    {
        return p0;
    }

    internal static unsafe global::std.allocator_char* CopyAllocator(global::std.allocator_char* p0, global::std.allocator_char* _Al)
    {
        return p0;
    }

    internal static unsafe uint MaxSize(global::std.basic_string_wchar_t* _This)
    {
        return 0x7ffffffe;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.allocator_wchar_t* InitAllocator(global::std.allocator_wchar_t* p0, global::std.allocator_wchar_t* p1)
    {
        return p0;
    }

    internal static unsafe void Deallocate(global::std.allocator_wchar_t* _This, char* _Ptr, uint p1)
    {
        delete(_Ptr);
    }

    internal static unsafe global::std._Wrap_alloc_wchar_t* CopyAllocator(global::std._Wrap_alloc_wchar_t* p0, global::std.allocator_wchar_t* _Right)
    {
        return p0;
    }

    internal static unsafe global::std.allocator_wchar_t* CopyAllocator(global::std.allocator_wchar_t* p0, global::std.allocator_wchar_t* _Al)
    {
        return p0;
    }

    internal static unsafe global::std.allocator_char* SelectAllocator(global::std.allocator_char* p0, global::std.allocator_char* _Other)
    {
        return _Other;
    }

    internal static unsafe sbyte* Allocate(global::std._Wrap_alloc_char* _This, uint _Count)
    {
        void* sbrk = null;
        if (_Count != 0)
        {
            if (_Count <= 0xffffffff)
            {
                sbrk = @new(_Count);
            }
            if (sbrk == null)
            {
                ReportBadAlloc();
                return null;
            }
        }

        return (sbyte*)sbrk;
    }

    internal static unsafe uint MaxSize(global::std._Wrap_alloc_char* _This)
    {
        return 0xffffffff;
    }

    internal static unsafe global::std.allocator_wchar_t* SelectAllocator(global::std.allocator_wchar_t* _This, global::std.allocator_wchar_t* _Right)
    {
        return _Right;
    }

    /// <summary>
    /// Wide allocation works in two-byte units. For example, _Count = 3 requests 6 bytes. Above
    /// 2147483647 nothing is requested, sbrk stays null, and the call ends in ReportBadAlloc and
    /// null.
    /// </summary>
    internal static unsafe char* Allocate(global::std._Wrap_alloc_wchar_t* _This, uint _Count)
    {
        void* sbrk = null;
        if (_Count != 0)
        {
            if (_Count <= 2147483647)
            {
                sbrk = @new(_Count * 2);
            }
            if (sbrk == null)
            {
                ReportBadAlloc();
                return null;
            }
        }

        return (char*)sbrk;
    }

    internal static unsafe uint MaxSize(global::std._Wrap_alloc_wchar_t* _This)
    {
        return 0x7fffffff;
    }

    internal static unsafe uint MaxSizeOfAllocator(global::std.allocator_char* _Al)
    {
        return 0xffffffff;
    }

    /// <summary>
    /// Same rules as the wrapped wide allocator above: zero gives null with no allocation, counts
    /// up to 2147483647 request twice as many bytes, and larger counts report a bad allocation.
    /// </summary>
    internal static unsafe char* Allocate(global::std.allocator_wchar_t* _This, uint _Count)
    {
        void* sbrk = null;
        if (_Count != 0)
        {
            if (_Count <= 2147483647)
            {
                sbrk = @new(_Count * 2);
            }
            if (sbrk == null)
            {
                ReportBadAlloc();
                return null;
            }
        }

        return (char*)sbrk;
    }

    internal static unsafe uint MaxSizeOfAllocator(global::std.allocator_wchar_t* _Al)
    {
        return 0x7fffffff;
    }

    internal static unsafe uint MaxSize(global::std.allocator_char* _This)
    {
        return 0xffffffff;
    }

    internal static unsafe uint MaxSize(global::std.allocator_wchar_t* _This)
    {
        return 0x7fffffff;
    }

    /// <summary>
    /// Stores the pointer value *_V0 into the slot *_Ptr. A null slot address makes the call do
    /// nothing, and *_V0 is never read in that case.
    /// </summary>
    internal static unsafe void ConstructElement(global::std._Wrap_alloc_char* _This, sbyte** _Ptr, sbyte** _V0)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_V0;
        }
    }

    /// <summary>
    /// Elements are plain pointers, so there is nothing to tear down. The pointed-to characters are
    /// not freed here.
    /// </summary>
    internal static unsafe void DestroyElement(global::std._Wrap_alloc_char* _This, sbyte** _Ptr)
    {
    }

    internal static unsafe sbyte* ForwardPointer(sbyte* _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte* AllocateNarrowChars(uint _Count, sbyte* p1)
    {
        void* sbrk = null;
        if (_Count != 0)
        {
            if (_Count <= 0xffffffff)
            {
                sbrk = @new(_Count);
            }
            if (sbrk == null)
            {
                ReportBadAlloc();
                return null;
            }
        }

        return (sbyte*)sbrk;
    }

    internal static unsafe void ConstructElement(global::std._Wrap_alloc_wchar_t* _This, char** _Ptr, char** _V0)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_V0;
        }
    }

    internal static unsafe void DestroyElement(global::std._Wrap_alloc_wchar_t* _This, char** _Ptr)
    {
    }

    internal static unsafe char* ForwardPointer(char* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Zero gives null with no allocation. Counts above 2147483647 go to ReportBadAlloc because doubling them
    /// would overflow.
    /// </summary>
    internal static unsafe char* AllocateWideChars(uint _Count, char* p1)
    {
        void* sbrk = null;
        if (_Count != 0)
        {
            if (_Count <= 2147483647)
            {
                sbrk = @new(_Count * 2);
            }
            if (sbrk == null)
            {
                ReportBadAlloc();
                return null;
            }
        }

        return (char*)sbrk;
    }

    /// <summary>
    /// Both fields are swapped so that each holder keeps its object pointer paired with the count
    /// that tracks it. Swapping only one field would mismatch them. No counts are changed.
    /// </summary>
    internal static unsafe void SwapSharedPointers(global::boost.shared_ptr_AutoConnection* _This, global::boost.shared_ptr_AutoConnection* other)
    {
        {
            var tmp = _This->px;
            _This->px = other->px;
            other->px = tmp;
        }

        {
            var tmp = _This->pi_;
            _This->pi_ = other->pi_;
            other->pi_ = tmp;
        }
    }

    internal static unsafe sbyte** ForwardPointer(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructElementWithAllocator(global::std.allocator_char* _Al, sbyte** _Ptr, sbyte** _V0)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_V0;
        }
    }

    internal static unsafe void DestroyElementWithAllocator(global::std.allocator_char* _Al, sbyte** _Ptr)
    {
    }

    internal static unsafe char** ForwardPointer(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructElementWithAllocator(global::std.allocator_wchar_t* _Al, char** _Ptr, char** _V0)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_V0;
        }
    }

    internal static unsafe void DestroyElementWithAllocator(global::std.allocator_wchar_t* _Al, char** _Ptr)
    {
    }

    /// <summary>
    /// Exchanges the two stored AutoConnection pointers through a temporary. Neither pointed-to
    /// object is touched.
    /// </summary>
    internal static unsafe void SwapPointers(global::eldavan_1_2_58_0.connectionHandling.AutoConnection** _Left, global::eldavan_1_2_58_0.connectionHandling.AutoConnection** _Right)
    {
        global::eldavan_1_2_58_0.connectionHandling.AutoConnection* _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }

    internal static unsafe void ConstructElement(global::std.allocator_char* _This, sbyte** _Ptr, sbyte** _V0)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_V0;
        }
    }

    internal static unsafe void DestroyElement(global::std.allocator_char* _This, sbyte** _Ptr)
    {
    }

    internal static unsafe void ConstructElement(global::std.allocator_wchar_t* _Al, char** _Ptr, char** _V0)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_V0;
        }
    }

    internal static unsafe void DestroyElement(global::std.allocator_wchar_t* _Al, char** _Ptr)
    {
    }

    internal static unsafe global::eldavan_1_2_58_0.connectionHandling.AutoConnection** ForwardPointer(global::eldavan_1_2_58_0.connectionHandling.AutoConnection** _Arg)
    {
        return _Arg;
    }

    internal static unsafe global::boost.detail.sp_any_pointer* InitAnyPointer(global::boost.detail.sp_any_pointer* p0, global::boost.shared_ptr_AutoConnection* p1)
    {
        return p0;
    }

    internal static unsafe global::boost.detail.sp_any_pointer* InitAnyPointer(global::boost.detail.sp_any_pointer* p0, global::eldavan_1_2_58_0.connectionHandling.AutoConnection* p1)
    {
        return p0;
    }

    /// <summary>
    /// Returns null for any requested type, so no deleter is ever reported from this object.
    /// </summary>
    internal static unsafe void* GetDeleter(global::boost.detail.gv* _This, type_info* ti)
    {
        return null;
    }

    /// <summary>
    /// Like GetDeleter, this reports no deleter.
    /// </summary>
    internal static unsafe void* GetUntypedDeleter(global::boost.detail.gv* _This)
    {
        return null;
    }

    /// <summary>
    /// Returns the number of wide characters needed to hold the converted text plus one slot for
    /// the terminator. ConvertNarrowToWide writes that terminator.
    /// </summary>
    internal static unsafe uint ConvertedStringSize(sbyte* _str, uint _count)
    {
        uint _retval;

        // The count is later cast to int for MultiByteToWideChar. Anything above 0x7fffffff would
        // turn negative, so it is rejected first.
        if (_count > 0x7fffffff)
        {
            throw new global::System.ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }

        /* Find out how long the wide char string should be */
        _retval = (uint)MultiByteToWideChar(3, 0, _str, (int)_count, null, 0);
        // A zero result counts as failure only when there was input to convert. An empty source
        // with _count = 0 passes and yields 1.
        if (_retval == 0 && _count != 0)
        {
            throw new global::System.ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
        }

        // Trace: a 3-byte source that converts to 3 wide characters returns 4, leaving room for
        // the zero written after them.
        return _retval + 1;
    }

    /// <summary>
    /// _size is the capacity of _dest in wide characters, terminator included, as returned by
    /// ConvertedStringSize. On success _dest holds the converted text followed by a zero character.
    /// </summary>
    internal static unsafe void ConvertNarrowToWide(char* _dest, uint _size, sbyte* _src, uint _count)
    {
        uint _retval = 0;

        // Both values are cast to int for MultiByteToWideChar, so either one above 0x7fffffff is
        // refused before any conversion.
        if (_size > 0x7fffffff || _count > 0x7fffffff)
        {
            throw new global::System.ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }

        _retval = (uint)MultiByteToWideChar(3, 0, _src, (int)_count, _dest, (int)_size);
        /* If successful, null-terminate The string */
        if (_retval < _size)
        {
            // Success needs a free slot after the converted characters (_retval < _size) and
            // either a nonzero result or a one-slot buffer. For example, _size = 4 and _retval = 3
            // writes the zero at _dest[3]. _size = 1 with an empty source writes it at _dest[0]. A
            // zero result with a larger buffer, or _retval equal to _size, falls through to the
            // exception.
            if (_retval != 0 || _size == 1)
            {
                _dest[_retval] = '\0';
                return;
            }
        }

        /* Otherwise throw an exception */
        throw new global::System.ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
    }

    internal static unsafe void ReleaseSharedPointer(global::boost.lm* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            ReleaseCounter(tmp);
        }
    }

    /// <summary>
    /// The count is released only when pi_ is set. px keeps its value, so the holder should not be
    /// used for access afterwards.
    /// </summary>
    internal static unsafe void ReleaseSharedPointer(global::boost.shared_ptr_Comfort* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            ReleaseCounter(tmp);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::lo* InitSafeBool(global::lo* p0, global::lo* p1)
    {
        InitSafeBoolBase((global::Safe_Bool_Base*)p0, (global::Safe_Bool_Base*)p1);
        return p0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::dd* InitSafeBool(global::dd* p0, global::dd* p1)
    {
        InitSafeBoolBase((global::Safe_Bool_Base*)p0, (global::Safe_Bool_Base*)p1);
        return p0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::fe* InitSafeBool(global::fe* p0, global::fe* p1)
    {
        InitSafeBoolBase((global::Safe_Bool_Base*)p0, (global::Safe_Bool_Base*)p1);
        return p0;
    }

    internal static unsafe void ReleaseSharedPointer(global::boost.shared_ptr_ConnectionObserver* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            ReleaseCounter(tmp);
        }
    }

    internal static unsafe void ReleaseSharedPointer(global::boost.lq* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            ReleaseCounter(tmp);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::lr* InitSafeBool(global::lr* p0, global::lr* p1)
    {
        InitSafeBoolBase((global::Safe_Bool_Base*)p0, (global::Safe_Bool_Base*)p1);
        return p0;
    }

    /// <summary>
    /// Produces an empty narrow string using the same zeroed size and reserve plus
    /// TidyString(false) setup as the other constructors, with nothing assigned afterwards.
    /// </summary>
    internal static unsafe global::std.basic_string_char* InitString(global::std.basic_string_char* _This)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        TidyString(_This, false, 0u);
        return _This;
    }

    /// <summary>
    /// Sets up this string as empty, then takes _Right's contents through MoveStringContents, which
    /// also resets _Right.
    /// </summary>
    internal static unsafe global::std.basic_string_char* InitStringByMove(global::std.basic_string_char* _This, global::std.basic_string_char* _Right)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        TidyString(_This, false, 0u);
        MoveStringContents(_This, _Right);
        return _This;
    }

    /// <summary>
    /// Returns the same stored character count as StringSize.
    /// </summary>
    internal static unsafe uint StringLength(global::std.basic_string_char* _This)
    {
        return _This->_Mysize;
    }

    /// <summary>
    /// _size counts wide characters, so the byte request is doubled: _size = 10 asks
    /// AllocateMarshalBuffer for 20 bytes. Any _size above 2147483647 passes 0xffffffff instead of
    /// a doubled value that would wrap around.
    /// </summary>
    internal static unsafe global::msclr.interop.details.char_buffer_wchar_t* InitCharBuffer(global::msclr.interop.details.char_buffer_wchar_t* _This, uint _size)
    {
        _This->m_pPtr = AllocateMarshalBuffer(2147483647 < _size ? 0xffffffff : _size * 2);
        return _This;
    }

    /// <summary>
    /// Frees whatever m_pPtr currently holds. After ReleaseCharBuffer that is null, not the block
    /// handed out.
    /// </summary>
    internal static unsafe void DestroyCharBuffer(global::msclr.interop.details.char_buffer_wchar_t* _This)
    {
        FreeMarshalBuffer(_This->m_pPtr);
    }

    internal static unsafe char* GetCharBuffer(global::msclr.interop.details.char_buffer_wchar_t* _This)
    {
        return _This->m_pPtr;
    }

    /// <summary>
    /// The narrow buffer asks for exactly _size bytes, with no doubling.
    /// </summary>
    internal static unsafe global::msclr.interop.details.char_buffer_char* InitCharBuffer(global::msclr.interop.details.char_buffer_char* _This, uint _size)
    {
        _This->m_pPtr = AllocateMarshalBuffer(_size);
        return _This;
    }

    internal static unsafe void DestroyCharBuffer(global::msclr.interop.details.char_buffer_char* _This)
    {
        FreeMarshalBuffer(_This->m_pPtr);
    }

    internal static unsafe sbyte* GetCharBuffer(global::msclr.interop.details.char_buffer_char* _This)
    {
        return _This->m_pPtr;
    }

    /// <summary>
    /// Hands the buffer to the caller and clears m_pPtr. A later DestroyCharBuffer then passes null
    /// to FreeMarshalBuffer instead of freeing the returned block.
    /// </summary>
    internal static unsafe sbyte* ReleaseCharBuffer(global::msclr.interop.details.char_buffer_char* _This)
    {
        sbyte* o = _This->m_pPtr;
        _This->m_pPtr = null;
        return o;
    }

    internal static unsafe global::boost.de* InitSharedPointer(global::boost.de* _This)
    {
        _This->px = null;
        _This->pi_ = null; return _This;
    }

    internal static unsafe global::eldavan_1_2_58_0.utilities.ELDAVANIndication* GetRawPointer(global::boost.de* _This)
    {
        return _This->px;
    }

    internal static unsafe void DestroySafeBool(global::dd* _This)
    {
        DestroySafeBoolBase((global::Safe_Bool_Base*)_This);
    }

    /// <summary>
    /// Allocates a handle whose target is null, so the target can later be set in place by AssignSelectorRoot
    /// without allocating a new handle.
    /// </summary>
    [global::System.Security.SecuritySafeCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static unsafe global::gcroot_ComfortDeviceSelector* CreateSelectorRoot(global::gcroot_ComfortDeviceSelector* _This)
    {
        var _gcroot = global::System.Runtime.InteropServices.GCHandle.Alloc(null);

        _This->m_pPtr = global::System.Runtime.InteropServices.GCHandle.ToIntPtr(_gcroot).ToPointer();
        return _This;
    }

    /// <summary>
    /// The handle created here keeps t reachable from unmanaged storage until DestroySelectorRoot
    /// frees it.
    /// </summary>
    internal static unsafe global::gcroot_ComfortDeviceSelector* CreateSelectorRoot(global::gcroot_ComfortDeviceSelector* _This, global::PriviNor.ConnectionHandling.ComfortDeviceSelector t)
    {
        var _gcroot = global::System.Runtime.InteropServices.GCHandle.Alloc(t);

        _This->m_pPtr = global::System.Runtime.InteropServices.GCHandle.ToIntPtr(_gcroot).ToPointer();
        return _This;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::gcroot_ComfortDeviceSelector* CreateSelectorRoot(global::gcroot_ComfortDeviceSelector* p0, global::gcroot_ComfortDeviceSelector* p1)
    {
        // Copying reads the source's target and allocates a separate handle for it. The two roots
        // can then be destroyed independently without freeing each other's handle.
        var _gcroot = global::System.Runtime.InteropServices.GCHandle.Alloc(global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(p1->m_pPtr)).Target);

        p0->m_pPtr = global::System.Runtime.InteropServices.GCHandle.ToIntPtr(_gcroot).ToPointer();

        return p0;
    }

    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static unsafe void DestroySelectorRoot(global::gcroot_ComfortDeviceSelector* _Mydata)
    {
        // Frees the handle and nulls m_pPtr. The root no longer keeps its target reachable and
        // must not be read until a new handle is stored.
        global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(_Mydata->m_pPtr)).Free();
        _Mydata->m_pPtr = null;
    }

    /// <summary>
    /// Reuses _Mydata's existing handle and only changes its target, so _Mydata must already hold a
    /// live handle, for example from CreateSelectorRoot. val's handle is left untouched.
    /// </summary>
    internal static unsafe global::gcroot_ComfortDeviceSelector* AssignSelectorRoot(global::gcroot_ComfortDeviceSelector* _Mydata, global::gcroot_ComfortDeviceSelector* val)
    {
        var _gcroot = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(_Mydata->m_pPtr));
        _gcroot.Target = ReadSelectorRoot(val);
        return _Mydata;
    }

    /// <summary>
    /// Reads the handle's current target and casts it. A null target yields null, and a target of
    /// another type makes the cast throw InvalidCastException.
    /// </summary>
    [global::System.Security.SecuritySafeCritical]
    internal static unsafe global::PriviNor.ConnectionHandling.ComfortDeviceSelector GetSelectorFromRoot(global::gcroot_ComfortDeviceSelector* _Mydata)
    {
        var _gcroot = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(_Mydata->m_pPtr));
        return (global::PriviNor.ConnectionHandling.ComfortDeviceSelector)_gcroot.Target;
    }

    internal static unsafe global::eldavan_1_2_58_0.connectionHandling.Comfort* GetRawPointer(global::eldavan_1_2_58_0.utilities.lg* _This)
    {
        return _This->pi_;
    }

    internal static unsafe void DestroySafeBool(global::lo* _This)
    {
        DestroySafeBoolBase((global::Safe_Bool_Base*)_This);
    }

    internal static unsafe void DestroySafeBool(global::lx* _This)
    {
        DestroySafeBoolBase((global::Safe_Bool_Base*)_This);
    }

    internal static unsafe void DestroyVector(global::std.vector_basic_string_char* _This)
    {
        TidyVector(_This);
    }

    /// <summary>
    /// Subtracting typed pointers yields a count of elements, not bytes. For example, three strings
    /// between _Myfirst and _Mylast give 3.
    /// </summary>
    internal static unsafe uint Size(global::std.vector_basic_string_char* _This)
    {
        return ((uint)(_This->_Mylast - _This->_Myfirst));
    }

    /// <summary>
    /// No bounds check is made: _Pos must be below Size, or the returned address lies outside the
    /// stored elements.
    /// </summary>
    internal static unsafe global::std.basic_string_char* Subscript(global::std.vector_basic_string_char* _This, uint _Pos)
    {
        return &_This->_Myfirst[_Pos];
    }

    internal static unsafe void DestroySafeBool(global::lr* _This)
    {
        DestroySafeBoolBase((global::Safe_Bool_Base*)_This);
    }

    internal static unsafe void DestroyVector(global::std.lt* _This)
    {
        TidyVector(_This);
    }

    /// <summary>
    /// Element count from the difference of the two typed pointers, as in the string-vector Size
    /// above.
    /// </summary>
    internal static unsafe uint Size(global::std.lt* _This)
    {
        return ((uint)(_This->_Mylast - _This->_Myfirst));
    }

    internal static unsafe global::boost.lq* Subscript(global::std.lt* _This, uint _Pos)
    {
        return &_This->_Myfirst[_Pos];
    }

    internal static unsafe void ReleaseSharedPointer(global::boost.mb* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            ReleaseCounter(tmp);
        }
    }

    internal static unsafe global::lr* InitSafeBool(global::lr* _This)
    {
        InitSafeBoolBase((global::Safe_Bool_Base*)_This);
        return _This;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::lx* InitSafeBool(global::lx* p0, global::lx* p1)
    {
        InitSafeBoolBase((global::Safe_Bool_Base*)p0, (global::Safe_Bool_Base*)p1);
        return p0;
    }

    /// <summary>
    /// Transfers _Right's characters into _This, which must already be an empty string. Inline
    /// contents are copied byte for byte, while a heap block changes owner without copying.
    /// </summary>
    internal static unsafe void MoveStringContents(global::std.basic_string_char* _This, global::std.basic_string_char* _Right)
    {
        // A reserve of 15 or less means the characters sit inside the object, so they must be
        // copied; there is no separate block to hand over.
        if ((uint)(_Right->_Myres) <= (15))
        {
            // One extra byte carries the terminator. A size of 5 copies 6 bytes from _Right's
            // object start into _This. The copy is skipped only if the addition wraps to zero.
            uint _Newsize = _Right->_Mysize + 1;
            if (0 < _Newsize)
            {
                memmove(_This, _Right, _Newsize);
            }
        }
        else
        {
            // The heap block is taken over and _Right's pointer is nulled, so the later TidyString
            // on _Right cannot free the block _This now owns.
            _This->_Bx._Ptr = _Right->_Bx._Ptr;
            _Right->_Bx._Ptr = null;
        }

        // Size and reserve are copied after the contents, so _This reports the same inline or heap
        // layout that the data now has.
        _This->_Mysize = _Right->_Mysize;
        _This->_Myres = _Right->_Myres;
        // _Right is reset with the same TidyString(false) call used by the constructors, leaving
        // it as a valid empty string.
        TidyString(_Right, false, 0u);
    }

    internal static unsafe void IgnoreOwner(global::boost.de*** p0)
    {
    }

    /// <summary>
    /// Same read as GetSelectorFromRoot. AssignSelectorRoot uses it to fetch the source's target
    /// before storing it in its own handle.
    /// </summary>
    [global::System.Security.SecuritySafeCritical]
    internal static unsafe global::PriviNor.ConnectionHandling.ComfortDeviceSelector ReadSelectorRoot(global::gcroot_ComfortDeviceSelector* _Mydata)
    {
        var _gcroot = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(_Mydata->m_pPtr));
        return (global::PriviNor.ConnectionHandling.ComfortDeviceSelector)_gcroot.Target;
    }

    internal static unsafe global::eldavan_1_2_58_0.connectionHandling.Comfort* GetRawPointer(global::boost.shared_ptr_Comfort* _This)
    {
        return _This->px;
    }
}
