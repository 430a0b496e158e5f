// Stand-in (stubs/privinor): declarations of the native types that the C++/CLI halves of the
// PriviNor wrappers and their <Module> helpers (Module1) point to: std, boost, msclr and the
// ELDAVAN library, and the native objects behind each wrapper. Only the members that code
// reads are declared; the stand-in's own native objects live in VciStandIn.cs.

namespace PriviNor
{
    public struct ELDAVANNativeExternal { }
    public struct ELDAVANResponseNativeExternal { }
    public struct ELDAVANSharedNativeExternal { }
    public struct pk { }
    public struct qk { }
    public struct qq { }
}

namespace PriviNor.ConnectionHandling
{
    public struct InternalConnectionObserverDoubleBuffered { }
    public struct InternalConnectionObserverHandler { }
    public struct NativeAutoConnection { }
    public struct VCFUSBConfigNativeExternal { }
    public struct ConnectionNativeExternal { }
    public struct ConnectionObserverNativeExternal { }
    public struct NativeObserverWaiter { }
    public struct UDPServerNativeExternal { }
}

namespace PriviNor.ConnectionHandling.Scan
{
    public struct ScanAcceptorNativeExternal { }
    public struct MappedPropertyNativeExternal { }
    public struct UDPScannerNativeExternal { }
    public struct USBScannerNativeExternal { }
    public struct VCFVCIScanService { }
}

namespace PriviNor.FileHandling
{
    public struct NativeComfort { }
    public struct NativeFileHandling { }
    public struct NativeFileSystemEntry { }
    public struct NativeFile { }
    public struct NativeDirectory { }
    public struct NativeFileEcuHandling { }
}

namespace PriviNor.ParameterHandling
{
    public struct CcA2lParameterManager { }
    public struct ExtensionBoardParametersNative { }
    public struct InterfaceParametersNative { }
    public struct ParameterHandlingNative { }
    public struct VCIParameterNative { }
    public struct VCIParameterVisibilityNative { }
}

namespace PriviNor.ParameterHandling.MitarixPara
{
    public struct MitarixParaNative { }
    public struct MitarixParaNodeNative { }
    public struct MitarixParaNodeFormatExtensionNative { }
    public struct MitarixParaNodeNameExtensionNative { }
    public struct MitarixParaVisibilityNodeNative { }
}

namespace boost
{
    public struct MappedPropertyPtr { }
    public struct ScanAcceptorPtr { }
    public unsafe struct shared_ptr_AutoConnection
    {
        public void* px;
        public global::boost.detail.sp_counted_base* pi_;
    }
    public struct bad_weak_ptr { }
    public unsafe struct de
    {
        public global::eldavan_1_2_58_0.utilities.ELDAVANIndication* px;
        public global::boost.detail.sp_counted_base* pi_;
    }
    public unsafe struct shared_ptr_Connection
    {
        public global::eldavan_1_2_58_0.connectionHandling.Connection* px;
        public global::boost.detail.sp_counted_base* pi_;
    }
    /// <summary>
    /// Declared empty here, unlike boost::shared_ptr, which holds the object pointer px and its
    /// count pn; Module1.SetUpdatePolicy reads the struct's first word as the policy's handle.
    /// </summary>
    public struct shared_ptr_UpdatePolicy { }
    public struct shared_ptr_IConnectionObserverWaiter { }
    public unsafe struct shared_ptr_ConnectionObserver
    {
        public void* px;
        public global::boost.detail.sp_counted_base* pi_;
    }
    public unsafe struct lm
    {
        public void* px;
        public global::boost.detail.sp_counted_base* pi_;
    }
    public unsafe struct shared_ptr_Comfort
    {
        public global::eldavan_1_2_58_0.connectionHandling.Comfort* px;
        public global::boost.detail.sp_counted_base* pi_;
    }
    public unsafe struct lq
    {
        public void* px;
        public global::boost.detail.sp_counted_base* pi_;
    }
    public unsafe struct mb
    {
        public void* px;
        public global::boost.detail.sp_counted_base* pi_;
    }
    public struct nz { }
    public struct pa { }
    public struct pb { }
    public struct pc { }
    public struct pd { }
    public struct pf { }
    public struct pg { }
    public struct ph { }
    public struct pi { }
    public struct pj { }
    public struct shared_ptr_ConnectionObserverDoubleBuffered { }
    public struct shared_ptr_UDPServer { }
    /// <summary>
    /// Declared empty here, unlike boost::enable_shared_from_this, which holds a weak_ptr to its
    /// owner; Module1.AcceptOwner writes the owner's pointer into the struct's first word.
    /// </summary>
    public struct enable_shared_from_this_UDPServer { }
    public struct weak_ptr_UDPServer { }
    public struct rv { }
    public struct shared_ptr_MappedProperty { }
    public struct shared_ptr_UDPScanner { }
}

namespace boost.detail
{
    public struct gv { }
    public struct pw { }
    public struct ql { }
    public struct qm { }
    public struct sp_counted_impl_p_UDPServer { }
    public struct rz { }
    public unsafe struct shared_count
    {
        public global::boost.detail.sp_counted_base* pi_;
    }
    public struct sp_any_pointer { }
    public struct sp_counted_base { }
    public struct st { }
    /// <summary>
    /// Declared empty here, unlike boost's weak_count, which holds the counter pointer pi_;
    /// Module1.InitWeakCount writes that pointer as the struct's first word.
    /// </summary>
    public struct weak_count { }
}

