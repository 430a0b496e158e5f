using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using brareZa.ViewModels.MVVMBasics;
using InterfaceCommunications;

namespace ConnectionAssistant.CommonViewModels
{
    /// <summary>
    /// One parameter of the connected device, shown through a value view model per value. The
    /// device gives its type, limits and values; its name (ShortName), comment (LongName), group
    /// path ("level1/level2/..."), format, names of enumeration values and visibility conditions
    /// come from its description in the message catalogue mitarixMsg.xml: the messages of Type
    /// "Parameter" whose ID is the parameter id, for all hardware or for the VCIType given.
    /// </summary>
    public class ParameterViewModel : ViewModelBase
    {
        private static ILookup<uint, XElement> _descriptions;

        private readonly Func<uint, ParameterViewModel> _search;
        private readonly DeviceParameter _parameter;
        /// <summary>
        /// The parameter is shown while each of these parameters (Item1) has the visibility value
        /// Item2.
        /// </summary>
        private readonly List<Tuple<uint, uint>> _visibilityConditions;
        private readonly HashSet<ValueViewModelBase> _observedValues = new HashSet<ValueViewModelBase>();
        private string _name;
        private string _comment;

        /// <summary>
        /// The language of the descriptions: German, English or Japanese (ConfigVariables.Language).
        /// A text missing in it is taken in German.
        /// </summary>
        public static string LanguageString { get; set; }

        public ParameterViewModel(Func<uint, ParameterViewModel> search, DeviceParameter parameter, DeviceHardwareType hardwareType, ViewModelBase baseVm, bool expertMode)
        {
            _search = search;
            _parameter = parameter;
            MitarixPara_Id = parameter.PID;
            XElement description = FindDescription(parameter.PID, hardwareType);
            Name = Translate(description, "ShortName") ?? parameter.PID.ToString();
            Comment = Translate(description, "LongName") ?? "";
            GroupName = Translate(description, "Group") ?? "";
            string[] groups = GroupName.Split('/');
            GroupLevel1 = groups[0];
            GroupLevel2 = groups.Length > 1 ? groups[1] : "";
            GroupLevel3 = groups.Length > 2 ? groups[2] : "";
            GroupLevel4 = groups.Length > 3 ? groups[3] : "";
            GroupLevel5 = groups.Length > 4 ? groups[4] : "";
            ReadOnly = (parameter.Attribute & ParameterAttribute.PATTRIB_READ_ONLY) != 0;
            // hidden parameters are shown in expert mode
            IsHidden = !expertMode && (parameter.Attribute & ParameterAttribute.PATTRIB_HIDDEN) != 0;

            _visibilityConditions = new List<Tuple<uint, uint>>();
            Dictionary<uint, string> names = new Dictionary<uint, string>();
            string format = null;
            if (description != null)
            {
                _visibilityConditions.AddRange(description.Elements("Visible").Select(v => Tuple.Create((uint)v.Attribute("Parameter"), (uint)v.Attribute("Value"))));
                names = ValueNames(description, LanguageString);
                format = (string)description.Element("Format");
            }

            Values = new List<ValueViewModelBase>();
            for (int i = 0; i < parameter.Values.Length; i++)
            {
                object defaultValue = parameter.DefaultValueList != null && i < parameter.DefaultValueList.Length ? parameter.DefaultValueList[i] : parameter.Values[i];
                ValueViewModelBase value = CreateValue((ValueTypes)(parameter.Type - 1), format, defaultValue, parameter.Values[i],
                    unchecked((int)parameter.MinValue), unchecked((int)parameter.MaxValue), parameter.ValueList ?? new object[0], names);
                value.ReadOnly = ReadOnly;
                Values.Add(value);
            }
        }

        /// <summary>
        /// A copy with copies of the values, shown as the source's visibility conditions say.
        /// </summary>
        public ParameterViewModel(ParameterViewModel from)
        {
            _search = from._search;
            _parameter = from._parameter;
            _visibilityConditions = from._visibilityConditions;
            MitarixPara_Id = from.MitarixPara_Id;
            Name = from.Name;
            Comment = from.Comment;
            GroupName = from.GroupName;
            GroupLevel1 = from.GroupLevel1;
            GroupLevel2 = from.GroupLevel2;
            GroupLevel3 = from.GroupLevel3;
            GroupLevel4 = from.GroupLevel4;
            GroupLevel5 = from.GroupLevel5;
            ReadOnly = from.ReadOnly;
            IsHidden = from.IsHidden;
            ReceivedPosition = from.ReceivedPosition;
            Values = new List<ValueViewModelBase>();
            foreach (ValueViewModelBase value in from.Values)
            {
                value.copyToList(Values);
                Values[Values.Count - 1].ReadOnly = ReadOnly;
            }
            SetupVisibilities();
        }

