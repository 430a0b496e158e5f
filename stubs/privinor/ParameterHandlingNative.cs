// Stand-in (stubs/privinor): the native parameter handling of the ELDAVAN library that
// PriviNor.ParameterHandling wraps: the parameters of a connected stand-in VCI, read as working
// copies and written back, and the MitarixPara description tree. Each wrapper's m_data points to
// a block holding its object's handle.
using System;
using System.Collections.Generic;
using System.Linq;
using PriviNor.ConnectionHandling;
using PriviNor.ParameterHandling.MitarixPara;
using PriviNor.Utilities;

namespace PriviNor.ParameterHandling
{
    internal class SimParameterHandling
    {
        internal int Connection;
    }

    /// <summary>
    /// A node of a MitarixPara description tree: its id, children, format and visibility.
    /// </summary>
    internal class SimNode
    {
        internal uint Id;
        // set 1, group 2, table 3, parameter 4, alternative format 5; 0 for others
        internal int Kind;
        internal readonly List<SimNode> Children = new List<SimNode>();
        internal VCIParameterType ParameterType;
        internal double DisplayConversionFactor = 1.0;
        internal SimNode Visibility;
        internal MitarixParaVisibilityNodeType VisibilityType;
        internal uint VisibilityValue;
    }

    internal static unsafe class NativeMethods
    {
        static bool visibilityCalculation_ = true;

        static T Get<T>(void* data) where T : class
        {
            return NativeObjects.Get<T>(data, 0);
        }

        // ---- ParameterHandling ----

        internal static ParameterHandlingNative* ParameterHandling_New(int connection)
        {
            ConnectionHandlingNativeExternal.ConnectedVci(connection);
            return NativeObjects.New<ParameterHandlingNative>(new SimParameterHandling { Connection = connection }, 0);
        }

        internal static void ParameterHandling_Del(ParameterHandlingNative* data) { NativeObjects.Delete(data); }

        internal static uint ParameterHandling_VCISerialNumber(ParameterHandlingNative* data)
        {
            return ConnectionHandlingNativeExternal.ConnectedVci(Get<SimParameterHandling>(data).Connection).SerialNumber;
        }

        /// <summary>
        /// Working copies of all the VCI's parameters.
        /// </summary>
        internal static List<IntPtr> ParameterHandling_Read(ParameterHandlingNative* data)
        {
            SimVci vci = ConnectionHandlingNativeExternal.ConnectedVci(Get<SimParameterHandling>(data).Connection);
            lock (vci.Lock)
            {
                return vci.Parameters.Select(p =>
                {
                    SimParameter copy = p.MemberwiseCloneParameter();
                    copy.Values = (object[])p.Values.Clone();
                    copy.Stored = p.Values;
                    return (IntPtr)NativeObjects.New<VCIParameterNative>(copy, 0);
                }).ToList();
            }
        }

        /// <summary>
        /// Writes a working copy's values to the VCI, which refuses values outside the
        /// parameter's type, limits or list, and read-only parameters.
        /// </summary>
        internal static bool ParameterHandling_Write(ParameterHandlingNative* data, VCIParameterNative* parameter)
        {
            SimVci vci = ConnectionHandlingNativeExternal.ConnectedVci(Get<SimParameterHandling>(data).Connection);
            SimParameter copy = Get<SimParameter>(parameter);
            lock (vci.Lock)
            {
                SimParameter target = vci.Parameter(copy.Id);
                if (target == null || (target.Attribute & (uint)ParameterReadOnly) != 0 || copy.Values.Length == 0 || !copy.Values.All(target.Accepts))
                {
                    return false;
                }
                target.Values = (object[])copy.Values.Clone();
                copy.Stored = target.Values;
                return true;
            }
        }

        const uint ParameterReadOnly = 0x02;

        // ---- VCIParameter ----

