/*
 * Holds one typed setting value per view model: a boolean, signed or unsigned 8-, 16- or 32-bit
 * integers, strings, enum ids, a hex key string or an IPv4 address. Each model converts the value
 * to and from display text, clamps numbers to limits and writes the value big-endian into a byte
 * buffer. Edits flow through the string Value property: the setter calls the subclass's
 * getValueFromString, and the getter calls valueToString. Changed compares the current text with
 * _originalValue, which Saved resets. Setting Format can switch between decimal and hex, and
 * basisChanged then rewrites DefaultValue and _originalValue so that both keep the same text shape
 * as valueToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace ConnectionAssistant.CommonViewModels
{
    using brareZa.ViewModels.MVVMBasics;

    /// <summary>
    /// Holds what every value type shares: limits, default text, format and base, the read-only
    /// flag and the edit widths. Subclasses supply the typed storage and the two string
    /// conversions.
    /// </summary>
    public abstract class ValueViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Returns the stored value boxed as an object. EAPStringValueViewModel and IPViewModel
        /// return a transformed form instead, a prefixed path and a four-element octet array.
        /// </summary>
        public abstract object TypedValue { get; }
        /// <summary>
        /// In TemplateValueViewModel this is a text comparison between valueToString() and
        /// _originalValue, so two values only count as equal when they format the same way.
        /// </summary>
        public abstract bool Changed { get; }
        /// <summary>
        /// In the code shown, only ResetToDefault and ResetToOriginal check this flag. The Value
        /// setter does not consult it.
        /// </summary>
        public bool ReadOnly { get; set; }
        /// <summary>
        /// TemplateValueViewModel returns uint.MaxValue here. BoolValueViewModel returns 0 or 1,
        /// and EnumValueViewModel returns the raw enum id.
        /// </summary>
        public abstract uint VisibilitiyValue { get; }

        /// <summary>
        /// The getter and the setter can disagree, because the subclass parser may clamp the input
        /// or keep the old value. Example: an Int8 model with limits [-10;10] given "50" stores 10,
        /// so the getter then returns "10".
        /// </summary>
        public string Value
        {
            get
            {
                return valueToString();
            }
            set
            {
                getValueFromString(value);

                // Both notifications are raised because a successful parse can change the
                // displayed text and also the result of the text comparison behind Changed.
                RaisePropertyChanged("Value");
                RaisePropertyChanged("Changed");
            }
        }

        /// <summary>
        /// Subclass constructors set this width. EditMaxWidth is one and a half times it, using
        /// integer division: 30 gives 45, and 100 gives 150.
        /// </summary>
        public int EditMinWidth { get; protected set; }
        public int EditMaxWidth { get { return EditMinWidth * 3 / 2; } }

        /// <summary>
        /// The limits are stored as long but arrive as int from the constructors. When min equals
        /// max, the integer subclasses widen them to the full range of their type, and the string
        /// parsers do not truncate.
        /// </summary>
        public long MinValue { get; protected set; }
        public long MaxValue { get; protected set; }
        /// <summary>
        /// The default is kept as text in the current Format. basisChanged re-renders it when the
        /// base or format changes, so ResetToDefault can parse it again.
        /// </summary>
        public string DefaultValue { get; protected set; }

        /// <summary>
        /// Writes the value starting at index and returns the number of bytes written, so a caller
        /// can advance its offset by the result. The caller must supply an array large enough.
        /// </summary>
        public abstract int WriteToByteArray(byte[] array, int index);

        #region text rendering
        /// <summary>
        /// WepKeyValueViewModel sets this to true. No other class shown sets it.
        /// </summary>
        public bool IsPassword { get; set; }
        /// <summary>
        /// The value range text, for example "Wertebereich [0;255]" for a byte model with full
        /// limits. The string, hex-key and IP models override it.
        /// </summary>
        public virtual string RangeInformation 
        {
            get
            {
                return "Wertebereich [" + MinValue + ";" + MaxValue + "]";
            }
        }
        #endregion

        #region display of possible values
        /// <summary>
        /// Display strings for a list of choices. The boolean model replaces them with its two
        /// names, and the enum model replaces them with the names looked up for its ids.
        /// </summary>
        public List<string> PossibleDisplayValues { get; protected set; }
        #endregion

        #region value conversion
        protected abstract string valueToString();

        protected abstract void getValueFromString(string value);

        /// <summary>
        /// Holds the .NET composite format string, for example "0x{0:X02}", and not the
        /// printf-style key that was assigned to Format.
        /// </summary>
        private string _format;
        /// <summary>
        /// The getter returns the translated .NET format. The setter accepts a printf-style key and
        /// translates it through formatConverter.
        /// </summary>
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                // A known key changes the format and the base. Example: on a base-10 model,
                // setting "0x%04X" calls basisChanged(10, 16, old, "0x{0:X04}"), after which 255
                // displays as "0x00FF".
                if (formatConverter.ContainsKey(value))
                {
                    string format = formatConverter[value].Item1;
                    int newBasis = formatConverter[value].Item2;
                    // basisChanged runs before the fields are assigned, so it still sees the old
                    // base and format alongside the new ones.
                    if (newBasis != Basis || format != Format)
                    {
                        this.basisChanged(this.Basis, newBasis, this.Format, format);
                    }

                    _format = format;
                    Basis = newBasis;
                }
                else
                {
                    // An unknown key is stored verbatim as a .NET format with base 10, and
                    // basisChanged is not called. DefaultValue and _originalValue therefore keep
                    // their previous text.
                    _format = value;
                    Basis = 10;
                }
            }
        }
        /// <summary>
        /// The radix, 10 or 16, that checkSignedValueRange, checkUnsignedValueRange and
        /// basisChanged use when parsing text.
        /// </summary>
        protected int Basis { get; private set; }

        protected abstract void basisChanged(int oldBasis, int newBasis, string oldFormat, string newFormat);

        /// <summary>
        /// Maps printf-style specifiers to a .NET format string and a parse radix. In the .NET
        /// formats, the digit after X or x gives a zero-padded minimum width: 10 with "{0:X02}"
        /// becomes "0A", and 7 with "%2.2u" ("{0:d02}") becomes "07".
        /// </summary>
        protected static Dictionary<string, Tuple<string, int>> formatConverter = new Dictionary<string, Tuple<string, int>>
        {
	        {"%u",		new Tuple<string, int>("{0}",		10)},
	        {"%02u",	new Tuple<string, int>("{0:00}",	10)},
            {"%d",      new Tuple<string, int>("{0}",       10)},

	        {"0x%X",    new Tuple<string, int>("0x{0:X}",       16)},
            {"0x%01X",  new Tuple<string, int>("0x{0:X01}",     16)},
            {"0x%02X",  new Tuple<string, int>("0x{0:X02}",     16)},
            {"0x%03X",  new Tuple<string, int>("0x{0:X03}",     16)},
            {"0x%04X",  new Tuple<string, int>("0x{0:X04}",     16)},
            {"0x%05X",  new Tuple<string, int>("0x{0:X05}",     16)},
            {"0x%06X",  new Tuple<string, int>("0x{0:X06}",     16)},
            {"0x%07X",  new Tuple<string, int>("0x{0:X07}",     16)},
            {"0x%08X",  new Tuple<string, int>("0x{0:X08}",     16)},

            {"0x%x",    new Tuple<string, int>("0x{0:x}",       16)},
            {"0x%01x",  new Tuple<string, int>("0x{0:x01}",     16)},
            {"0x%02x",  new Tuple<string, int>("0x{0:x02}",     16)},
            {"0x%03x",  new Tuple<string, int>("0x{0:x03}",     16)},
            {"0x%04x",  new Tuple<string, int>("0x{0:x04}",     16)},
            {"0x%05x",  new Tuple<string, int>("0x{0:x05}",     16)},
            {"0x%06x",  new Tuple<string, int>("0x{0:x06}",     16)},
            {"0x%07x",  new Tuple<string, int>("0x{0:x07}",     16)},
            {"0x%08x",  new Tuple<string, int>("0x{0:x08}",     16)},

            {"%X",    new Tuple<string, int>("{0:X}",       16)},
            {"%01X",  new Tuple<string, int>("{0:X01}",     16)},
            {"%02X",  new Tuple<string, int>("{0:X02}",     16)},
            {"%03X",  new Tuple<string, int>("{0:X03}",     16)},
            {"%04X",  new Tuple<string, int>("{0:X04}",     16)},
            {"%05X",  new Tuple<string, int>("{0:X05}",     16)},
            {"%06X",  new Tuple<string, int>("{0:X06}",     16)},
            {"%07X",  new Tuple<string, int>("{0:X07}",     16)},
            {"%08X",  new Tuple<string, int>("{0:X08}",     16)},

            {"%x",    new Tuple<string, int>("{0:x}",       16)},
            {"%01x",  new Tuple<string, int>("{0:x01}",     16)},
            {"%02x",  new Tuple<string, int>("{0:x02}",     16)},
            {"%03x",  new Tuple<string, int>("{0:x03}",     16)},
            {"%04x",  new Tuple<string, int>("{0:x04}",     16)},
            {"%05x",  new Tuple<string, int>("{0:x05}",     16)},
            {"%06x",  new Tuple<string, int>("{0:x06}",     16)},
            {"%07x",  new Tuple<string, int>("{0:x07}",     16)},
            {"%08x",  new Tuple<string, int>("{0:x08}",     16)},

            {"%2.2u",   new Tuple<string, int>("{0:d02}",     10)}
        };

        #endregion

        #region reset changes

        /// <summary>
        /// Parses DefaultValue through the subclass parser, so the same clamping and lookup rules
        /// apply as for user input. Nothing happens when ReadOnly is set.
        /// </summary>
        public virtual void ResetToDefault()
        {
            if (!this.ReadOnly)
            {
                this.getValueFromString(DefaultValue);
                RaisePropertyChanged("Value");
                RaisePropertyChanged("Changed");
            }
        }
        /// <summary>
        /// The text captured at construction or in Saved. Changed compares valueToString() against
        /// it, so it must be kept in the same format, which is why basisChanged rewrites it.
        /// </summary>
        protected string _originalValue;
        /// <summary>
        /// Restores the text captured at construction or at the last Saved, and raises
        /// notifications so the view refreshes. Nothing happens when ReadOnly is set.
        /// </summary>
        public virtual void ResetToOriginal()
        {
            if (!ReadOnly)
            {
                this.getValueFromString(_originalValue);
                RaisePropertyChanged("Value");
                RaisePropertyChanged("Changed");
            }
        }
        /// <summary>
        /// In TemplateValueViewModel, this records the current text as the new original, so Changed
        /// becomes false until the next edit.
        /// </summary>
        public abstract void Saved();

        #endregion

        #region visibility

        private bool _showValue;
        /// <summary>
        /// The setter raises a notification on every assignment, even when the value does not
        /// change.
        /// </summary>
        public bool ShowValue
        {
            get { return _showValue; }
            set 
            {
                _showValue = value;
                RaisePropertyChanged("ShowValue");
            }
        }
        #endregion
        
        /// <summary>
        /// Format starts out null, so the integer models render plain decimal until Format is set.
        /// </summary>
        public ValueViewModelBase(int minValue, int maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            Basis = 10;
        }

        /// <summary>
        /// A copy keeps the limits, the format with its base, and whether it can be edited.
        /// </summary>
        protected ValueViewModelBase(ValueViewModelBase from)
            : this((int)from.MinValue, (int)from.MaxValue)
        {
            // The field is assigned directly rather than through the Format setter, so
            // basisChanged does not run while copying.
            _format = from._format;
            Basis = from.Basis;
            ReadOnly = from.ReadOnly;
        }

        /// <summary>
        /// Appends a new copy of this model, built by the subclass's copy constructor, to the given
        /// list.
        /// </summary>
        public abstract void copyToList(List<ValueViewModelBase> list);
    }

    /// <summary>
    /// Adds the typed value storage, the text-based change tracking, the numeric parsing with
    /// clamping, and the big-endian byte encoding selected by _type.
    /// </summary>
    public abstract class TemplateValueViewModel<T> : ValueViewModelBase
    {
        /// <summary>
        /// The raw choice objects, kept as given. PossibleDisplayValues holds their text forms.
        /// </summary>
        public object[] PossibleValues;

        protected T _value;
        protected T _minValue;
        protected T _maxValue;

        /// <summary>
        /// Selects the encoding in WriteToByteArray. The constructor parameter of the same type is
        /// not stored, so every subclass constructor sets this field itself.
        /// </summary>
        protected ValueTypes _type;

        #region value conversion
        public override uint VisibilitiyValue
        {
            get
            {
                return uint.MaxValue;
            }
        }

        /// <summary>
        /// Because this compares text, a change of format alone would make the value look edited;
        /// basisChanged prevents that by re-rendering _originalValue.
        /// </summary>
        public override bool Changed
        {
            get
            {
                return this.valueToString() != _originalValue;
            }
        }

        public override object TypedValue
        {
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Called once the value has been stored elsewhere. The current text becomes the baseline
        /// for Changed.
        /// </summary>
        public override void Saved()
        {
            _originalValue = this.valueToString();
            RaisePropertyChanged("Changed");
        }
        #endregion

        /// <summary>
        /// This constructor leaves DefaultValue, _originalValue and PossibleDisplayValues unset.
        /// The boolean and enum models call it and fill those fields themselves.
        /// </summary>
        public TemplateValueViewModel(int minValue, int maxValue)
            : base(minValue, maxValue)
        {
        }

        /// <summary>
        /// defaultValue and possibleValues must not be null, because ToString() and the foreach
        /// dereference them.
        /// </summary>
        public TemplateValueViewModel(object defaultValue, T value, int minValue, int maxValue, object[] possibleValues, ValueTypes type)
            : base(minValue, maxValue)
        {
            this.DefaultValue = defaultValue.ToString();
            PossibleValues = possibleValues;
            _value = value;
            // Here valueToString is the derived override, called before the derived constructor
            // body runs. Format is still null at this point, so integer models capture plain
            // decimal text.
            this._originalValue = valueToString();

            PossibleDisplayValues = new List<string>();
            foreach (var x in possibleValues)
            {
                PossibleDisplayValues.Add(x.ToString());
            }
        }

        /// <summary>
        /// The PossibleValues array is shared with the source, while the display list is copied
        /// into a new list. _originalValue is taken from the current text, so the copy starts out
        /// unchanged even if the source was edited.
        /// </summary>
        public TemplateValueViewModel(TemplateValueViewModel<T> from)
            : base(from)
        {
            this.DefaultValue = from.DefaultValue;
            this.PossibleValues = from.PossibleValues;
            this._value = from._value;
            this._originalValue = valueToString();

            this.PossibleDisplayValues = new List<string>();
            if (from.PossibleDisplayValues != null)
            {
                foreach (var x in from.PossibleDisplayValues)
                {
                    this.PossibleDisplayValues.Add(x);
                }
            }
        }

        /// <summary>
        /// Multi-byte types are written most significant byte first. Int16 0x1234 writes 12 34, and
        /// Int32 -2 writes FF FF FF FE.
        /// </summary>
        public override int WriteToByteArray(byte[] array, int index)
        {
            int counter;
            switch (_type)
            {
                case ValueTypes.Boolean:
                    // Convert.ToByte maps true to 1 and false to 0.
                    array[index] = Convert.ToByte(this._value);
                    return 1;
                case ValueTypes.Int8:
                    // The value is converted to sbyte, then reinterpreted as a raw byte, so -1 is
                    // written as 0xFF.
                    array[index] = (byte)Convert.ToSByte(this._value);
                    return 1;
                case ValueTypes.UInt8:
                    array[index] = Convert.ToByte(this._value);
                    return 1;
                case ValueTypes.Int16:
                    array[index] = (byte)(Convert.ToInt16(this._value) >> 8);
                    array[index + 1] = (byte)(Convert.ToInt16(this._value) & 0xff);
                    return 2;
                case ValueTypes.UInt16:
                    array[index] = (byte)(Convert.ToUInt16(this._value) >> 8);
                    array[index + 1] = (byte)(Convert.ToUInt16(this._value) & 0xff);
                    return 2;
                case ValueTypes.Int32:
                    array[index] = (byte)(Convert.ToInt32(this._value) >> 24);
                    array[index + 1] = (byte)((Convert.ToInt32(this._value) >> 16) & 0xff);
                    array[index + 2] = (byte)((Convert.ToInt32(this._value) >> 8) & 0xff);
                    array[index + 3] = (byte)(Convert.ToInt32(this._value) & 0xff);
                    return 4;
                case ValueTypes.UInt32:
                    array[index] = (byte)(Convert.ToUInt32(this._value) >> 24);
                    array[index + 1] = (byte)((Convert.ToUInt32(this._value) >> 16) & 0xff);
                    array[index + 2] = (byte)((Convert.ToUInt32(this._value) >> 8) & 0xff);
                    array[index + 3] = (byte)(Convert.ToUInt32(this._value) & 0xff);
                    return 4;
                // Enum ids are encoded exactly like UInt32 values, as four bytes.
                case ValueTypes.Enum:
                    array[index] = (byte)(Convert.ToUInt32(this._value) >> 24);
                    array[index + 1] = (byte)((Convert.ToUInt32(this._value) >> 16) & 0xff);
                    array[index + 2] = (byte)((Convert.ToUInt32(this._value) >> 8) & 0xff);
                    array[index + 3] = (byte)(Convert.ToUInt32(this._value) & 0xff);
                    return 4;
                // Each character is truncated to its low byte and followed by a zero terminator.
                // "ab" writes 61 62 00 and returns 3.
                case ValueTypes.String:
                    counter = 0;
                    string tempVal = this._value as string;
                    // A null string writes nothing and reports 0 bytes.
                    if (tempVal == null) return 0;
                    foreach (var x in tempVal)
                    {
                        array[index + counter] = (byte)x;
                        counter++;
                    }
                    array[index + counter] = 0;
                    return counter + 1;
                // Block, CScript and any other type write nothing and return 0.
                case ValueTypes.Block:
                    {
                        return 0;
                    }
                case ValueTypes.CScript:
                    {
                        return 0;
                    }
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Plain ToString without Format. The integer subclasses override this to apply Format.
        /// </summary>
        protected override string valueToString()
        {
            return _value.ToString();
        }

        #region value conversion
        /// <summary>
        /// Parses text in the current base. Any exception, such as empty text, bad digits or
        /// overflow, keeps oldValue. Otherwise the result is clamped to the limits, unless they are
        /// equal. Example: with limits [-5;5], "9" becomes 5.
        /// </summary>
        protected int checkSignedValueRange(string value, int oldValue)
        {
            int result;
            try
            {
                if (Basis == 16)
                {
                    // Replace strips every "0x" or "0X" in the text, not only a prefix, so "0x7F"
                    // parses as 127.
                    result = Convert.ToInt32(value.Replace("0x", "").Replace("0X", ""), Basis);
                }
                else
                {
                    result = Convert.ToInt32(value, Basis);
                }
            }
            catch (Exception ex)
            {
                return oldValue;
            }
            // Equal limits mean no range was given, so the parsed value is returned without
            // clamping.
            if (MinValue == MaxValue)
            {
                return result;
            }
            if (MinValue > result)
            {
                result = (int)MinValue;
            }
            if (MaxValue < result)
            {
                result = (int)MaxValue;
            }
            return result;
        }

        /// <summary>
        /// The same procedure for unsigned values, with the limits cast to uint. Example: a UInt8
        /// model with limits [0;255] stores 255 for the input "300", and text with a minus sign
        /// fails to parse, so the old value is kept.
        /// </summary>
        protected uint checkUnsignedValueRange(string value, uint oldValue)
        {
            uint result;
            try
            {
                if (Basis == 16)
                {
                    result = Convert.ToUInt32(value.Replace("0x", "").Replace("0X", ""), Basis);
                }
                else
                {
                    result = Convert.ToUInt32(value, Basis);
                }
            }
            catch (Exception ex)
            {
                return oldValue;
            }
            if (MinValue == MaxValue)
            {
                return result;
            }
            if ((uint)MinValue > result)
            {
                result = (uint)MinValue;
            }
            if ((uint)MaxValue < result)
            {
                result = (uint)MaxValue;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Re-renders DefaultValue and _originalValue for a new base or format. Each is parsed in
        /// the old base and then formatted with newFormat, or as plain decimal if newFormat is
        /// empty. Example: old base 10, "255" and "0x{0:X02}" give "0xFF". Both strings must parse
        /// in the old base, or Convert throws. _value itself is typed, so it needs no conversion.
        /// </summary>
        protected override void basisChanged(int oldBasis, int newBasis, string oldFormat, string newFormat)
        {
            Int64 temp;
            if (oldBasis == 16)
            {
                temp = Convert.ToInt64(DefaultValue.Replace("0x", "").Replace("0X", ""), 16);
            }
            else
            {
                temp = Convert.ToInt64(DefaultValue);
            }
            if (!String.IsNullOrEmpty(newFormat))
            {
                DefaultValue = String.Format(newFormat, temp);
            }
            else
            {
                DefaultValue = temp.ToString();
            }

            if (oldBasis == 16)
            {
                temp = Convert.ToInt64(_originalValue.Replace("0x", "").Replace("0X", ""), 16);
            }
            else
            {
                temp = Convert.ToInt64(_originalValue);
            }
            if (!String.IsNullOrEmpty(newFormat))
            {
                _originalValue = String.Format(newFormat, temp);
            }
            else
            {
                _originalValue = temp.ToString();
            }
        }
    }
    /// <summary>
    /// The text form of the value is one of two names, which start as "Wahr" and "Falsch" and can
    /// be replaced.
    /// </summary>
    public class BoolValueViewModel : TemplateValueViewModel<bool>
    {
        private string _trueName;
        private string _falseName;

        /// <summary>
        /// Rebuilds the display list and recaptures _originalValue in terms of the new name, so
        /// renaming does not show up as Changed. Any pending edit also stops counting as changed.
        /// </summary>
        public void SetBooleanTrueName(string name)
        {
            this._trueName = name;
            FillPossibleDisplayValues();
            _originalValue = valueToString();
        }

        public void SetBooleanFalseName(string name)
        {
            this._falseName = name;
            FillPossibleDisplayValues();
            _originalValue = valueToString();
        }

        public override uint VisibilitiyValue
        {
            get
            {
                if (_value)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Uses the limits-only base constructor and fills the remaining fields here.
        /// FillPossibleDisplayValues clears the list, so only the two names remain from the
        /// possibleValues loop.
        /// </summary>
        public BoolValueViewModel(object defaultValue, bool value, int minValue, int maxValue, object[] possibleValues)
            : base(minValue, maxValue)
        {
            EditMinWidth = 100;

            this._trueName = "Wahr";
            this._falseName = "Falsch";
            _value = value;

            PossibleDisplayValues = new List<string>();
            foreach (var x in possibleValues)
            {
                PossibleDisplayValues.Add(x.ToString());
            }
            FillPossibleDisplayValues();

            _type = ValueTypes.Boolean;

            // For a bool default, ToString() gives "True" or "False". getValueFromString accepts
            // these through its case-insensitive "true" check.
            this.DefaultValue = defaultValue.ToString();
            _originalValue = valueToString();
        }

        /// <summary>
        /// The display list again ends up holding just the two names copied from the source, added
        /// by FillPossibleDisplayValues.
        /// </summary>
        public BoolValueViewModel(BoolValueViewModel from)
            : base((int)from.MinValue, (int)from.MaxValue)
        {
            EditMinWidth = 100;

            this._trueName = from._trueName;
            this._falseName = from._falseName;
            this._value = from._value;
            this.ReadOnly = from.ReadOnly;

            this.PossibleDisplayValues = new List<string>();
            foreach (var x in this.PossibleDisplayValues)
            {
                this.PossibleDisplayValues.Add(x);
            }
            this.FillPossibleDisplayValues();

            this._type = ValueTypes.Boolean;

            this.DefaultValue = from.DefaultValue;
            this._originalValue = this.valueToString();
        }

        /// <summary>
        /// The value is true for an exact match of the true name or any casing of "true". Every
        /// other text, including the false name and unknown words, yields false.
        /// </summary>
        protected override void getValueFromString(string value)
        {
            if (value == this._trueName || value.ToLower() == "true")
            {
                _value = true;
            }
            else
            {
                _value = false;
            }
        }

        /// <summary>
        /// Returns the current name, so Changed compares names rather than booleans.
        /// </summary>
        protected override string valueToString()
        {
            if (_value == true)
            {
                return _trueName;
            }
            else
            {
                return _falseName;
            }
        }

        /// <summary>
        /// The true name always comes first and the false name second.
        /// </summary>
        private void FillPossibleDisplayValues()
        {
            PossibleDisplayValues.Clear();
            PossibleDisplayValues.Add(this._trueName);
            PossibleDisplayValues.Add(this._falseName);
        }

        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new BoolValueViewModel(this));
        }
    }

    /// <summary>
    /// Signed 8-bit value, parsed through checkSignedValueRange and rendered with Format when one
    /// is set.
    /// </summary>
    public class Int8ValueViewModel : TemplateValueViewModel<sbyte>
    {

        public Int8ValueViewModel(object defaultValue, sbyte value, int minValue, int maxValue, object[] possibleValues)
            : base(defaultValue, value, minValue, maxValue, possibleValues, ValueTypes.Int8)
        {
            // Equal limits are widened to -128..127, so that parsing clamps into the type. "200"
            // then becomes 127 instead of wrapping in the cast.
            if (MinValue == MaxValue)
            {
                MinValue = sbyte.MinValue;
                MaxValue = sbyte.MaxValue;
            }
            EditMinWidth = 30;
            _type = ValueTypes.Int8;
        }

        public Int8ValueViewModel(Int8ValueViewModel from)
            : base(from)
        {
            if (MinValue == MaxValue)
            {
                MinValue = sbyte.MinValue;
                MaxValue = sbyte.MaxValue;
            }
            EditMinWidth = 30;
            _type = ValueTypes.Int8;
        }

        protected override void getValueFromString(string value)
        {
            // The clamped int is cast to sbyte. When the limits lie inside the sbyte range, the
            // cast keeps the value intact.
            _value = (sbyte)checkSignedValueRange(value, _value);
        }

        /// <summary>
        /// With Format "0x{0:X02}", the value 10 renders as "0x0A". Without a format, plain decimal
        /// is used.
        /// </summary>
        protected override string valueToString()
        {
            if (String.IsNullOrEmpty(Format))
            {
                return _value.ToString();
            }
            else
            {
                return String.Format(Format, _value);
            }
        }


        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new Int8ValueViewModel(this));
        }
    }

    /// <summary>
    /// Unsigned 8-bit value. Equal limits are widened to 0..255, and parsing uses
    /// checkUnsignedValueRange.
    /// </summary>
    public class UInt8ValueViewModel : TemplateValueViewModel<byte>
    {

        public UInt8ValueViewModel(object defaultValue, byte value, int minValue, int maxValue, object[] possibleValues)
            : base(defaultValue, value, minValue, maxValue, possibleValues, ValueTypes.UInt8)
        {
            if (MinValue == MaxValue)
            {
                MinValue = byte.MinValue;
                MaxValue = byte.MaxValue;
            }
            EditMinWidth = 30;
            _type = ValueTypes.UInt8;
        }

        public UInt8ValueViewModel(UInt8ValueViewModel from)
            : base(from)
        {
            if (MinValue == MaxValue)
            {
                MinValue = byte.MinValue;
                MaxValue = byte.MaxValue;
            }
            EditMinWidth = 30;
            _type = ValueTypes.UInt8;
        }

        protected override void getValueFromString(string value)
        {
            // With the widened limits, input "300" is clamped to 255 before the cast to byte.
            _value = (byte)checkUnsignedValueRange(value, _value);
        }

        protected override string valueToString()
        {
            if (String.IsNullOrEmpty(Format))
            {
                return _value.ToString();
            }
            else
            {
                return String.Format(Format, _value);
            }
        }

        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new UInt8ValueViewModel(this));
        }
    }

    /// <summary>
    /// Signed 16-bit value. Equal limits become -32768..32767, which keeps the cast in
    /// getValueFromString in range.
    /// </summary>
    public class Int16ValueViewModel : TemplateValueViewModel<Int16>
    {

        public Int16ValueViewModel(object defaultValue, short value, int minValue, int maxValue, object[] possibleValues)
            : base(defaultValue, value, minValue, maxValue, possibleValues, ValueTypes.Int16)
        {
            if (MinValue == MaxValue)
            {
                MinValue = Int16.MinValue;
                MaxValue = Int16.MaxValue;
            }
            EditMinWidth = 40;
            _type = ValueTypes.Int16;
        }

        public Int16ValueViewModel(Int16ValueViewModel from)
            : base(from)
        {
            if (MinValue == MaxValue)
            {
                MinValue = Int16.MinValue;
                MaxValue = Int16.MaxValue;
            }
            EditMinWidth = 40;
            _type = ValueTypes.Int16;
        }

        protected override void getValueFromString(string value)
        {
            _value = (Int16)checkSignedValueRange(value, _value);
        }

        protected override string valueToString()
        {
            if (String.IsNullOrEmpty(Format))
            {
                return _value.ToString();
            }
            else
            {
                return String.Format(Format, _value);
            }
        }

        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new Int16ValueViewModel(this));
        }
    }

    /// <summary>
    /// Unsigned 16-bit value. Equal limits become 0..65535, and the field is two bytes wide.
    /// </summary>
    public class UInt16ValueViewModel : TemplateValueViewModel<UInt16>
    {

        public UInt16ValueViewModel(object defaultValue, UInt16 value, int minValue, int maxValue, object[] possibleValues)
            : base(defaultValue, value, minValue, maxValue, possibleValues, ValueTypes.UInt16)
        {
            if (MinValue == MaxValue)
            {
                MinValue = UInt16.MinValue;
                MaxValue = UInt16.MaxValue;
            }
            EditMinWidth = 40;
            _type = ValueTypes.UInt16;
        }

        public UInt16ValueViewModel(UInt16ValueViewModel from)
            : base(from)
        {
            if (MinValue == MaxValue)
            {
                MinValue = UInt16.MinValue;
                MaxValue = UInt16.MaxValue;
            }
            EditMinWidth = 40;
            _type = ValueTypes.UInt16;
        }

        protected override void getValueFromString(string value)
        {
            _value = (UInt16)checkUnsignedValueRange(value, _value);
        }

        protected override string valueToString()
        {
            if (String.IsNullOrEmpty(Format))
            {
                return _value.ToString();
            }
            else
            {
                return String.Format(Format, _value);
            }
        }

        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new UInt16ValueViewModel(this));
        }
    }

    /// <summary>
    /// Signed 32-bit value. The clamp result is already an int, so no cast is needed.
    /// </summary>
    public class Int32ValueViewModel : TemplateValueViewModel<int>
    {

        public Int32ValueViewModel(object defaultValue, int value, int minValue, int maxValue, object[] possibleValues)
            : base(defaultValue, value, minValue, maxValue, possibleValues, ValueTypes.Int32)
        {
            if (MinValue == MaxValue)
            {
                // After widening, MinValue and MaxValue differ, so later parses clamp to the full
                // int range.
                MinValue = Int32.MinValue;
                MaxValue = Int32.MaxValue;
            }
            EditMinWidth = 80;
            _type = ValueTypes.Int32;
        }

        public Int32ValueViewModel(Int32ValueViewModel from)
            : base(from)
        {
            if (MinValue == MaxValue)
            {
                MinValue = Int32.MinValue;
                MaxValue = Int32.MaxValue;
            }
            EditMinWidth = 80;
            _type = ValueTypes.Int32;
        }

        protected override void getValueFromString(string value)
        {
            _value = checkSignedValueRange(value, _value);
        }

        protected override string valueToString()
        {
            if (String.IsNullOrEmpty(Format))
            {
                return _value.ToString();
            }
            else
            {
                return String.Format(Format, _value);
            }
        }

        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new Int32ValueViewModel(this));
        }
    }

    /// <summary>
    /// Unsigned 32-bit value. Equal limits become 0..4294967295, which the long properties can
    /// hold.
    /// </summary>
    public class UInt32ValueViewModel : TemplateValueViewModel<UInt32>
    {
        public UInt32ValueViewModel(object defaultValue, UInt32 value, int minValue, int maxValue, object[] possibleValues)
            : base(defaultValue, value, minValue, maxValue, possibleValues, ValueTypes.UInt32)
        {
            if (MinValue == MaxValue)
            {
                MinValue = UInt32.MinValue;
                MaxValue = UInt32.MaxValue;
            }
            EditMinWidth = 80;
            _type = ValueTypes.UInt32;
        }
        public UInt32ValueViewModel(UInt32ValueViewModel from)
            : base(from)
        {
            if (MinValue == MaxValue)
            {
                MinValue = UInt32.MinValue;
                MaxValue = UInt32.MaxValue;
            }
            EditMinWidth = 80;
            _type = ValueTypes.UInt32;
        }
        protected override void getValueFromString(string value)
        {
            _value = checkUnsignedValueRange(value, _value);
        }

        protected override string valueToString()
        {
            if (String.IsNullOrEmpty(Format))
            {
                return _value.ToString();
            }
            else
            {
                return String.Format(Format, _value);
            }
        }

        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new UInt32ValueViewModel(this));
        }
    }

    /// <summary>
    /// A free-text value whose limits are lengths in characters. Text longer than the maximum is
    /// cut off.
    /// </summary>
    public class StringValueViewModel : TemplateValueViewModel<string>
    {

        /// <summary>
        /// Shows the length limits, for example "Texteingabe der Länge 0 bis 32".
        /// </summary>
        public override string RangeInformation
        {
            get
            {
                return "Texteingabe der Länge " + MinValue + " bis " + MaxValue;
            }
        }


        public StringValueViewModel(object defaultValue, string value, int minValue, int maxValue, object[] possibleValues)
            : base(defaultValue, value, minValue, maxValue, possibleValues, ValueTypes.String)
        {
            // About 8 pixels per allowed character, clamped to 200..400. A maximum of 30 gives
            // 240, 10 gives 200, and 100 gives 400.
            EditMinWidth = Math.Max(200, Math.Min(maxValue * 8, 400));

            if (minValue == maxValue) maxValue = 4000;

            _type = ValueTypes.String;
        }

        public StringValueViewModel(StringValueViewModel from)
            : base(from)
        {
            EditMinWidth = Math.Max(200, Math.Min(((int)MaxValue) * 8, 400));

            // After this change the limits differ, so getValueFromString truncates text beyond
            // 4000 characters. EditMinWidth was computed before the change.
            if (MinValue == MaxValue) MaxValue = 4000;

            _type = ValueTypes.String;

        }

        /// <summary>
        /// Truncates to MaxValue characters when the limits differ. With MaxValue 8, "abcdefghij"
        /// becomes "abcdefgh". With equal limits, the text is stored as given.
        /// </summary>
        protected override void getValueFromString(string value)
        {
            string val = value;
            if (MinValue != MaxValue && val.Length > MaxValue)
            {
                val = val.Substring(0, (int)MaxValue);
            }
            _value = val;
        }

        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new StringValueViewModel(this));
        }
    }

    /// <summary>
    /// Rebuilt from another string model through the main constructor, passing that model's current
    /// text as the value.
    /// </summary>
    public class PasswordStringValueViewModel : StringValueViewModel
    {
        public PasswordStringValueViewModel(StringValueViewModel svvm)
            : base(svvm.DefaultValue, svvm.Value, (int)svvm.MinValue, (int)svvm.MaxValue, svvm.PossibleValues)
        {

        }

        /// <summary>
        /// Goes through the converting constructor rather than a copy constructor. _originalValue
        /// is therefore the current text, and ReadOnly and Format are not carried over.
        /// </summary>
        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new PasswordStringValueViewModel(this));
        }
    }

    /// <summary>
    /// Stores a uint id and shows its name. Two dictionaries translate between ids and names in
    /// both directions.
    /// </summary>
    public class EnumValueViewModel : TemplateValueViewModel<uint>
    {
        private Dictionary<uint, string> _idToIdName;
        private Dictionary<string, uint> _idNameToId;

        public EnumValueViewModel(object defaultValue, uint value, int minValue, int maxValue, object[] possibleValues, Dictionary<uint, string> idToIdName)
            : base(minValue, maxValue)
        {
            _value = value;

            PossibleDisplayValues = new List<string>();
            if (possibleValues != null)
            {
                foreach (var x in possibleValues)
                {
                    PossibleDisplayValues.Add(x.ToString());
                }
            }

            this._idToIdName = idToIdName;
            this._idNameToId = new Dictionary<string, uint>();
            // Building the reverse map throws ArgumentException if two ids share a name.
            foreach (var x in idToIdName)
            {
                _idNameToId.Add(x.Value, x.Key);
            }
            // Replaces the ToString entries with names looked up per id. An id missing from
            // idToIdName throws KeyNotFoundException. Example: with map {0:"Off",1:"On"}, choices
            // {0,1} and default 1, the list is ["Off","On"] and DefaultValue is "On".
            PossibleDisplayValues.Clear();
            foreach (var x in possibleValues ?? new object[0])
            {
                uint id = Convert.ToUInt32(x);
                PossibleDisplayValues.Add(_idToIdName[id]);
            }
            DefaultValue = _idToIdName[Convert.ToUInt32(defaultValue)];
            this._originalValue = valueToString();

            EditMinWidth = 150;
            _type = ValueTypes.Enum;
        }

        /// <summary>
        /// Both dictionaries are shared with the source by reference, while the display list is
        /// copied.
        /// </summary>
        public EnumValueViewModel(EnumValueViewModel from)
            : base((int)from.MinValue, (int)from.MaxValue)
        {
            this._value = from._value;
            this.ReadOnly = from.ReadOnly;

            PossibleDisplayValues = new List<string>();
            foreach (var x in from.PossibleDisplayValues)
            {
                PossibleDisplayValues.Add(x);
            }

            this._idToIdName = from._idToIdName;
            this._idNameToId = from._idNameToId;

            this.DefaultValue = from.DefaultValue;
            this._originalValue = valueToString();

            EditMinWidth = 150;
            _type = ValueTypes.Enum;
        }

        /// <summary>
        /// Expects a name. An unknown name throws KeyNotFoundException from the dictionary indexer,
        /// so assigning arbitrary text to Value propagates that exception.
        /// </summary>
        protected override void getValueFromString(string value)
        {
            _value = _idNameToId[value];
        }

        /// <summary>
        /// An id without a name renders as an empty string, and Changed then compares against that
        /// empty text.
        /// </summary>
        protected override string valueToString()
        {
            string outValue;
            if (_idToIdName.TryGetValue(_value, out outValue))
            {
                return _idToIdName[_value];
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Returns the raw id, unlike the uint.MaxValue returned by TemplateValueViewModel.
        /// </summary>
        public override uint VisibilitiyValue
        {
            get
            {
                return _value;
            }
        }

        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new EnumValueViewModel(this));
        }
    }

    /// <summary>
    /// A key held as hexadecimal text and encoded as bytes, two hex digits per byte.
    /// </summary>
    public class WepKeyValueViewModel : TemplateValueViewModel<string>
    {

        /// <summary>
        /// The limits are doubled so that byte counts become hex-character counts: min 5 and max 13
        /// become 10 and 26.
        /// </summary>
        public WepKeyValueViewModel(object defaultValue, string value, int minValue, int maxValue, object[] possibleValues)
            : base(defaultValue, value, minValue * 2, maxValue * 2, possibleValues, ValueTypes.String)
        {
            // Uses the undoubled maxValue times 16, so 13 gives 208.
            EditMinWidth = Math.Max(200, Math.Min(maxValue * 8 * 2, 400));

            if (minValue == maxValue) maxValue = 4000;

            _type = ValueTypes.String;
            IsPassword = true;
            // Assigning through Value runs getValueFromString, which stores the text unchanged,
            // and raises the property notifications.
            this.Value = value;
        }

        public WepKeyValueViewModel(WepKeyValueViewModel from)
            : base(from)
        {
            EditMinWidth = Math.Max(200, Math.Min(((int)MaxValue) * 8 * 2, 400));

            if (MinValue == MaxValue) MaxValue = 4000;

            _type = ValueTypes.String;
            IsPassword = true;
            // Reassigning the current text changes nothing stored. It only raises the Value and
            // Changed notifications.
            this.Value = this.Value;
        }

        public override string RangeInformation
        {
            get
            {
                return "Texteingabe der Länge " + MinValue + " bis " + MaxValue;
            }
        }

        /// <summary>
        /// The text is stored as given, with no hex check and no length limit. Malformed text only
        /// fails later, in WriteToByteArray.
        /// </summary>
        protected override void getValueFromString(string value)
        {
            _value = value;
        }

        /// <summary>
        /// Converts each pair of hex digits to a byte, ignoring a trailing odd digit, then
        /// zero-pads to 13 bytes. "A1B2C3D4E5" writes A1 B2 C3 D4 E5 followed by eight zeros and
        /// returns 13. Keys longer than 26 digits write and return more than 13.
        /// </summary>
        public override int WriteToByteArray(byte[] array, int index)
        {
            int counter = 0;
            for (int x = 0; x < _value.Length / 2; x++)
            {
                string val = _value.Substring(x * 2, 2);
                // A pair that is not valid hex makes Convert.ToInt32 throw FormatException.
                int temp = Convert.ToInt32(val, 16);
                array[index + counter] = (byte)temp;
                counter++;
            }
            for (; counter < 13; counter++ )
            {
                array[index + counter] = 0;
            }
            return counter;

        }

        /// <summary>
        /// The key text is not a number, so there is nothing to re-render when the base changes.
        /// </summary>
        protected override void basisChanged(int oldBasis, int newBasis, string oldFormat, string newFormat)
        {
        }

        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new WepKeyValueViewModel(this));
        }
    }

    /// <summary>
    /// A path value that keeps only what follows its second '/'. TypedValue adds the "/userfs/"
    /// prefix back.
    /// </summary>
    public class EAPStringValueViewModel : StringValueViewModel
    {
        public EAPStringValueViewModel(object defaultValue, string value, int minValue, int maxValue, object[] possibleValues)
            : base(defaultValue, value, minValue, maxValue, possibleValues)
        {
            // Example: "/userfs/certs/a.pem" splits into ["", "userfs", "certs", "a.pem"] and is
            // stored as "certs/a.pem". A path with fewer than three parts becomes "". Empty input
            // keeps the value set by the base constructor.
            if (value != "")
            {
                string[] s = value.Split(new char[] { '/' });
                string val = "";
                for (int i = 2; i < s.Length; i++)
                {
                    if (i != 2)
                    {
                        val += "/";
                    }
                    val += s[i];
                }

                _value = val;
                // The original is reset to the stripped text, so the model does not start out as
                // Changed.
                _originalValue = _value;
            }
        }

        /// <summary>
        /// The source's _value is already stripped, and the base copy constructor copies it as is.
        /// </summary>
        public EAPStringValueViewModel(EAPStringValueViewModel from)
            : base(from)
        {
        }

        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new EAPStringValueViewModel(this));
        }

        public override object TypedValue
        {
            get
            {
                // An empty or null value is returned without the prefix.
                if (String.IsNullOrEmpty(_value))
                {
                    return base.TypedValue;
                }
                else
                {
                    // The stored text has no leading '/', so "b/c" becomes "/userfs/b/c".
                    return ("/userfs/" + base.TypedValue);
                }
            }
        }
    }

    /// <summary>
    /// Adds no behaviour of its own. The inherited copyToList creates a plain StringValueViewModel
    /// as the copy.
    /// </summary>
    public class EAPHiddenStringValueViewModel : StringValueViewModel
    {
        public EAPHiddenStringValueViewModel(object defaultValue, string value, int minValue, int maxValue, object[] possibleValues)
            : base(defaultValue, value, minValue, maxValue, possibleValues)
        {
        }
    }

    /// <summary>
    /// Stores an IPv4 address as a uint with the first octet in the most significant byte. The
    /// limits are fixed at 0..0xff.
    /// </summary>
    public class IPViewModel : TemplateValueViewModel<uint>
    {
        public IPViewModel(object defaultValue, uint value, object[] possibleValues)
            : base(defaultValue, value, 0, 0xff, possibleValues, ValueTypes.String)
        {
            EditMinWidth = 0;
            _type = ValueTypes.String;
            Value = String.Format("{0}.{1}.{2}.{3}",
                (value & 0xff000000) >> 24,
                (value & 0x00ff0000) >> 16,
                (value & 0x0000ff00) >> 8,
                (value & 0x000000ff));
        }

        /// <summary>
        /// Copies the address through the Value setter, using the source's dotted text.
        /// </summary>
        public IPViewModel(IPViewModel from)
            : base(from)
        {
            EditMinWidth = 0;
            _type = ValueTypes.String;
            Value = from.Value;
        }

        public override string RangeInformation
        {
            get
            {
                return "IP-Addresse";
            }
        }

        protected override void getValueFromString(string value)
        {
            string[] s = value.Split(new char[] { '.' });
            uint val = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (!string.IsNullOrEmpty(s[i]))
                {
                    val += Convert.ToUInt32(s[i]);
                }
                if (i < s.Length - 1)
                {
                    // Shifting a uint discards the high bits, so with more than four parts the
                    // leading octets drop out of the value.
                    val <<= 8;
                }
            }
            _value = val;
        }

        /// <summary>
        /// Always writes four bytes, most significant octet first, regardless of _type.
        /// </summary>
        public override int WriteToByteArray(byte[] array, int index)
        {
            array[index] = (byte)((_value & 0xff000000) >> 24);
            array[index + 1] = (byte)((_value & 0x00ff0000) >> 16);
            array[index + 2] = (byte)((_value & 0x0000ff00) >> 8);
            array[index + 3] = (byte)((_value & 0x000000ff));
            return 4;
        }

        protected override string valueToString()
        {
            return String.Format("{0}.{1}.{2}.{3}",
                (_value & 0xff000000) >> 24,
                (_value & 0x00ff0000) >> 16,
                (_value & 0x0000ff00) >> 8,
                (_value & 0x000000ff));
        }

        /// <summary>
        /// Returns the four octets as boxed uints in address order, for example {192, 168, 0, 1}.
        /// </summary>
        public override object TypedValue
        {
            get
            {
                return new object[] { (_value & 0xff000000) >> 24,
	                                     (_value & 0x00ff0000) >> 16,
	                                     (_value & 0x0000ff00) >> 8,
	                                     (_value & 0x000000ff)};
            }
        }

        /// <summary>
        /// The dotted text does not depend on the base, so DefaultValue and _originalValue are left
        /// unchanged.
        /// </summary>
        protected override void basisChanged(int oldBasis, int newBasis, string oldFormat, string newFormat)
        {
            
        }

        public override void copyToList(List<ValueViewModelBase> list)
        {
            list.Add(new IPViewModel(this));
        }
    }
}
