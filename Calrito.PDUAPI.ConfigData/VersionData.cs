using System;
using System.Collections.Generic;
using System.Text;

using Calrito.PDUAPI.Interface;

namespace Calrito.PDUAPI.ConfigData
{
    /// <summary>
    /// class holding version information of components like PDU-API, hardware and firware
    /// </summary>
    public class VersionData
    {
        /// <summary>interface structure of the D-PDU API</summary>
        protected PDU_VERSION_DATA versionData_;

        /// <summary>version of MVCI_Part1 supported by d-pdu api instance</summary>

        public string MVCI_Part1StandardVersion { get { return ConvertToVersionString(versionData_.MVCI_Part1StandardVersion); } }
        /// <summary>version of MVCI_Part2 supported by d-pdu api instance</summary>
        public string MVCI_Part2StandardVersion { get { return ConvertToVersionString(versionData_.MVCI_Part2StandardVersion); } }
        /// <summary>hardware serial number</summary>
        public uint HardwareSerialNumber { get { return versionData_.HwSerialNumber; } }
        /// <summary>hardware name</summary>
        public string HardwareName { get { return versionData_.HwName; } }
        /// <summary>hardware version - formatted</summary>
        public string HardwareVersion { get { return ConvertToVersionString(versionData_.HwVersion); } }
        /// <summary>hardware date - formatted</summary>
        public string HardwareDate { get { return ConvertToDateString(versionData_.HwDate); } }
        /// <summary>hardware interface status indicating USB - Ethernet ...</summary>
        public uint HardwareInterface { get { return versionData_.HwInterface; } }
        /// <summary>Firmware name</summary>
        public string FirmwareName { get { return versionData_.FwName; } }
        /// <summary>Firmware version - formatted</summary>
        public string FirmwareVersion { get { return ConvertToVersionString(versionData_.FwVersion); } }
        /// <summary>date of the firmware data - formatted</summary>
        public string FirmwareDate { get { return ConvertToDateString(versionData_.FwDate); } }
        /// <summary>vendor of this d-pdu api instance</summary>
        public string VendorName { get { return versionData_.VendorName; } }
        /// <summary>name of the d-pdu api software</summary>
        public string PDUApiSwName { get { return versionData_.PDUApiSwName; } }
        /// <summary>version of the d-pdu api</summary>
        public string PDUApiSoftwareVersion { get { return ConvertToVersionString(versionData_.PDUApiSwVersion); } }
        /// <summary>release date of the d-pdu api</summary>
        public string PDUApiSoftwareDate { get { return ConvertToDateString(versionData_.PDUApiSwDate); } }

        /// <summary>Constructor using the D-PDU API version data structure</summary>
        /// <param name="VersionData"> data structure provided by the d-pdu api interface</param>
        public VersionData(PDU_VERSION_DATA VersionData)
        {
            versionData_ = VersionData;
        }

        /// <summary>Constructor is helper method. disable creation without version data</summary>
        /// 
        private VersionData()
        { }

        /// <summary>create a list of all values available at :PY:class:``VersionData`` in human readable form</summary>
        /// 
        /// <returns>string with origin software string :PY:attr:``PDuConfigData.VersionData`` and its current value</returns>
        public List<string> GetVersionDataList()
        {
            Dictionary<string, string> data = GetVersionDataDictionary();
            List<string> list = new List<string>();

            // get max length
            long maxLen = 0L;
            // Keys are padded to the longest one. "MVCI_Part1StandardVersion" has 25 characters,
            // so "HardwareName" (12) gets 13 spaces before ": ".
            foreach (string ident in data.Keys)
            {
                maxLen = Math.Max(maxLen, (long)ident.Length);
            }

            // fill content
            foreach (KeyValuePair<string, string> item in data)
            {
                // Lines follow the dictionary's enumeration order. A null value concatenates as an
                // empty string.
                list.Add((item.Key as string) + new string(' ', (int)(maxLen - (item.Key as string).Length)) + ": " + (item.Value as string));
            }

            return list;
        }

        /// <summary>create a dictionary of all values available at :PY:class:``VersionData`` in human readable form</summary>
        /// 
        /// <returns>dictionary mapping origin software string :PY:attr:``PDuConfigData.VersionData`` to its current value</returns>
        public Dictionary<string, string> GetVersionDataDictionary()
        {
            // 1. create data with clear text back ground
            return new Dictionary<string, string>
            {
              { "MVCI_Part1StandardVersion",    MVCI_Part1StandardVersion}
            , { "MVCI_Part2StandardVersion",    MVCI_Part2StandardVersion}
            , { "HardwareSerialNumber",         HardwareSerialNumber.ToString()}
            , { "HardwareName",                 HardwareName}
            , { "HardwareVersion",              HardwareVersion}
            , { "HardwareDate",                 HardwareDate}
            , { "HardwareInterface",            HardwareInterface.ToString()}
            , { "FirmwareName",                 FirmwareName}
            , { "FirmwareVersion",              FirmwareVersion}
            , { "FirmwareDate",                 FirmwareDate}
            , { "VendorName",                   VendorName}
            , { "PDUApiSwName",                 PDUApiSwName}
            , { "PDUApiSoftwareVersion",        PDUApiSoftwareVersion}
            , { "PDUApiSoftwareDate",           PDUApiSoftwareDate}
            };
        }

        /// <summary>convert numerical Data to version format for software version and PDU version: V.M.m</summary>
        /// <param name="Data">uint32 numeric data to be converted</param>
        /// <returns>version string in format V.M.mm</returns>
        /// <remarks> the structure of :PY:class:``PDU_VERSION_DATA`` version fomriat is the same as :PY:class:``PDU_VERSION``.</remarks>
        protected string ConvertToVersionString(uint Data)
        {
            // BitConverter uses machine byte order. On little-endian hardware, 0x01020300 gives
            // tmp = [0x00, 0x03, 0x02, 0x01] and prints "1. 2.  3", because the widths pad with
            // spaces and the lowest byte is ignored.
            Byte[] tmp = BitConverter.GetBytes(Data);
            // Bug in API: minor number sequences are not sorted correctl: V.m.MM
            return String.Format("{0}.{1,2}.{2,3}", tmp[3], tmp[2], tmp[1]);
        }

        /// <summary>convert numerical Data to date format for PDU release date and PDU date: YYYY-MM-DD</summary>
        /// <param name="Data">uint32 numeric data to be converted</param>
        /// <returns>date string in format YYYY-MM-DD, followed by the week if one is given</returns>
        protected String ConvertToDateString(uint Data)
        {
            // The year is the top byte plus 1970. Month and day are padded with spaces, not zeros,
            // so month 3 prints as " 3".
            Byte[] tmp = BitConverter.GetBytes(Data);
            // tmp: [Week, DD, MM, years since 1970] 
            StringBuilder retVal = new StringBuilder(String.Format("{0}-{1,2}-{2,2}", tmp[3] + 1970, tmp[2], tmp[1]));
            // A nonzero week is appended directly after the day with no separator.
            if (tmp[0] != 0)
            { retVal.AppendFormat("Week {0}", tmp[0]); }
            return retVal.ToString();
        }
    }


}
