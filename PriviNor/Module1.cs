internal partial class Module1
{
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.exception_ptr* bba(global::std.exception_ptr* _This, global::std.exception_ptr* _Right_cref)
    {
        __ExceptionPtrCopy((void*)_This, (void*)_Right_cref);
        return _This;
    }

    /// <summary>
    /// _N counts wide chars, and memmove takes bytes, so the count is doubled. For example, 4 chars
    /// move 8 bytes.
    /// </summary>
    internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
    {
        return (char*)memmove(_S1, _S2, _N * 2);
    }

    internal static unsafe void* @new(uint __unnamed000, void* _Where)
    {
        return _Where;
    }

    internal static unsafe void delete(void* p0, void* p1)
    {
    }

    /// <summary>
    /// A zero count returns the destination unchanged without calling memmove.
    /// </summary>
    internal static unsafe char* bbc(char* _First1, char* _First2, uint _Count)
    {
        return (0) < (_Count) ? (char*)memmove(_First1, _First2, _Count * 2) : _First1;
    }

    internal static unsafe void bbd(char* _Left, char* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// Length of a zero-terminated narrow string, not counting the terminator. An empty string
    /// returns 0 without scanning.
    /// </summary>
    internal static unsafe uint bbe(sbyte* _First)
    {
        if (*_First == 0)
        {
            return 0;
        }

        sbyte* _End = _First;
        do
        {
            _End++;
        }
        while (*_End != 0);

        return (uint)(_End - _First);
    }

    /// <summary>
    /// A zero count returns the destination unchanged without calling memmove.
    /// </summary>
    internal static unsafe sbyte* bbg(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        return 0 < _Count ? (sbyte*)memmove(_First1, _First2, _Count) : _First1;
    }

    internal static unsafe void bbh(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// The proxy and link are cleared first so that bbj starts from an unregistered iterator.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std._Iterator_base12* bbi(global::std._Iterator_base12* _This, global::std._Iterator_base12* _Right_cref)
    {
        _This->_Myproxy = null;
        _This->_Mynextiter = null;
        bbj(_This, _Right_cref);
        return _This;
    }

    internal static unsafe void bbl(global::std._Iterator_base12* _This)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.cm* bbm(global::std.cm* _This, global::std.cm* _Right)
    {
        return _This;
    }

    internal static unsafe void bbt(global::std.runtime_error* _This)
    {
        dau((global::std.exception*)_This);
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool bby(global::std.error_category* _This, global::std.error_category* _Right)
    {
        return _This == _Right;
    }

    internal static unsafe int bca(global::std.error_code* _This)
    {
        return _This->_Myval;
    }

    internal static unsafe global::std.error_category* bcb(global::std.error_code* _This)
    {
        return _This->_Mycat;
    }

    internal static unsafe global::std.error_condition* bcc(global::std.error_condition* _This, int _Val, global::std.error_category* _Cat)
    {
        _This->_Myval = _Val;
        _This->_Mycat = _Cat;
        return _This;
    }

    internal static unsafe int bcd(global::std.error_condition* _This)
    {
        return _This->_Myval;
    }

    internal static unsafe global::std.error_category* bce(global::std.error_condition* _This)
    {
        return _This->_Mycat;
    }

    /// <summary>
    /// Categories are compared by address, so equal values from different category objects are
    /// unequal.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool bcf(global::std.error_condition* _This, global::std.error_condition* _Right)
    {
        return _This->_Mycat == _Right->_Mycat && _This->_Myval == _Right->_Myval;
    }

    internal static unsafe global::std.error_condition* bcg(global::std.error_category* _Cat, global::std.error_condition* _Cond, int _Errval)
    {
        _Cond->_Myval = _Errval;
        _Cond->_Mycat = _Cat;
        return _Cond;
    }

    /// <summary>
    /// True only when the category is this exact object and the value matches.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool bch(global::std.error_category* _Cat, global::std.error_code* _Code, int _Errval)
    {
        return _Cat == _Code->_Mycat && _Code->_Myval == _Errval;
    }

    internal static unsafe void bcj(global::std.system_error* _This)
    {
        dau((global::std.exception*)_This);
    }

    internal static unsafe void bdd(global::std.ios_base.failure* _This)
    {
        dau((global::std.exception*)_This);
    }

    internal static unsafe global::std._Ignore* bdo(global::std._Ignore* _Val)
    {
        return _Val;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.cz* bdp(global::std.cz* _This, global::std.cz* _Right_cref)
    {
        return _This;
    }

    internal static unsafe global::boost.detail.shared_count* bdq(global::boost.detail.shared_count* _This)
    {
        _This->pi_ = null; return _This;
    }

    /// <summary>
    /// Releases this holder's reference through bdk. An empty count with a null pi_ is skipped.
    /// </summary>
    internal static unsafe void bdr(global::boost.detail.shared_count* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            bdk(tmp);
        }
    }

    /// <summary>
    /// Swaps only the count pointers, so no reference counts change and ownership simply changes
    /// places.
    /// </summary>
    internal static unsafe void bds(global::boost.detail.shared_count* _This, global::boost.detail.shared_count* _Other)
    {
        global::boost.detail.sp_counted_base* tmp = _Other->pi_;
        _Other->pi_ = _This->pi_;
        _This->pi_ = tmp;
    }

    internal static unsafe void bdu(global::boost.bad_weak_ptr* _This)
    {
        dau((global::std.exception*)_This);
    }

    internal static void bdw(global::boost.detail.sp_any_pointer p0, global::boost.detail.sp_any_pointer p1, global::boost.detail.sp_any_pointer p2)
    {
    }

    internal static unsafe void bdx(global::boost.de* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            bdk(tmp);
        }
    }

    internal static unsafe global::PriviNor.ELDAVANResponseNativeExternal* bea(global::PriviNor.ELDAVANResponseNativeExternal* _This, global::PriviNor.ELDAVANResponseNativeExternal* _Right_cref)
    {
        return _This;
    }

    internal static unsafe global::PriviNor.ELDAVANSharedNativeExternal* bef(global::PriviNor.ELDAVANSharedNativeExternal* _This, global::PriviNor.ELDAVANSharedNativeExternal* _Right_cref)
    {
        return _This;
    }

    internal static unsafe global::PriviNor.ELDAVANNativeExternal* bek(global::PriviNor.ELDAVANNativeExternal* _This, global::PriviNor.ELDAVANNativeExternal* _Right_cref)
    {
        return _This;
    }

    internal static unsafe void beo(global::boost.dh* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            bdk(tmp);
        }
    }

    internal static unsafe global::boost.exception_detail.dm* bep(global::boost.exception_detail.dm* _This)
    {
        _This->px = null; return _This;
    }

    internal static unsafe global::boost.exception_detail.dm* ber(global::boost.exception_detail.dm* _This, global::boost.exception_detail.dm* _Right_cref)
    {
        bfe(_This, _Right_cref->px);
        return _This;
    }

    internal static unsafe global::boost.exception_detail.error_info_container* bes(global::boost.exception_detail.dm* _This)
    {
        return _This->px;
    }

    /// <summary>
    /// Starts as an empty inline string, then assigns the text, whose length is taken up to its
    /// terminator.
    /// </summary>
    internal static unsafe global::std.cn* bet(global::std.cn* _This, sbyte* _Ptr)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        bfh(_This, false, 0u);
        bfg(_This, _Ptr, bbe(_Ptr));

        return _This;
    }

    internal static unsafe void beu(global::std.cn* _This)
    {
        bfh(_This, true, 0u);
    }

    internal static unsafe uint bev(global::std.cn* _This)
    {
        return _This->_Mysize;
    }

    internal static unsafe void bew(global::std.cy* _This)
    {
        bfq(_This, true, 0u);
    }

    internal static unsafe global::eldavan_1_2_58_0.connectionHandling.Connection* bfa(global::eldavan_1_2_58_0.utilities.bb* _This)
    {
        return _This->pi_;
    }

    internal static unsafe void bfb(global::fe* _This)
    {
        daj((global::Safe_Bool_Base*)_This);
    }

    internal static unsafe void bfd(global::boost.an* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            bdk(tmp);
        }
    }

    /// <summary>
    /// Starts as an empty inline string, then copies all of _Right from position 0, since
    /// uint.MaxValue means "to the end".
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.cn* bet(global::std.cn* _This, global::std.cn* _Right_cref)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        bfh(_This, false, 0u);
        bfg(_This, _Right_cref, 0u, uint.MaxValue);
        return _This;
    }

    internal static unsafe global::std.cn* bfg(global::std.cn* _This, sbyte* _Ptr)
    {
        return bfg(_This, _Ptr, bbe(_Ptr));
    }

    internal static unsafe global::std.fh* bfi(global::std.fh* _This)
    {
        return _This;
    }

    internal static unsafe void bfj(global::std.fh* _This, sbyte* _Ptr, uint p0)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// A zero count returns null without allocating. When the allocation fails, dak is called and
    /// null is returned.
    /// </summary>
    internal static unsafe sbyte* bfk(global::std.fh* _This, uint _Count)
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
                dak();
                return null;
            }
        }

        return (sbyte*)sbrk;
    }

    internal static unsafe global::std.fi* bfl(global::std.fi* _This, global::std.fh* _Al)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        return _This;
    }

    internal static unsafe global::std.fj* bfm(global::std.fi* _This, global::std.fj* _Right)
    {
        return _Right;
    }

    /// <summary>
    /// Starts empty, then copies the whole of _Right from position 0 to its end.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.cy* bfo(global::std.cy* _This, global::std.cy* _Right_cref)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        bfq(_This, false, 0u);
        bgh(_This, _Right_cref, 0u, uint.MaxValue);
        return _This;
    }

    internal static unsafe uint bfp(global::std.cy* _This)
    {
        return _This->_Mysize;
    }

    internal static unsafe global::std.fn* bfr(global::std.fn* _This)
    {
        return _This;
    }

    internal static unsafe global::std.fo* bfs(global::std.fo* _This, global::std.fn* _Al)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        return _This;
    }

    internal static unsafe global::std.fp* bft(global::std.fo* _This, global::std.fp* _Right)
    {
        return _Right;
    }

    internal static unsafe global::boost.an* bfv(global::boost.an* _This)
    {
        _This->px = null;
        _This->pi_ = null; return _This;
    }

    internal static unsafe global::eldavan_1_2_58_0.connectionHandling.Connection* bfw(global::boost.dh* _This)
    {
        return _This->px;
    }

    internal static unsafe global::std.fj* bgd(global::std.fj* _Dest, global::std.fj* _Source)
    {
        return _Source;
    }

    internal static unsafe global::std.fj* bge(global::std.fj* _Candidate)
    {
        return _Candidate;
    }

    internal static unsafe void bgf(global::std.fj* _This, sbyte* _Ptr, uint p1)
    {
        delete(_Ptr);
    }

    internal static unsafe global::std.fm* bgg(global::std.fm* _This)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        return _This;
    }

    /// <summary>
    /// Sets the length and writes a terminator at the new end. _Newsize must not exceed the current
    /// capacity.
    /// </summary>
    internal static unsafe void bgj(global::std.cy* _This, uint _Newsize)
    {
        _This->_Mysize = _Newsize;
        // A capacity below 8 wide chars means the text is stored inline in the object itself
        // rather than behind _Bx._Ptr.
        char* _Ptr = (8) <= (_This->_Myres) ? _This->_Bx._Ptr : (char*)_This;
        _Ptr[_Newsize] = '\0';
    }

    internal static unsafe global::std.fp* bgm(global::std.fp* _Dest, global::std.fp* _Source)
    {
        return _Source;
    }

    internal static unsafe global::std.fp* bgn(global::std.fp* _Candidate)
    {
        return _Candidate;
    }

    internal static unsafe void bgo(global::std.fp* _This, char* _Ptr, uint p1)
    {
        delete(_Ptr);
    }

    internal static unsafe global::std.fs* bgp(global::std.fs* _This)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        return _This;
    }

    internal static unsafe uint bgq(global::std.cn* _This)
    {
        return 0xfffffffe;
    }

    /// <summary>
    /// Reports whether _Ptr points into this string's current contents, so input that aliases the
    /// string itself can be told apart from outside input.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool bgs(global::std.cn* _This, sbyte* _Ptr)
    {
        if (((void*)0) != _Ptr)
        {
            sbyte* _Ptr2 = _This->_Myres <= (15) ? (sbyte*)_This : _This->_Bx._Ptr;

            sbyte* _Ptr1 = _This->_Myres <= (15) ? (sbyte*)_This : _This->_Bx._Ptr;
            // The upper bound is _Mysize, so a pointer to the terminator counts as outside.
            if (_Ptr2 <= _Ptr && _Ptr < _Ptr1 + _This->_Mysize)
            {
                return true;
            }
        }

        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.fh* bfi(global::std.fh* p0, global::std.fh* p1)
    {
        return p0;
    }

    internal static unsafe global::std.fj* bge(global::std.fj* p0, global::std.fh* _Right)
    {
        return p0;
    }

    internal static unsafe global::std.fh* bgt(global::std.fh* p0, global::std.fh* _Al)
    {
        return p0;
    }

    internal static unsafe uint bgu(global::std.cy* _This)
    {
        return 0x7ffffffe;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::std.fn* bfr(global::std.fn* p0, global::std.fn* p1)
    {
        return p0;
    }

    internal static unsafe void bgx(global::std.fn* _This, char* _Ptr, uint p1)
    {
        delete(_Ptr);
    }

    internal static unsafe global::std.fp* bgn(global::std.fp* p0, global::std.fn* _Right)
    {
        return p0;
    }

    internal static unsafe global::std.fn* bgy(global::std.fn* p0, global::std.fn* _Al)
    {
        return p0;
    }

    internal static unsafe global::std.fh* bgz(global::std.fh* p0, global::std.fh* _Other)
    {
        return _Other;
    }

    internal static unsafe sbyte* bha(global::std.fj* _This, uint _Count)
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
                dak();
                return null;
            }
        }

        return (sbyte*)sbrk;
    }

    internal static unsafe uint bhb(global::std.fj* _This)
    {
        return 0xffffffff;
    }

    internal static unsafe global::std.fn* bhc(global::std.fn* _This, global::std.fn* _Right)
    {
        return _Right;
    }

    /// <summary>
    /// The count is limited to 2147483647 wide chars so that the byte size, count times 2, stays
    /// within 32 bits. Larger counts leave sbrk null and take the failure path.
    /// </summary>
    internal static unsafe char* bhd(global::std.fp* _This, uint _Count)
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
                dak();
                return null;
            }
        }

        return (char*)sbrk;
    }

    internal static unsafe uint bhe(global::std.fp* _This)
    {
        return 0x7fffffff;
    }

    internal static unsafe uint bhf(global::std.fh* _Al)
    {
        return 0xffffffff;
    }

    /// <summary>
    /// Same rule as for wide allocations above: at most 2147483647 chars, doubled to bytes, and
    /// zero gives null with no allocation.
    /// </summary>
    internal static unsafe char* bhg(global::std.fn* _This, uint _Count)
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
                dak();
                return null;
            }
        }

        return (char*)sbrk;
    }

    internal static unsafe uint bhh(global::std.fn* _Al)
    {
        return 0x7fffffff;
    }

    internal static unsafe uint bhi(global::std.fh* _This)
    {
        return 0xffffffff;
    }

    internal static unsafe uint bhj(global::std.fn* _This)
    {
        return 0x7fffffff;
    }

    /// <summary>
    /// Copies the value only when the target slot is non-null.
    /// </summary>
    internal static unsafe void bho(global::std.fj* _This, sbyte** _Ptr, sbyte** _V0)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_V0;
        }
    }

    internal static unsafe void bhp(global::std.fj* _This, sbyte** _Ptr)
    {
    }

    internal static unsafe sbyte* bhq(sbyte* _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte* bhr(uint _Count, sbyte* p1)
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
                dak();
                return null;
            }
        }

        return (sbyte*)sbrk;
    }

    internal static unsafe void bhs(global::std.fp* _This, char** _Ptr, char** _V0)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_V0;
        }
    }

    internal static unsafe void bht(global::std.fp* _This, char** _Ptr)
    {
    }

    internal static unsafe char* bhu(char* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Zero gives null with no allocation. Counts above 2147483647 go to dak because doubling them
    /// would overflow.
    /// </summary>
    internal static unsafe char* bhv(uint _Count, char* p1)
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
                dak();
                return null;
            }
        }

        return (char*)sbrk;
    }

    /// <summary>
    /// Swaps both the object pointer and its count, so each holder keeps a matching pair and no
    /// reference counts change.
    /// </summary>
    internal static unsafe void bih(global::boost.an* _This, global::boost.an* other)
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

    internal static unsafe sbyte** bip(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void biq(global::std.fh* _Al, sbyte** _Ptr, sbyte** _V0)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_V0;
        }
    }

    internal static unsafe void bir(global::std.fh* _Al, sbyte** _Ptr)
    {
    }

    internal static unsafe char** bis(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void bit(global::std.fn* _Al, char** _Ptr, char** _V0)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_V0;
        }
    }

    internal static unsafe void biu(global::std.fn* _Al, char** _Ptr)
    {
    }

    internal static unsafe void biv(global::eldavan_1_2_58_0.connectionHandling.AutoConnection** _Left, global::eldavan_1_2_58_0.connectionHandling.AutoConnection** _Right)
    {
        global::eldavan_1_2_58_0.connectionHandling.AutoConnection* _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }

    internal static unsafe void bix(global::std.fh* _This, sbyte** _Ptr, sbyte** _V0)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_V0;
        }
    }

    internal static unsafe void biy(global::std.fh* _This, sbyte** _Ptr)
    {
    }

    internal static unsafe void biz(global::std.fn* _Al, char** _Ptr, char** _V0)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_V0;
        }
    }

    internal static unsafe void bja(global::std.fn* _Al, char** _Ptr)
    {
    }

    internal static unsafe global::eldavan_1_2_58_0.connectionHandling.AutoConnection** bjb(global::eldavan_1_2_58_0.connectionHandling.AutoConnection** _Arg)
    {
        return _Arg;
    }

    internal static unsafe global::boost.detail.sp_any_pointer* bjd(global::boost.detail.sp_any_pointer* p0, global::boost.an* p1)
    {
        return p0;
    }

    internal static unsafe global::boost.detail.sp_any_pointer* bje(global::boost.detail.sp_any_pointer* p0, global::eldavan_1_2_58_0.connectionHandling.AutoConnection* p1)
    {
        return p0;
    }

    internal static unsafe void* bjh(global::boost.detail.gv* _This, type_info* ti)
    {
        return null;
    }

    internal static unsafe void* bji(global::boost.detail.gv* _This)
    {
        return null;
    }

    /// <summary>
    /// Returns the wide buffer length needed for _count narrow chars, including room for the
    /// terminator. For example, 5 converted chars give 6.
    /// </summary>
    internal static unsafe uint bjt(sbyte* _str, uint _count)
    {
        uint _retval;

        // _count is later passed as int, so anything above INT_MAX is refused first.
        if (_count > 0x7fffffff)
        {
            throw new global::System.ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }

        /* Find out how long the wide char string should be */
        _retval = (uint)MultiByteToWideChar(3, 0, _str, (int)_count, null, 0);
        // Zero from a non-empty input means the conversion failed. Empty input returns 1, which is
        // just the terminator.
        if (_retval == 0 && _count != 0)
        {
            throw new global::System.ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
        }

        return _retval + 1;
    }

    /// <summary>
    /// Converts _count narrow chars from _src into _dest, which holds _size wide chars, and always
    /// ends the result with a terminator. It throws instead of returning a partial result.
    /// </summary>
    internal static unsafe void bju(char* _dest, uint _size, sbyte* _src, uint _count)
    {
        uint _retval = 0;

        // Both sizes are cast to int for MultiByteToWideChar, so values above INT_MAX are rejected
        // before the cast could turn them negative.
        if (_size > 0x7fffffff || _count > 0x7fffffff)
        {
            throw new global::System.ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }

        _retval = (uint)MultiByteToWideChar(3, 0, _src, (int)_count, _dest, (int)_size);
        /* If successful, null-terminate The string */
        if (_retval < _size)
        {
            // A zero result is accepted only when the buffer holds exactly one char, so the output
            // is just the terminator. Any other zero result counts as a failed conversion.
            if (_retval != 0 || _size == 1)
            {
                _dest[_retval] = '\0';
                return;
            }
        }

        /* Otherwise throw an exception */
        throw new global::System.ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
    }

    internal static unsafe void bkc(global::boost.lm* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            bdk(tmp);
        }
    }

    internal static unsafe void bkd(global::boost.ln* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            bdk(tmp);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::lo* bkf(global::lo* p0, global::lo* p1)
    {
        daw((global::Safe_Bool_Base*)p0, (global::Safe_Bool_Base*)p1);
        return p0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::dd* bki(global::dd* p0, global::dd* p1)
    {
        daw((global::Safe_Bool_Base*)p0, (global::Safe_Bool_Base*)p1);
        return p0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::fe* bkk(global::fe* p0, global::fe* p1)
    {
        daw((global::Safe_Bool_Base*)p0, (global::Safe_Bool_Base*)p1);
        return p0;
    }

    internal static unsafe void bkl(global::boost.kq* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            bdk(tmp);
        }
    }

    internal static unsafe void bko(global::boost.lq* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            bdk(tmp);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::lr* bkp(global::lr* p0, global::lr* p1)
    {
        daw((global::Safe_Bool_Base*)p0, (global::Safe_Bool_Base*)p1);
        return p0;
    }

    internal static unsafe global::std.cn* bet(global::std.cn* _This)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        bfh(_This, false, 0u);
        return _This;
    }

    /// <summary>
    /// Starts empty, then takes over _Right's contents, leaving _Right empty.
    /// </summary>
    internal static unsafe global::std.cn* dgb(global::std.cn* _This, global::std.cn* _Right)
    {
        _This->_Mysize = 0;
        _This->_Myres = 0;
        bfh(_This, false, 0u);
        bnd(_This, _Right);
        return _This;
    }

    internal static unsafe uint bku(global::std.cn* _This)
    {
        return _This->_Mysize;
    }

    internal static unsafe global::msclr.interop.details.lu* bkw(global::msclr.interop.details.lu* _This, uint _size)
    {
        // Sizes above 2147483647 chars request 0xffffffff bytes instead of letting the doubling
        // wrap around to a small number. For example, 10 chars request 20 bytes.
        _This->m_pPtr = dbs(2147483647 < _size ? 0xffffffff : _size * 2);
        return _This;
    }

    internal static unsafe void bkx(global::msclr.interop.details.lu* _This)
    {
        dar(_This->m_pPtr);
    }

    internal static unsafe char* bky(global::msclr.interop.details.lu* _This)
    {
        return _This->m_pPtr;
    }

    internal static unsafe global::msclr.interop.details.lv* bkz(global::msclr.interop.details.lv* _This, uint _size)
    {
        _This->m_pPtr = dbs(_size);
        return _This;
    }

    internal static unsafe void bla(global::msclr.interop.details.lv* _This)
    {
        dar(_This->m_pPtr);
    }

    internal static unsafe sbyte* blb(global::msclr.interop.details.lv* _This)
    {
        return _This->m_pPtr;
    }

    /// <summary>
    /// Hands the buffer to the caller and clears the member, so a later cleanup through this object
    /// no longer refers to it.
    /// </summary>
    internal static unsafe sbyte* blc(global::msclr.interop.details.lv* _This)
    {
        sbyte* o = _This->m_pPtr;
        _This->m_pPtr = null;
        return o;
    }

    internal static unsafe global::boost.de* bex(global::boost.de* _This)
    {
        _This->px = null;
        _This->pi_ = null; return _This;
    }

    internal static unsafe global::eldavan_1_2_58_0.utilities.ELDAVANIndication* bld(global::boost.de* _This)
    {
        return _This->px;
    }

    internal static unsafe void blg(global::dd* _This)
    {
        daj((global::Safe_Bool_Base*)_This);
    }

    /// <summary>
    /// Allocates a handle whose target is null, so the target can later be set in place by blj
    /// without allocating a new handle.
    /// </summary>
    [global::System.Security.SecuritySafeCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static unsafe global::ls* blh(global::ls* _This)
    {
        var _gcroot = global::System.Runtime.InteropServices.GCHandle.Alloc(null);

        _This->m_pPtr = global::System.Runtime.InteropServices.GCHandle.ToIntPtr(_gcroot).ToPointer();
        return _This;
    }

    internal static unsafe global::ls* blh(global::ls* _This, global::PriviNor.ConnectionHandling.ComfortDeviceSelector t)
    {
        var _gcroot = global::System.Runtime.InteropServices.GCHandle.Alloc(t);

        _This->m_pPtr = global::System.Runtime.InteropServices.GCHandle.ToIntPtr(_gcroot).ToPointer();
        return _This;
    }

    /// <summary>
    /// Allocates a new handle to the same target instead of sharing p1's handle, so each holder
    /// frees only its own handle.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::ls* blh(global::ls* p0, global::ls* p1)
    {
        var _gcroot = global::System.Runtime.InteropServices.GCHandle.Alloc(global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(p1->m_pPtr)).Target);

        p0->m_pPtr = global::System.Runtime.InteropServices.GCHandle.ToIntPtr(_gcroot).ToPointer();

        return p0;
    }

    /// <summary>
    /// Frees the handle and clears the pointer. The handle must not be used afterwards, and freeing
    /// the same handle twice is not allowed.
    /// </summary>
    [global::System.Security.SecurityCritical]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static unsafe void bli(global::ls* _Mydata)
    {
        global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(_Mydata->m_pPtr)).Free();
        _Mydata->m_pPtr = null;
    }

    /// <summary>
    /// Replaces the target inside the existing handle, so _Mydata keeps its handle and must already
    /// hold one.
    /// </summary>
    internal static unsafe global::ls* blj(global::ls* _Mydata, global::ls* val)
    {
        var _gcroot = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(_Mydata->m_pPtr));
        _gcroot.Target = bng(val);
        return _Mydata;
    }

    [global::System.Security.SecuritySafeCritical]
    internal static unsafe global::PriviNor.ConnectionHandling.ComfortDeviceSelector blk(global::ls* _Mydata)
    {
        // The cast throws if the handle's target is some other type. A null target gives null.
        var _gcroot = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(_Mydata->m_pPtr));
        return (global::PriviNor.ConnectionHandling.ComfortDeviceSelector)_gcroot.Target;
    }

    internal static unsafe global::eldavan_1_2_58_0.connectionHandling.Comfort* blp(global::eldavan_1_2_58_0.utilities.lg* _This)
    {
        return _This->pi_;
    }

    internal static unsafe void blr(global::lo* _This)
    {
        daj((global::Safe_Bool_Base*)_This);
    }

    internal static unsafe void blw(global::lx* _This)
    {
        daj((global::Safe_Bool_Base*)_This);
    }

    internal static unsafe void bmg(global::std.lz* _This)
    {
        bno(_This);
    }

    /// <summary>
    /// The element count comes from the pointer difference between _Mylast and _Myfirst.
    /// </summary>
    internal static unsafe uint bmh(global::std.lz* _This)
    {
        return ((uint)(_This->_Mylast - _This->_Myfirst));
    }

    /// <summary>
    /// There is no bounds check, so _Pos must be less than the element count.
    /// </summary>
    internal static unsafe global::std.cn* bmi(global::std.lz* _This, uint _Pos)
    {
        return &_This->_Myfirst[_Pos];
    }

    internal static unsafe void bmo(global::lr* _This)
    {
        daj((global::Safe_Bool_Base*)_This);
    }

    internal static unsafe void bms(global::std.lt* _This)
    {
        bnr(_This);
    }

    internal static unsafe uint bmt(global::std.lt* _This)
    {
        return ((uint)(_This->_Mylast - _This->_Myfirst));
    }

    /// <summary>
    /// There is no bounds check, so _Pos must be less than the element count.
    /// </summary>
    internal static unsafe global::boost.lq* bmu(global::std.lt* _This, uint _Pos)
    {
        return &_This->_Myfirst[_Pos];
    }

    internal static unsafe void bna(global::boost.mb* _This)
    {
        global::boost.detail.sp_counted_base* tmp = _This->pi_;

        if (tmp != null)
        {
            bdk(tmp);
        }
    }

    internal static unsafe global::lr* bkp(global::lr* _This)
    {
        daw((global::Safe_Bool_Base*)_This);
        return _This;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe global::lx* bnc(global::lx* p0, global::lx* p1)
    {
        daw((global::Safe_Bool_Base*)p0, (global::Safe_Bool_Base*)p1);
        return p0;
    }

    /// <summary>
    /// Moves _Right's contents into _This, which must already be empty, and leaves _Right empty.
    /// </summary>
    internal static unsafe void bnd(global::std.cn* _This, global::std.cn* _Right)
    {
        // A capacity of 15 or less means the text lives inline in the object. The bytes are
        // copied, terminator included. For example, size 3 copies 4 bytes.
        if ((uint)(_Right->_Myres) <= (15))
        {
            uint _Newsize = _Right->_Mysize + 1;
            if (0 < _Newsize)
            {
                memmove(_This, _Right, _Newsize);
            }
        }
        else
        {
            // For a heap buffer the pointer is taken over and cleared in _Right, so only _This
            // refers to it afterwards.
            _This->_Bx._Ptr = _Right->_Bx._Ptr;
            _Right->_Bx._Ptr = null;
        }

        _This->_Mysize = _Right->_Mysize;
        _This->_Myres = _Right->_Myres;
        // Resets _Right to an empty inline string after its size and capacity have been copied.
        bfh(_Right, false, 0u);
    }

    internal static unsafe void bnf(global::boost.de*** p0)
    {
    }

    [global::System.Security.SecuritySafeCritical]
    internal static unsafe global::PriviNor.ConnectionHandling.ComfortDeviceSelector bng(global::ls* _Mydata)
    {
        var _gcroot = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(_Mydata->m_pPtr));
        return (global::PriviNor.ConnectionHandling.ComfortDeviceSelector)_gcroot.Target;
    }

    internal static unsafe global::eldavan_1_2_58_0.connectionHandling.Comfort* bnh(global::boost.ln* _This)
    {
        return _This->px;
    }
}
