// Stand-in (stubs/privinor): the VCIs (vehicle communication interfaces, devices) that the
// native ELDAVAN library would reach over the network or USB. They come from a settings file,
// VciStandIn.xml beside the program or the file PRIVINOR_STANDIN_SETTINGS names: serial
// number, hardware type, address and port, connections, versions, description, parameters,
// files and resident block-sequencer file. Their state (connection, parameter values, files)
// lives in memory for the life of the process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PriviNor.Utilities;

namespace PriviNor
{
    internal class SimParameter
    {
        internal uint Id;
        internal VCIParameterType Type;
        internal uint Attribute;
        internal uint Min;
        internal uint Max;
        internal int Size;
        internal bool OnlyValuesFromList;
        internal bool Key;
        internal bool DynamicArray;
        internal object[] ValueList = new object[0];
        internal object[] Defaults = new object[0];
        internal object[] Values = new object[0];
        // the values as last read from or written to the VCI, for Restore
        internal object[] Stored = new object[0];

        internal SimParameter MemberwiseCloneParameter()
        {
            return (SimParameter)MemberwiseClone();
        }

        /// <summary>
        /// A value of the parameter's type from its text (hex digits for a block).
        /// </summary>
        internal object Parse(string text)
        {
            switch (Type)
            {
                case VCIParameterType.VCI_PARAMETER_TYPE_BOOL: return text == "1" || text.ToLower() == "true";
                case VCIParameterType.VCI_PARAMETER_TYPE_INT8: return sbyte.Parse(text, CultureInfo.InvariantCulture);
                case VCIParameterType.VCI_PARAMETER_TYPE_UINT8: return byte.Parse(text, CultureInfo.InvariantCulture);
                case VCIParameterType.VCI_PARAMETER_TYPE_INT16: return short.Parse(text, CultureInfo.InvariantCulture);
                case VCIParameterType.VCI_PARAMETER_TYPE_UINT16: return ushort.Parse(text, CultureInfo.InvariantCulture);
                case VCIParameterType.VCI_PARAMETER_TYPE_INT32: return int.Parse(text, CultureInfo.InvariantCulture);
                case VCIParameterType.VCI_PARAMETER_TYPE_UINT32:
                case VCIParameterType.VCI_PARAMETER_TYPE_ENUM: return uint.Parse(text, CultureInfo.InvariantCulture);
                case VCIParameterType.VCI_PARAMETER_TYPE_BLOCK:
                    return Enumerable.Range(0, text.Length / 2).Select(i => Convert.ToByte(text.Substring(2 * i, 2), 16)).ToArray();
                default: return text;
            }
        }

        internal object[] ParseList(XAttribute attribute)
        {
            return (attribute == null || (attribute.Value.Length == 0 && Type != VCIParameterType.VCI_PARAMETER_TYPE_STRING)) ? new object[0] : attribute.Value.Split(';').Select(Parse).ToArray();
        }

        /// <summary>
        /// A value the VCI accepts: of the parameter's type, within its limits, from its list when
        /// only listed values are allowed.
        /// </summary>
        internal bool Accepts(object value)
        {
            if (value == null || value.GetType() != Parse(Type == VCIParameterType.VCI_PARAMETER_TYPE_BLOCK ? "" : "0").GetType()
                || (OnlyValuesFromList && !ValueList.Contains(value)))
            {
                return false;
            }
            if (value is bool || value is byte[])
            {
                return true;
            }
            // a string's limits are its length; signed types keep negative limits as uint
            bool signed = value is sbyte || value is short || value is int;
            long number = (value is string) ? ((string)value).Length : Convert.ToInt64(value, CultureInfo.InvariantCulture);
            return (signed ? (int)Min : (long)Min) <= number && number <= (signed ? (int)Max : (long)Max);
        }
    }

    internal class SimVci
    {
        internal uint SerialNumber;
        internal string HardwareType;
        internal string Name;
        internal string Address;
        internal ushort Port;
        internal bool Tcp;
        internal bool Usb;
        // answers the UDP broadcast of a scan; else only a scan of its address finds it
        internal bool Broadcast;
        internal string FirmwareVersion;
        internal string BootLoaderVersion;
        internal string Description;
        // the host an application on which is connected to the VCI
        internal string ConnectedTo;
        internal bool ResidentBSSupported;
        internal string ResidentBSFile;
        internal string ResidentBSInfo;
        internal List<SimParameter> Parameters = new List<SimParameter>();
        // the file system: directories ("/" and below) and files with their content
        internal SortedSet<string> Directories = new SortedSet<string>(StringComparer.Ordinal) { "/" };
        internal Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>(StringComparer.Ordinal);
        // versions of the parts a firmware flash wrote, besides firmware and boot loader
        internal Dictionary<string, string> PartVersions = new Dictionary<string, string>();
        internal readonly object Lock = new object();

