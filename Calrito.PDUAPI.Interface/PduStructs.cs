/*
 * Mirrors the native records that the API reads and fills, so that Marshal.PtrToStructure can copy
 * them field by field. The runtime would raise an error or mix up fields if the order or width of
 * any field changed. Each IntPtr is a native pointer, usually to an array whose length sits in a
 * neighbouring Num field. The marshaller does not follow these pointers, so the caller must copy
 * that data itself, as ResultEventItem does with PDU_RESULT_DATA and PDU_EXTRA_INFO. Only the two
 * structs marked CharSet.Ansi carry strings, and those marshal as single-byte characters.
 */
using System;
using System.Runtime.InteropServices;

// The D-PDU API data structures as ISO 22900-2 lays them out: sequential, natural alignment,
// pointers of the process's width.

namespace Calrito.PDUAPI.Interface
{
    public struct PDU_FLAG_DATA
    {
        /// <summary>
        /// NumFlagBytes counts the bytes at pFlagData; ResultEventItem reads at most four of them
        /// as one value.
        /// </summary>
        public uint NumFlagBytes;
        public IntPtr pFlagData;
    }

    public struct PDU_PIN_DATA
    {
        public uint DLCPinNumber;
        public uint DLCPinTypeId;
    }

    public struct PDU_RSC_DATA
    {
        public uint BusTypeId;
        public uint ProtocolId;
        public uint NumPinData;
        /// <summary>
        /// pDLCPinData points to NumPinData PDU_PIN_DATA entries, such as the array
        /// ResourceData.DLCPinData builds.
        /// </summary>
        public IntPtr pDLCPinData;
    }

    public struct PDU_RSC_ID_ITEM
    {
        public T_PDU_IT ItemType;
        public uint NumModules;
        /// <summary>
        /// pResourceIdDataArray points to NumModules PDU_RSC_ID_ITEM_DATA entries, one per module.
        /// </summary>
        public IntPtr pResourceIdDataArray;
    }

    public struct PDU_RSC_ID_ITEM_DATA
    {
        public uint hMod;
        public uint NumIds;
        /// <summary>
        /// NumIds 32-bit ids; ResourceIdData copies them as int and converts each to uint.
        /// </summary>
        public IntPtr pResourceIdArray;
    }

    public struct PDU_RSC_STATUS_ITEM
    {
        public T_PDU_IT ItemType;
        public uint NumEntries;
        public IntPtr pResourceStatusData;
    }

    public struct PDU_RSC_STATUS_DATA
    {
        public uint IhMod;
        public uint ResourceId;
        public int ResourceStatus;
    }

    public struct PDU_MODULE_ITEM
    {
        public T_PDU_IT ItemType;
        public uint NumEntries;
        public IntPtr pModuleData;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct PDU_MODULE_DATA
    {
        public uint ModuleTypeId;
        public uint hMod;
        /// <summary>
        /// LPStr means a pointer to a null-terminated string, which the marshaller copies into a
        /// managed string when the struct is read.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string pVendorModuleName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string pVendorAdditionalInfo;
        public T_PDU_STATUS ModuleStatus;
    }

    public struct PDU_UNIQUE_RESP_ID_TABLE_ITEM
    {
        public T_PDU_IT ItemType;
        public uint NumEntries;
        public IntPtr pUniqueData;
    }

    public struct PDU_ECU_UNIQUE_RESP_DATA
    {
        public uint UniqueRespIdentifier;
        public uint NumParamItems;
        public IntPtr pParams;
    }

    public struct PDU_PARAM_ITEM
    {
        public T_PDU_IT ItemType;
        public uint ComParamId;
        public T_PDU_PT ComParamDataType;
        public T_PDU_PC ComParamClass;
        /// <summary>
        /// The shape of the data at pComParamData depends on ComParamDataType.
        /// </summary>
        public IntPtr pComParamData;
    }