        internal static void VCIParameter_Del(VCIParameterNative* data) { NativeObjects.Delete(data); }
        internal static uint VCIParameter_Id(VCIParameterNative* data) { return Get<SimParameter>(data).Id; }
        internal static VCIParameterType VCIParameter_Type(VCIParameterNative* data) { return Get<SimParameter>(data).Type; }
        internal static uint VCIParameter_Attribute(VCIParameterNative* data) { return Get<SimParameter>(data).Attribute; }
        internal static uint VCIParameter_MinValue(VCIParameterNative* data) { return Get<SimParameter>(data).Min; }
        internal static uint VCIParameter_MaxValue(VCIParameterNative* data) { return Get<SimParameter>(data).Max; }
        internal static int VCIParameter_Size(VCIParameterNative* data) { return Get<SimParameter>(data).Size; }
        internal static bool VCIParameter_OnlyUseValuesFromList(VCIParameterNative* data) { return Get<SimParameter>(data).OnlyValuesFromList; }
        internal static object[] VCIParameter_ValueList(VCIParameterNative* data) { return (object[])Get<SimParameter>(data).ValueList.Clone(); }
        internal static object[] VCIParameter_DefaultValues(VCIParameterNative* data) { return (object[])Get<SimParameter>(data).Defaults.Clone(); }
        internal static object[] VCIParameter_GetValues(VCIParameterNative* data) { return (object[])Get<SimParameter>(data).Values.Clone(); }
        internal static void VCIParameter_SetValues(VCIParameterNative* data, object[] values) { Get<SimParameter>(data).Values = (object[])values.Clone(); }
        internal static bool VCIParameter_IsKeyParameter(VCIParameterNative* data) { return Get<SimParameter>(data).Key; }
        internal static bool VCIParameter_IsDynamicArray(VCIParameterNative* data) { return Get<SimParameter>(data).DynamicArray; }
        internal static bool VCIParameter_IsArray(VCIParameterNative* data) { SimParameter p = Get<SimParameter>(data); return p.DynamicArray || p.Values.Length > 1; }
        internal static uint VCIParameter_ArrayLength(VCIParameterNative* data) { return (uint)Get<SimParameter>(data).Values.Length; }
        internal static uint VCIParameter_DefaultValuesArrayLength(VCIParameterNative* data) { return (uint)Get<SimParameter>(data).Defaults.Length; }

        /// <summary>
        /// Sets the value at pos to its default, growing the array with defaults up to pos.
        /// </summary>
        internal static void VCIParameter_SetDefaultValue(VCIParameterNative* data, uint pos)
        {
            SimParameter p = Get<SimParameter>(data);
            Func<uint, object> fallback = i => p.Defaults.Length == 0 ? null : p.Defaults[Math.Min(i, (uint)p.Defaults.Length - 1)];
            List<object> values = p.Values.ToList();
            while (values.Count <= pos)
            {
                values.Add(fallback((uint)values.Count));
            }
            values[(int)pos] = fallback(pos);
            p.Values = values.ToArray();
        }

        internal static void VCIParameter_CloneValue(VCIParameterNative* data, uint pos, uint fromPos)
        {
            SimParameter p = Get<SimParameter>(data);
            if (fromPos >= p.Values.Length)
            {
                return;
            }
            object value = p.Values[fromPos];
            VCIParameter_SetDefaultValue(data, pos);
            p.Values[pos] = value;
        }

        /// <summary>
        /// Replaces every value the VCI would refuse by the default.
        /// </summary>
        internal static void VCIParameter_MakeValid(VCIParameterNative* data)
        {
            SimParameter p = Get<SimParameter>(data);
            for (uint i = 0; i < p.Values.Length; i++)
            {
                if (!p.Accepts(p.Values[i]))
                {
                    VCIParameter_SetDefaultValue(data, i);
                }
            }
        }

        internal static void VCIParameter_Restore(VCIParameterNative* data)
        {
            SimParameter p = Get<SimParameter>(data);
            p.Values = (object[])p.Stored.Clone();
        }

        // ---- the other parameter objects ----

        internal static InterfaceParametersNative* InterfaceParameters_New(ParameterHandlingNative* handling)
        {
            return NativeObjects.New<InterfaceParametersNative>(Get<SimParameterHandling>(handling), 0);
        }

        internal static ExtensionBoardParametersNative* ExtensionBoardParameters_New(ParameterHandlingNative* handling)
        {
            return NativeObjects.New<ExtensionBoardParametersNative>(Get<SimParameterHandling>(handling), 0);
        }

        internal static VCIParameterVisibilityNative* VCIParameterVisibility_New(VCIParameterNative* parameter)
        {
            return NativeObjects.New<VCIParameterVisibilityNative>(Get<SimParameter>(parameter), 0);
        }

        internal static CcA2lParameterManager* AutoFirmwareDriverInstance_New()
        {
            return NativeObjects.New<CcA2lParameterManager>(new SimParameterHandling(), 0);
        }

        internal static void InterfaceParameters_Del(InterfaceParametersNative* data) { NativeObjects.Delete(data); }
        internal static void ExtensionBoardParameters_Del(ExtensionBoardParametersNative* data) { NativeObjects.Delete(data); }
        internal static void VCIParameterVisibility_Del(VCIParameterVisibilityNative* data) { NativeObjects.Delete(data); }
        internal static void AutoFirmwareDriverInstance_Del(CcA2lParameterManager* data) { NativeObjects.Delete(data); }