namespace boost.exception_detail
{
    public unsafe struct refcount_ptr_error_info_container
    {
        public global::boost.exception_detail.error_info_container* px;
    }
    public struct error_info_container { }
}

namespace eldavan_1_2_58_0.connectionHandling
{
    public struct AutoConnection { }
    public struct Comfort { }
    public struct Connection { }
    public struct ConnectionObserver { }
    public struct ConnectionObserverDoubleBuffered { }
    public struct IConnectionObserverWaiter { }
    public struct MappedProperty { }
    public struct UDPScanner { }
    public struct UDPServer { }
}

namespace eldavan_1_2_58_0.utilities
{
    public struct ELDAVANIndication { }
    public unsafe struct bb
    {
        public global::eldavan_1_2_58_0.connectionHandling.Connection* pi_;
    }
    public unsafe struct lg
    {
        public global::eldavan_1_2_58_0.connectionHandling.Comfort* pi_;
    }
}

namespace msclr.interop.details
{
    public unsafe struct char_buffer_wchar_t
    {
        public char* m_pPtr;
    }
    public unsafe struct char_buffer_char
    {
        public sbyte* m_pPtr;
    }
}

namespace std
{
    public struct _Container_base0 { }
    public struct _Ignore { }
    public unsafe struct _Iterator_base12
    {
        public void* _Myproxy;
        public global::std._Iterator_base12* _Mynextiter;
    }
    public struct _Nonscalar_ptr_iterator_tag { }
    public struct _Scalar_ptr_iterator_tag { }
    public struct cm { }
    public unsafe struct basic_string_char
    {
        public NarrowBuffer _Bx;
        public uint _Mysize;
        public uint _Myres;
    }
    public unsafe struct basic_string_wchar_t
    {
        public WideBuffer _Bx;
        public uint _Mysize;
        public uint _Myres;
    }
    public struct cz { }
    public struct error_category { }
    public unsafe struct error_code
    {
        public int _Myval;
        public global::std.error_category* _Mycat;
    }
    public unsafe struct error_condition
    {
        public int _Myval;
        public global::std.error_category* _Mycat;
    }
    /// <summary>
    /// Declared empty here, while the library's std::exception is polymorphic and so holds a vtable
    /// pointer besides its message data.
    /// </summary>
    public struct exception { }
    public struct exception_ptr { }
    public struct fc { }
    public struct allocator_char { }
    public unsafe struct _String_alloc_char
    {
        public NarrowBuffer _Bx;
        public uint _Mysize;
        public uint _Myres;
    }
    public struct _Wrap_alloc_char { }
    public unsafe struct _String_val_char
    {
        public NarrowBuffer _Bx;
        public uint _Mysize;
        public uint _Myres;
    }
    public struct allocator_wchar_t { }
    public unsafe struct _String_alloc_wchar_t
    {
        public WideBuffer _Bx;
        public uint _Mysize;
        public uint _Myres;
    }
    public struct _Wrap_alloc_wchar_t { }
    public unsafe struct _String_val_wchar_t
    {
        public WideBuffer _Bx;
        public uint _Mysize;
        public uint _Myres;
    }
    public unsafe struct lt
    {
        public global::boost.lq* _Myfirst;
        public global::boost.lq* _Mylast;
        public global::boost.lq* _Myend;
    }
    public unsafe struct vector_basic_string_char
    {
        public global::std.basic_string_char* _Myfirst;
        public global::std.basic_string_char* _Mylast;
        public global::std.basic_string_char* _Myend;
    }
    public struct od { }
    public struct of { }
    public struct og { }
    public struct oj { }
    public struct ri { }
    public struct runtime_error { }
    /// <summary>
    /// Declared empty here, unlike std::vector, which holds its first, last and end pointers;
    /// Module1.FreeVectorArray reads the first word as the array to free.
    /// </summary>
    public struct vector_shared_ptr_MappedProperty { }
    public struct allocator_shared_ptr_MappedProperty { }
    public struct _Vector_alloc_shared_ptr_MappedProperty { }
    public struct _Wrap_alloc_shared_ptr_MappedProperty { }
    public struct sp { }
    public struct system_error { }
}

namespace std.ios_base
{
    public struct failure { }
}

public unsafe struct gcroot_ComfortDeviceSelector
{
    public void* m_pPtr;
}
public struct lr { }
public struct lx { }
public struct lo { }
public struct fe { }
public struct dd { }
public struct pl { }
public struct gcroot_Connection { }
public struct gcroot_ConnectionObserver { }
public struct gcroot_ConnectionObserverDoubleBuffered { }
public struct gcroot_VCIScanService { }
public struct type_info { }
public struct Safe_Bool_Base { }
public struct NativeBasicPolicy { }
public struct NativeBasicUpdater { }
public struct NativeUpdatePolicyIfNew { }
public struct NativeUpdatePolicyAlways { }
public struct NativeFirmwareComfort { }
public struct NativeFirmwareHandling { }

namespace std
{
    /// <summary>
    /// The buffer of a narrow string: inline up to 15 characters, else on the heap.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public unsafe struct NarrowBuffer
    {
        [System.Runtime.InteropServices.FieldOffset(0)] public sbyte* _Ptr;
        [System.Runtime.InteropServices.FieldOffset(0)] public fixed sbyte _Buf[16];
    }

    /// <summary>
    /// The buffer of a wide string: inline up to 7 characters, else on the heap.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public unsafe struct WideBuffer
    {
        [System.Runtime.InteropServices.FieldOffset(0)] public char* _Ptr;
        [System.Runtime.InteropServices.FieldOffset(0)] public fixed char _Buf[8];
    }
}