    public struct PDU_DATA_ITEM
    {
        public T_PDU_IT ItemType;
        /// <summary>
        /// What pData points to depends on ItemType.
        /// </summary>
        public IntPtr pData;
    }

    public struct PDU_PARAM_BYTEFIELD_DATA
    {
        public uint ParamMaxLen;
        public uint ParamActLen;
        public IntPtr pDataArray;
    }

    public struct PDU_PARAM_LONGFIELD_DATA
    {
        public uint ParamMaxLen;
        public uint ParamActLen;
        public IntPtr pDataArray;
    }

    public struct PDU_PARAM_STRUCTFIELD_DATA
    {
        public uint ComParamStructType;
        public uint ParamMaxEntries;
        public uint ParamActEntries;
        public IntPtr pStructArray;
    }

    public struct PDU_EVENT_ITEM
    {
        public T_PDU_IT ItemType;
        public uint hCop;
        public IntPtr CoPTag;
        public uint Timestamp;
        /// <summary>
        /// Its content depends on ItemType: StatusEventItem reads a 32-bit status there, and
        /// ResultEventItem reads a PDU_RESULT_DATA.
        /// </summary>
        public IntPtr pData;
    }

    public struct PDU_ERROR_DATA
    {
        public T_PDU_ERR_EVT ErrorCodeId;
        public uint ExtraErrorInfoId;
    }

    public struct PDU_INFO_DATA
    {
        public T_PDU_INFO InfoCode;
        public uint ExtraInfoData;
    }

    public struct PDU_EXTRA_INFO
    {
        public uint NumHeaderBytes;
        public uint NumFooterBytes;
        public IntPtr pHeaderBytes;
        public IntPtr pFooterBytes;
    }

    public struct PDU_RESULT_DATA
    {
        /// <summary>
        /// Held inline, not behind a pointer, so its count and pointer take up space in this
        /// struct's own layout.
        /// </summary>
        public PDU_FLAG_DATA RxFlag;
        public uint UniqueRespIdentifier;
        public uint AcceptanceId;
        public PDU_FLAG_DATA TimestampFlags;
        public uint TxMsgDoneTimestamp;
        public uint StartMsgTimestamp;
        /// <summary>
        /// May be zero; ResultEventItem then leaves ExtraInfo null.
        /// </summary>
        public IntPtr pExtraInfo;
        public uint NumDataBytes;
        /// <summary>
        /// pDataBytes holds NumDataBytes bytes; a zero pointer is copied as an empty array whatever
        /// the count.
        /// </summary>
        public IntPtr pDataBytes;
    }

    public struct PDU_EXP_RESP_DATA
    {
        public uint ResponseType;
        public uint AcceptanceId;
        public uint NumMaskPatternBytes;
        public IntPtr pMaskData;
        public IntPtr pPatternData;
        public uint NumUniqueRespIds;
        public IntPtr pUniqueRespIds;
    }

    public struct PDU_COP_CTRL_DATA
    {
        public uint Time;
        public int NumSendCycles;
        public int NumReceiveCycles;
        public uint TempParamUpdate;
        public PDU_FLAG_DATA TxFlag;
        public uint NumPossibleExpectedResponses;
        /// <summary>
        /// Points to NumPossibleExpectedResponses PDU_EXP_RESP_DATA entries.
        /// </summary>
        public IntPtr pExpectedResponseArray;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct PDU_VERSION_DATA
    {
        public uint MVCI_Part1StandardVersion;
        public uint MVCI_Part2StandardVersion;
        public uint HwSerialNumber;
        /// <summary>
        /// ByValTStr stores the text inline in a fixed 64-character buffer, and the marshaller
        /// reads it up to the first null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string HwName;
        public uint HwVersion;
        public uint HwDate;
        public uint HwInterface;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string FwName;
        public uint FwVersion;
        public uint FwDate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string VendorName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string PDUApiSwName;
        public uint PDUApiSwVersion;
        public uint PDUApiSwDate;
    }
}
