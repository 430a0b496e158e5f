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
    public unsafe struct an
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
    public unsafe struct dh
    {
        public global::eldavan_1_2_58_0.connectionHandling.Connection* px;
        public global::boost.detail.sp_counted_base* pi_;
    }
    public struct eq { }
    public struct ko { }
    public unsafe struct kq
    {
        public void* px;
        public global::boost.detail.sp_counted_base* pi_;
    }
    public unsafe struct lm
    {
        public void* px;
        public global::boost.detail.sp_counted_base* pi_;
    }
    public unsafe struct ln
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
    public struct qh { }
    public struct rh { }
    public struct rj { }
    public struct rm { }
    public struct rv { }
    public struct ry { }
    public struct si { }
}

namespace boost.detail
{
    public struct gv { }
    public struct pw { }
    public struct ql { }
    public struct qm { }
    public struct rk { }
    public struct rz { }
    public unsafe struct shared_count
    {
        public global::boost.detail.sp_counted_base* pi_;
    }
    public struct sp_any_pointer { }
    public struct sp_counted_base { }
    public struct st { }
    public struct weak_count { }
}

namespace boost.exception_detail
{
    public unsafe struct dm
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
    public unsafe struct lu
    {
        public char* m_pPtr;
    }
    public unsafe struct lv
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
    public unsafe struct cn
    {
        public NarrowBuffer _Bx;
        public uint _Mysize;
        public uint _Myres;
    }
    public unsafe struct cy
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
    public struct exception { }
    public struct exception_ptr { }
    public struct fc { }
    public struct fh { }
    public unsafe struct fi
    {
        public NarrowBuffer _Bx;
        public uint _Mysize;
        public uint _Myres;
    }
    public struct fj { }
    public unsafe struct fm
    {
        public NarrowBuffer _Bx;
        public uint _Mysize;
        public uint _Myres;
    }
    public struct fn { }
    public unsafe struct fo
    {
        public WideBuffer _Bx;
        public uint _Mysize;
        public uint _Myres;
    }
    public struct fp { }
    public unsafe struct fs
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
    public unsafe struct lz
    {
        public global::std.cn* _Myfirst;
        public global::std.cn* _Mylast;
        public global::std.cn* _Myend;
    }
    public struct od { }
    public struct of { }
    public struct og { }
    public struct oj { }
    public struct ri { }
    public struct runtime_error { }
    public struct sj { }
    public struct sk { }
    public struct sl { }
    public struct sm { }
    public struct sp { }
    public struct system_error { }
}

namespace std.ios_base
{
    public struct failure { }
}

public unsafe struct ls
{
    public void* m_pPtr;
}
public struct lr { }
public struct lx { }
public struct lo { }
public struct fe { }
public struct dd { }
public struct pl { }
public struct nv { }
public struct oy { }
public struct qj { }
public struct ru { }
public struct type_info { }
public struct Safe_Bool_Base { }
public struct ap { }
public struct jh { }
public struct km { }
public struct kn { }
public struct kq { }
public struct mn { }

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