        public uint MitarixPara_Id { get; private set; }

        public List<ValueViewModelBase> Values { get; private set; }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                RaisePropertyChanged("Comment");
            }
        }

        /// <summary>
        /// The position in which the device reported the parameter, from 1.
        /// </summary>
        public int ReceivedPosition { get; set; }

        public string GroupName { get; private set; }
        public string GroupLevel1 { get; private set; }
        public string GroupLevel2 { get; private set; }
        public string GroupLevel3 { get; private set; }
        public string GroupLevel4 { get; private set; }
        public string GroupLevel5 { get; private set; }

        public bool ReadOnly { get; private set; }

        public bool IsHidden { get; private set; }

        public ICommand SetToDefaultCommand
        {
            get { return new RelayCommand(param => Values.ForEach(value => value.ResetToDefault())); }
        }

        public ICommand ResetCommand
        {
            get { return new RelayCommand(param => Values.ForEach(value => value.ResetToOriginal())); }
        }

        /// <summary>
        /// Shows the values while every parameter that the visibility conditions name has the
        /// value given (a parameter that the search doesn't find sets no condition), and follows
        /// later changes of those parameters.
        /// </summary>
        public void SetupVisibilities()
        {
            bool visible = true;
            foreach (Tuple<uint, uint> condition in _visibilityConditions)
            {
                ParameterViewModel other = _search == null ? null : _search(condition.Item1);
                if (other == null || other.Values.Count == 0)
                {
                    continue;
                }
                visible &= other.Values[0].VisibilitiyValue == condition.Item2;
                if (_observedValues.Add(other.Values[0]))
                {
                    other.Values[0].PropertyChanged += delegate(object sender, PropertyChangedEventArgs e)
                    {
                        if (e.PropertyName == "Value")
                        {
                            SetupVisibilities();
                        }
                    };
                }
            }
            foreach (ValueViewModelBase value in Values)
            {
                value.ShowValue = visible;
            }
        }

        /// <summary>
        /// The parameter with the values shown, of the device's types (a string as it is written,
        /// a block as its bytes, a number as the value view model writes it).
        /// </summary>
        public DeviceParameter toDeviceParameter()
        {
            return new DeviceParameter
            {
                PID = _parameter.PID,
                Type = _parameter.Type,
                ArrayLength = _parameter.ArrayLength,
                Attribute = _parameter.Attribute,
                MinValue = _parameter.MinValue,
                MaxValue = _parameter.MaxValue,
                OnlyUseValuesFromList = _parameter.OnlyUseValuesFromList,
                NrOfValueListEntries = _parameter.NrOfValueListEntries,
                ValueList = _parameter.ValueList,
                DefaultValueList = _parameter.DefaultValueList,
                Values = Values.Select(ToDeviceValue).ToArray(),
                Size = _parameter.Size,
            };
        }

        private object ToDeviceValue(ValueViewModelBase value)
        {
            if (_parameter.Type == ParameterType.STRING)
            {
                return value.TypedValue.ToString();
            }
            byte[] bytes = new byte[Math.Max(_parameter.Size, 4096)];
            int count = value.WriteToByteArray(bytes, 0);
            if (_parameter.Type == ParameterType.BLOCK)
            {
                return bytes.Take(count).ToArray();
            }
            // numbers are written most significant byte first
            long number = 0;
            for (int i = 0; i < count; i++)
            {
                number = number << 8 | bytes[i];
            }
            switch (_parameter.Type)
            {
                case ParameterType.BOOL: return number != 0;
                case ParameterType.INT8: return (sbyte)number;
                case ParameterType.UINT8: return (byte)number;
                case ParameterType.INT16: return (short)number;
                case ParameterType.UINT16: return (ushort)number;
                case ParameterType.INT32: return (int)number;
                default: return (uint)number;
            }
        }

        /// <summary>
        /// The value view model of a type. The format is a printf format of a number, or the kind
        /// of a value: "IP" (a UInt32 shown as an address), "Password", "WepKey", "EAP" and
        /// "EAPHidden" (strings); names are those of enumeration or Boolean (1 and 0) values.
        /// </summary>
        internal static ValueViewModelBase CreateValue(ValueTypes type, string format, object defaultValue, object value, int minValue, int maxValue, object[] possibleValues, Dictionary<uint, string> names)
        {
            ValueViewModelBase result;
            switch (type)
            {
                case ValueTypes.Boolean:
                    BoolValueViewModel boolValue = new BoolValueViewModel(defaultValue, Convert.ToBoolean(value), minValue, maxValue, possibleValues);
                    string name;
                    if (names.TryGetValue(1, out name))
                    {
                        boolValue.SetBooleanTrueName(name);
                    }
                    if (names.TryGetValue(0, out name))
                    {
                        boolValue.SetBooleanFalseName(name);
                    }
                    return boolValue;
                case ValueTypes.Int8:
                    result = new Int8ValueViewModel(defaultValue, Convert.ToSByte(value), minValue, maxValue, possibleValues);
                    break;
                case ValueTypes.UInt8:
                    result = new UInt8ValueViewModel(defaultValue, Convert.ToByte(value), minValue, maxValue, possibleValues);
                    break;
                case ValueTypes.Int16:
                    result = new Int16ValueViewModel(defaultValue, Convert.ToInt16(value), minValue, maxValue, possibleValues);
                    break;
                case ValueTypes.UInt16:
                    result = new UInt16ValueViewModel(defaultValue, Convert.ToUInt16(value), minValue, maxValue, possibleValues);
                    break;
                case ValueTypes.Int32:
                    result = new Int32ValueViewModel(defaultValue, Convert.ToInt32(value), minValue, maxValue, possibleValues);
                    break;
                case ValueTypes.UInt32:
                    if (format == "IP")
                    {
                        return new IPViewModel(defaultValue, Convert.ToUInt32(value), possibleValues);
                    }
                    result = new UInt32ValueViewModel(defaultValue, Convert.ToUInt32(value), minValue, maxValue, possibleValues);
                    break;
                case ValueTypes.Enum:
                    // every value has a name, its number where the description gives none
                    Dictionary<uint, string> idToIdName = possibleValues.Concat(new[] { defaultValue, value }).Select(v => Convert.ToUInt32(v)).Distinct()
                        .ToDictionary(id => id, id => names.ContainsKey(id) ? names[id] : id.ToString());
                    return new EnumValueViewModel(defaultValue, Convert.ToUInt32(value), minValue, maxValue, possibleValues, idToIdName);
                case ValueTypes.String:
                    switch (format)
                    {
                        case "Password":
                            return new PasswordStringValueViewModel(new StringValueViewModel(defaultValue, (string)value, minValue, maxValue, possibleValues));
                        case "WepKey":
                            return new WepKeyValueViewModel(defaultValue, (string)value, minValue, maxValue, possibleValues);
                        case "EAP":
                            return new EAPStringValueViewModel(defaultValue, (string)value, minValue, maxValue, possibleValues);
                        case "EAPHidden":
                            return new EAPHiddenStringValueViewModel(defaultValue, (string)value, minValue, maxValue, possibleValues);
                        default:
                            return new StringValueViewModel(defaultValue, (string)value, minValue, maxValue, possibleValues);
                    }
                default:
                    throw new NotSupportedException(type.ToString());
            }
            if (!String.IsNullOrEmpty(format))
            {
                result.Format = format;
            }
            return result;
        }

        /// <summary>
        /// The names of the values that the Value children of a description give (attribute ID).
        /// </summary>
        internal static Dictionary<uint, string> ValueNames(XElement description, string language)
        {
            return description.Elements("Value").ToDictionary(v => (uint)v.Attribute("ID"), v => Text(v, language));
        }

        /// <summary>
        /// The text of an element in a language (its child of that name), else in German, else
        /// the element's own text.
        /// </summary>
        internal static string Text(XElement element, string language)
        {
            return (element.Element(language ?? "German") ?? element.Element("German") ?? element).Value;
        }

        private static string Translate(XElement description, string name)
        {
            XElement element = description == null ? null : description.Element(name);
            return element == null ? null : Text(element, LanguageString);
        }

        private static XElement FindDescription(uint id, DeviceHardwareType hardwareType)
        {
            if (_descriptions == null)
            {
                _descriptions = XDocument.Load(ErrorViewModel.CataloguePath).Descendants("Message")
                    .Where(m => (string)m.Attribute("Type") == "Parameter")
                    .ToLookup(m => (uint)m.Element("ID"));
            }
            return _descriptions[id].FirstOrDefault(m => (string)m.Attribute("VCIType") == hardwareType.ToString())
                ?? _descriptions[id].FirstOrDefault(m => m.Attribute("VCIType") == null);
        }
    }
}
