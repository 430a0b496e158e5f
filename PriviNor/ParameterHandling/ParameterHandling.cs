using System;
using System.Collections.Generic;
using PriviNor.ConnectionHandling;
using PriviNor.Utilities;


namespace PriviNor.ParameterHandling
{
    /// <summary>
    /// Wraps one native VCIParameter. Every member forwards m_data unchanged to a native call, so
    /// none of them may run after Dispose.
    /// </summary>
    public class VCIParameter: IDisposable
    {
        /// <summary>
        /// Pointer to unmanaged original VCIParameter object
        /// Content in sample file ParameterHandling.h
        /// This class represents a parameter. A parameter is a single value, an array of 
        /// values or or a dynamic array of values. The dynamic array contains a certain 
        /// count of sub-array. 
        /// Knowlege about the value type relates to the current value type in memory. 
        /// Knowlege about the array dimensions relates to the given meta information. 
        /// E.g. if the meta information specifies a dynamic array, but the 
        /// actual data structure holds only a single vaule, sub-arrays and count of sub-arrays will be 0 
        /// If a single value is 0, size is 0. 
        /// 
        /// size     arraysize 
        ///   -        -         : uninitialized or invalid
        ///   0        0         : single value, zero
        ///   >0       0         : single value ==0?
        ///   >0       1         : array with <size> elements (it's an array, not a single value)
        ///   0        >0        : invalid state
        ///   >0       n         = dynamic array with n subarrays
        /// </summary>
        /// 
        internal unsafe VCIParameterNative* m_data;

        /// <summary>
        /// A working copy of one VCI parameter, as ParameterHandling.ReadParameters gives it.
        /// </summary>
        internal unsafe VCIParameter(VCIParameterNative* data)
        {
            m_data = data;
        }

        unsafe public uint Id
        {
            get { return PriviNor.ParameterHandling.NativeMethods.VCIParameter_Id(m_data); }
        }

        unsafe public VCIParameterType Type
        {
            get { return PriviNor.ParameterHandling.NativeMethods.VCIParameter_Type(m_data); }
        }

        /// <summary>
        /// The parameter's attribute flags (read-only, hidden, ...).
        /// </summary>
        unsafe public uint Attribute
        {
            get { return PriviNor.ParameterHandling.NativeMethods.VCIParameter_Attribute(m_data); }
        }

        /// <summary>
        /// The lower limit: a number's, or a string's length. Signed types keep a negative limit
        /// as its two's complement.
        /// </summary>
        unsafe public uint MinValue
        {
            get { return PriviNor.ParameterHandling.NativeMethods.VCIParameter_MinValue(m_data); }
        }

        unsafe public uint MaxValue
        {
            get { return PriviNor.ParameterHandling.NativeMethods.VCIParameter_MaxValue(m_data); }
        }

        /// <summary>
        /// The size of one value in bytes.
        /// </summary>
        unsafe public int Size
        {
            get { return PriviNor.ParameterHandling.NativeMethods.VCIParameter_Size(m_data); }
        }

        unsafe public bool OnlyUseValuesFromList
        {
            get { return PriviNor.ParameterHandling.NativeMethods.VCIParameter_OnlyUseValuesFromList(m_data); }
        }

        unsafe public object[] ValueList
        {
            get { return PriviNor.ParameterHandling.NativeMethods.VCIParameter_ValueList(m_data); }
        }

        unsafe public object[] DefaultValues
        {
            get { return PriviNor.ParameterHandling.NativeMethods.VCIParameter_DefaultValues(m_data); }
        }

        /// <summary>
        /// The values (one for a plain parameter), of the type Type gives: bool, sbyte, byte,
        /// short, ushort, int, uint (also for an enumeration), string or byte[].
        /// </summary>
        unsafe public object[] Values
        {
            get { return PriviNor.ParameterHandling.NativeMethods.VCIParameter_GetValues(m_data); }
            set { PriviNor.ParameterHandling.NativeMethods.VCIParameter_SetValues(m_data, value); }
        }


        /// <summary>  
        /// Destructor of VCIParameter which invokes the destructors of the members
        ///
        ///Content in sample file ParameterHandling.h
        ///~VCIParameter()
        /// </summary>
        /// 
        ~VCIParameter() {
            // Runs only when Dispose was not called, because Dispose suppresses finalization.
            VCIParameter_Destruct();
        }

        /// <summary>  
        /// Releases the members of VCIParameter
        /// </summary>
        /// 
        private void VCIParameter_Release()
        {
            VCIParameter_Destruct();
        }