        // ---- MitarixPara ----

        internal static MitarixParaNative* MitarixPara_New() { return NativeObjects.New<MitarixParaNative>(new SimNode(), 0); }
        internal static void MitarixPara_Del(MitarixParaNative* data) { NativeObjects.Delete(data); }
        internal static void MitarixPara_AddSet(MitarixParaNative* data, MitarixParaNodeNative* node) { Add(data, node, 1); }
        internal static void MitarixPara_AddGroup(MitarixParaNative* data, MitarixParaNodeNative* node) { Add(data, node, 2); }
        internal static void MitarixPara_AddTable(MitarixParaNative* data, MitarixParaNodeNative* node) { Add(data, node, 3); }
        internal static void MitarixPara_AddParameter(MitarixParaNative* data, MitarixParaNodeNative* node) { Add(data, node, 4); }
        internal static void MitarixPara_AddAltParameterFormat(MitarixParaNative* data, MitarixParaNodeNative* node) { Add(data, node, 5); }
        internal static void MitarixPara_DisableVisibilityCalculation() { visibilityCalculation_ = false; }
        internal static bool MitarixPara_IsVisibilityCalculationEnabled() { return visibilityCalculation_; }

        /// <summary>
        /// Nodes are added top-down: each under the last node added of a level above it.
        /// </summary>
        static void Add(MitarixParaNative* data, MitarixParaNodeNative* node, int kind)
        {
            SimNode parent = Get<SimNode>(data);
            while (parent.Children.Count > 0 && parent.Children[parent.Children.Count - 1].Kind < kind)
            {
                parent = parent.Children[parent.Children.Count - 1];
            }
            SimNode child = Get<SimNode>(node);
            child.Kind = kind;
            parent.Children.Add(child);
        }

        internal static MitarixParaNodeNative* MitarixParaNode_New(uint id) { return NativeObjects.New<MitarixParaNodeNative>(new SimNode { Id = id }, 0); }
        internal static void MitarixParaNode_Del(MitarixParaNodeNative* data) { NativeObjects.Delete(data); }
        internal static void MitarixParaNode_SetVisibilityRoot(MitarixParaNodeNative* data, MitarixParaVisibilityNodeNative* root) { Get<SimNode>(data).Visibility = Get<SimNode>(root); }

        internal static MitarixParaNodeFormatExtensionNative* MitarixParaNodeFormatExtension_New() { return NativeObjects.New<MitarixParaNodeFormatExtensionNative>(new SimNode(), 0); }
        internal static void MitarixParaNodeFormatExtension_Del(MitarixParaNodeFormatExtensionNative* data) { NativeObjects.Delete(data); }
        internal static void MitarixParaNodeFormatExtension_SetParameterType(MitarixParaNodeFormatExtensionNative* data, VCIParameterType type) { Get<SimNode>(data).ParameterType = type; }
        internal static VCIParameterType MitarixParaNodeFormatExtension_GetParameterType(MitarixParaNodeFormatExtensionNative* data) { return Get<SimNode>(data).ParameterType; }
        internal static void MitarixParaNodeFormatExtension_SetDisplayConversionFactor(MitarixParaNodeFormatExtensionNative* data, double factor) { Get<SimNode>(data).DisplayConversionFactor = factor; }
        internal static double MitarixParaNodeFormatExtension_GetDisplayConversionFactor(MitarixParaNodeFormatExtensionNative* data) { return Get<SimNode>(data).DisplayConversionFactor; }
        internal static void MitarixParaNodeFormatExtension_AddToEnumList(MitarixParaNodeFormatExtensionNative* data, MitarixParaNodeNative* member) { Get<SimNode>(data).Children.Add(Get<SimNode>(member)); }

        internal static MitarixParaNodeNameExtensionNative* MitarixParaNodeNameExtension_New() { return NativeObjects.New<MitarixParaNodeNameExtensionNative>(new SimNode(), 0); }
        internal static void MitarixParaNodeNameExtension_Del(MitarixParaNodeNameExtensionNative* data) { NativeObjects.Delete(data); }

        internal static MitarixParaVisibilityNodeNative* MitarixParaVisibilityNode_New(MitarixParaVisibilityNodeType type, uint parameterId, uint value)
        {
            return NativeObjects.New<MitarixParaVisibilityNodeNative>(new SimNode { VisibilityType = type, Id = parameterId, VisibilityValue = value }, 0);
        }

        internal static void MitarixParaVisibilityNode_Del(MitarixParaVisibilityNodeNative* data) { NativeObjects.Delete(data); }
    }
}