        internal SimParameter Parameter(uint id)
        {
            return Parameters.FirstOrDefault(p => p.Id == id);
        }

        internal VCIDeviceInformation Information()
        {
            VCIDeviceInformation info = new VCIDeviceInformation
            {
                SerialNumber = SerialNumber,
                HardwareType = HardwareType,
                Name = Name,
                FirmwareVersion = FirmwareVersion,
                BootLoaderVersion = BootLoaderVersion,
                Description = Description,
                ConnectedTo = ConnectedTo
            };
            if (Tcp)
            {
                info.Connections.Add(new VCIConnectionInformation { Type = ConnectionHandling.ConnectionType.TCP, Address = Address, Port = Port });
            }
            if (Usb)
            {
                info.Connections.Add(new VCIConnectionInformation { Type = ConnectionHandling.ConnectionType.USB, Address = "" });
            }
            return info;
        }
    }

    internal static class VciStandIn
    {
        static List<SimVci> vcis_;
        static readonly object lock_ = new object();

        /// <summary>
        /// The VCIs of the settings file, read on first use.
        /// </summary>
        internal static List<SimVci> Vcis
        {
            get
            {
                lock (lock_)
                {
                    if (vcis_ == null)
                    {
                        vcis_ = Load(SettingsPath);
                    }
                    return vcis_;
                }
            }
        }

        internal static string SettingsPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PRIVINOR_STANDIN_SETTINGS");
                return string.IsNullOrEmpty(path) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VciStandIn.xml") : path;
            }
        }

        internal static SimVci Find(uint serialNumber)
        {
            return Vcis.FirstOrDefault(v => v.SerialNumber == serialNumber);
        }

        static List<SimVci> Load(string path)
        {
            if (!File.Exists(path))
            {
                return new List<SimVci>();
            }
            return XDocument.Load(path).Root.Elements("VCI").Select(e =>
            {
                SimVci vci = new SimVci
                {
                    SerialNumber = (uint)e.Attribute("SerialNumber"),
                    HardwareType = (string)e.Attribute("HardwareType"),
                    Name = (string)e.Attribute("Name") ?? "",
                    Address = (string)e.Attribute("Address") ?? "",
                    Port = (ushort)((int?)e.Attribute("Port") ?? 7500),
                    Tcp = (bool?)e.Attribute("Tcp") ?? true,
                    Usb = (bool?)e.Attribute("Usb") ?? false,
                    Broadcast = (bool?)e.Attribute("Broadcast") ?? true,
                    FirmwareVersion = (string)e.Attribute("FirmwareVersion"),
                    BootLoaderVersion = (string)e.Attribute("BootLoaderVersion"),
                    Description = (string)e.Attribute("Description"),
                    ConnectedTo = (string)e.Attribute("ConnectedTo"),
                    ResidentBSSupported = (bool?)e.Attribute("ResidentBSSupported") ?? false,
                    ResidentBSFile = (string)e.Attribute("ResidentBSFile") ?? "",
                    ResidentBSInfo = (string)e.Attribute("ResidentBSInfo") ?? ""
                };
                foreach (XElement p in e.Elements("Parameter"))
                {
                    SimParameter parameter = new SimParameter
                    {
                        Id = (uint)p.Attribute("Id"),
                        Type = (VCIParameterType)Enum.Parse(typeof(VCIParameterType), "VCI_PARAMETER_TYPE_" + (string)p.Attribute("Type")),
                        Attribute = Convert.ToUInt32((string)p.Attribute("Attribute") ?? "0", 16),
                        Min = (uint?)p.Attribute("Min") ?? 0,
                        Max = (uint?)p.Attribute("Max") ?? uint.MaxValue,
                        OnlyValuesFromList = (bool?)p.Attribute("OnlyValuesFromList") ?? false,
                        Key = (bool?)p.Attribute("Key") ?? false,
                        DynamicArray = (bool?)p.Attribute("DynamicArray") ?? false
                    };
                    parameter.ValueList = parameter.ParseList(p.Attribute("ValueList"));
                    parameter.Defaults = parameter.ParseList(p.Attribute("Default"));
                    parameter.Values = parameter.ParseList(p.Attribute("Value"));
                    parameter.Stored = parameter.Values;
                    parameter.Size = (int?)p.Attribute("Size") ?? 4;
                    vci.Parameters.Add(parameter);
                }
                foreach (XElement d in e.Elements("Directory"))
                {
                    vci.Directories.Add((string)d.Attribute("Path"));
                }
                foreach (XElement f in e.Elements("File"))
                {
                    vci.Files[(string)f.Attribute("Path")] = System.Text.Encoding.UTF8.GetBytes(f.Value.Replace("\r", ""));
                }
                return vci;
            }).ToList();
        }
    }
}