        /// <summary>  
        /// Destructor of VCIParameter which invokes the destructors of the members
        ///
        ///Content in sample file ParameterHandling.h
        ///~VCIParameter()
        /// </summary>
        /// 
        unsafe private void VCIParameter_Destruct()
        {
            PriviNor.ParameterHandling.NativeMethods.VCIParameter_Del(m_data);
            m_data = null;
        }


        /// <summary>  
        /// Sets all values of the parameter to their specified default values.
        ///
        /// <param name="pos">In case of an array this position parameter decides which array element will be set to its specified default value. 
        /// If the position is bigger than the actual array (or a sub-array) it will be extended
        /// with default-constructed members of type Member</param>
        /// 
        /// Content in sample file parameter.h
        /// void 	SetDefaultValue (uint32_t pos)
        /// </summary>
        /// 
        unsafe public void SetDefaultValue(uint pos)
        {
            // pos goes straight through as a 32-bit unsigned value. Per the summary, a pos beyond
            // the current array grows it with default members rather than failing.
            PriviNor.ParameterHandling.NativeMethods.VCIParameter_SetDefaultValue(m_data, pos);
        }

        /// <summary>  
        /// Clones a defined parameter element into another when dealing with an 
        /// array or dynamic array.
        ///
        /// <param name="pos">In case of an array this position parameter decides which array element will be set. 
        /// If the position is bigger than the actual array (or a sub-array) it will be extended
        /// with default-constructed members of type Member</param>
        /// <param name="fromPos">Position of the element which shall be cloned</param>
        /// 
        /// Content in sample file parameter.h
        /// void 	CloneValue (uint32_t pos, uint32_t fromPos)
        /// </summary>
        /// 
    unsafe public void CloneValue(uint pos, uint fromPos)
        {
            // The destination comes first and the source second, so CloneValue(4, 1) copies
            // element 1 into position 4.
            PriviNor.ParameterHandling.NativeMethods.VCIParameter_CloneValue(m_data, pos, fromPos);
        }

        /// <summary>  
        /// Returns true if the parameter is a key parameter, otherwise false
        ///
        /// Content in sample file parameter.h
        /// bool 	IsKeyParameter (void) const
        /// </summary>
        /// 
        unsafe public bool IsKeyParameter
        {
            get
            {
                return PriviNor.ParameterHandling.NativeMethods.VCIParameter_IsKeyParameter(m_data);
            }
        }

        /// <summary>  
        /// Tells if the parameter is an array or a dynamic array
        ///
        /// Content in sample file parameter.h
        /// bool 	IsArray (void) const
        /// </summary>
        /// 
        unsafe public bool IsArray
        {
            get
            {
                // Per the summary, this is true for both fixed and dynamic arrays; use
                // IsDynamicArray to tell them apart.
                return PriviNor.ParameterHandling.NativeMethods.VCIParameter_IsArray(m_data);
            }
        }

        /// <summary>  
        /// Tells if the parameter is an dynamic array
        ///
        /// Content in sample file parameter.h
        /// bool 	IsDynamicArray (void) const
        /// </summary>
        /// 
        unsafe public bool IsDynamicArray
        {
            get
            {
                return PriviNor.ParameterHandling.NativeMethods.VCIParameter_IsDynamicArray(m_data);
            }
        }

        /// <summary>  
        /// Tells the length of an array.
        ///
        /// Content in sample file parameter.h
        /// uint32_t 	ArrayLength (void) const
        /// </summary>
        /// 
        unsafe public uint ArrayLength
        {
            get
            {
                // The value is unsigned. On an empty array, ArrayLength - 1 wraps to 4294967295 in
                // unchecked code instead of going negative, so check for zero before indexing from
                // the end.
                return PriviNor.ParameterHandling.NativeMethods.VCIParameter_ArrayLength(m_data);
            }
        }

        /// <summary>  
        /// Tells the length array of specified default values.
        ///
        /// Content in sample file parameter.h
        /// uint32_t 	DefaultValuesArrayLength (void) const
        /// </summary>
        /// 
        unsafe public uint DefaultValuesArrayLength
        {
            get
            {
                // This is a separate native query from ArrayLength. Do not use it as the current
                // element count.
                return PriviNor.ParameterHandling.NativeMethods.VCIParameter_DefaultValuesArrayLength(m_data);
            }
        }


        /// <summary>  
        /// Sets the parameter to 'valid', e.g. when it was set to 'invalid' before
        ///
        /// Content in sample file parameter.h
        /// void 	MakeValid (void)
        /// </summary>
        /// 
        unsafe public void MakeValid()
        {
            PriviNor.ParameterHandling.NativeMethods.VCIParameter_MakeValid(m_data);
        }

        /// <summary>  
        /// Restores the parameter to its offline value
        ///
        /// Content in sample file parameter.h
        /// void 	Restore (void)
        /// </summary>
        /// 
        unsafe public void Restore()
        {
            PriviNor.ParameterHandling.NativeMethods.VCIParameter_Restore(m_data);
        }

        unsafe public void Dispose()
        {
            Dispose(true);
	        // SuppressFinalize follows Dispose(true), so a throwing native delete leaves the
	        // finalizer in place.
	        GC.SuppressFinalize(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool disposing)
        {
	        // The disposing path goes through VCIParameter_Release, which only forwards to
	        // VCIParameter_Destruct, so both branches free the same native object.
	        if (disposing)
	        {
		        // Free any other managed objects here.

		        VCIParameter_Release();
	        }
	        else
	        {
                VCIParameter_Destruct();
	        }
        }
    }

    /// <summary>
    /// Wraps the native ParameterHandling object. getNative hands out its raw address, which is
    /// only usable while this wrapper is undisposed.
    /// </summary>
    public class ParameterHandling: IDisposable
    {
        /// <summary>
        /// Pointer to unmanaged original ParameterHandling object
        /// Content in sample file ParameterHandling.h
        /// The ParameterHandling class holds all relevant data read 
        /// from cals file and especially the result of the VCI-specific 
        /// calculations.
        /// </summary>
        /// 
        unsafe internal ParameterHandlingNative* m_data;

        /// <summary>
        /// The parameters of the VCI the open connection leads to.
        /// </summary>
        unsafe public ParameterHandling(Connection connection)
        {
            m_data = PriviNor.ParameterHandling.NativeMethods.ParameterHandling_New(connection.NativeHandle);
        }

        /// <summary>
        /// Reads all the VCI's parameters as working copies.
        /// </summary>
        unsafe public List<VCIParameter> ReadParameters()
        {
            List<VCIParameter> parameters = new List<VCIParameter>();
            foreach (IntPtr parameter in PriviNor.ParameterHandling.NativeMethods.ParameterHandling_Read(m_data))
            {
                parameters.Add(new VCIParameter((VCIParameterNative*)parameter));
            }
            return parameters;
        }

        /// <summary>
        /// Writes the working copy's values to the VCI; false when the VCI refuses them.
        /// </summary>
        unsafe public bool WriteParameter(VCIParameter parameter)
        {
            return PriviNor.ParameterHandling.NativeMethods.ParameterHandling_Write(m_data, parameter.m_data);
        }


        /// <summary>  
        /// Destructor of ParameterHandling which invokes the destructors of the members
        ///
        ///Content in sample file ParameterHandling.h
        ///~ParameterHandling()
        /// </summary>
        /// 
        ~ParameterHandling() {
            ParameterHandling_destruct();
        }
        
        /// <summary>  
        /// Destructor of ParameterHandling which invokes the destructors of the members
        ///
        ///Content in sample file ParameterHandling.h
        ///~ParameterHandling()
        /// </summary>
        /// 
        unsafe private void ParameterHandling_destruct()
        {
            PriviNor.ParameterHandling.NativeMethods.ParameterHandling_Del(m_data);
            m_data = null;
        }
        

        /// <summary>  
        /// Returns the VCI's serial number
        ///
        /// Content in sample file ParameterHandling.h
        /// uint32_t 	VCISerialNumber ()
        /// </summary>
        /// 
        unsafe public uint VCISerialNumber
        {
            get
            {
                return PriviNor.ParameterHandling.NativeMethods.ParameterHandling_VCISerialNumber(m_data);
            }
        }

        
        /// <summary>  
        /// Returns the pointer to the unmanaged object
        /// </summary>
        /// 
        unsafe public ELDAVANResponseNativeExternal* getNative()
        {
            // Reinterprets the same address as ELDAVANResponseNativeExternal*; nothing is converted or
            // copied. The pointer dangles once Dispose or the finalizer has deleted the native
            // object.
            return (ELDAVANResponseNativeExternal*)m_data;
        }

        unsafe public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Under .NET Framework 4.0, this attribute lets catch blocks in this method handle
        /// corrupted-state exceptions, such as access violations raised by native code.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool disposing)
        {
            // Both branches reach ParameterHandling_Del, so disposing and finalization free the
            // native object the same way.
            if (disposing)
            {
                // Free any other managed objects here.

                ParameterHandling_destruct();
            }
            else
            {
                ParameterHandling_destruct();
            }
        }
    }
}
