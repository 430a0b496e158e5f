// Stand-in (stubs/privinor): the native firmware handling of the ELDAVAN library that
// PriviNor.FirmwareHandling wraps. A firmware image (*.sfh) is read as lines of a part and its
// version ("POLICY_UPDATE_PART_FIRMWARE_APPLICATION 2.1.0.7"); flashing it hands each part to the
// policy, whose updater writes the parts it chooses into the stand-in VCI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PriviNor.ConnectionHandling;

namespace PriviNor.FirmwareHandling
{
    internal class SimImage
    {
        internal readonly List<KeyValuePair<PolicyUpdatePart, Version>> Parts = new List<KeyValuePair<PolicyUpdatePart, Version>>();
    }

    internal class SimPolicy
    {
        internal BasicPolicy Owner;
    }

    internal class SimComfort
    {
        internal int Connection;
        internal int Policy;
    }

    /// <summary>
    /// One flash: the VCI, the image, and whether a part was written.
    /// </summary>
    internal class SimUpdate
    {
        internal int Connection;
        internal SimVci Vci;
        internal SimImage Image;
        internal bool Written;
    }

    internal static class FirmwareHandlingNativeExternal
    {
        internal static unsafe void DeleteObject(void* data)
        {
            NativeObjects.Delete(data);
        }

        internal static unsafe NativeBasicPolicy* NewPolicy(BasicPolicy owner)
        {
            return NativeObjects.New<NativeBasicPolicy>(new SimPolicy { Owner = owner }, 4);
        }

        internal static unsafe NativeFirmwareComfort* NewComfort(int connection)
        {
            return NativeObjects.New<NativeFirmwareComfort>(new SimComfort { Connection = connection }, 8);
        }

        /// <summary>
        /// Reads a firmware image; an unreadable line or file makes it throw.
        /// </summary>
        internal static unsafe NativeFirmwareHandling* NewImage(string file)
        {
            SimImage image = new SimImage();
            foreach (string line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
            {
                string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                image.Parts.Add(new KeyValuePair<PolicyUpdatePart, Version>((PolicyUpdatePart)Enum.Parse(typeof(PolicyUpdatePart), fields[0]), new Version(fields[1])));
            }
            return NativeObjects.New<NativeFirmwareHandling>(image, 4);
        }

        internal static PolicyUpdatePart[] ImageParts(int image)
        {
            return NativeObjects.Get<SimImage>(image).Parts.Select(p => p.Key).ToArray();
        }

        internal static string ImageVersion(int image, PolicyUpdatePart part)
        {
            return NativeObjects.Get<SimImage>(image).Parts.First(p => p.Key == part).Value.ToString();
        }

        /// <summary>
        /// The comfort's update policy, set through Module1.SetUpdatePolicy.
        /// </summary>
        internal static void SetUpdatePolicy(int comfort, int policy)
        {
            NativeObjects.Get<SimComfort>(comfort).Policy = policy;
        }

        /// <summary>
        /// Flashes the image into the comfort's VCI: every part goes to the policy, which has the
        /// updater write it or not, and the policy is told when all parts are through.
        /// </summary>
        internal static unsafe bool Flash(int comfort, int image)
        {
            SimComfort c = NativeObjects.Get<SimComfort>(comfort);
            if (c.Policy == 0)
            {
                return false;
            }
            BasicPolicy policy = NativeObjects.Get<SimPolicy>(c.Policy).Owner;
            SimUpdate update = new SimUpdate { Connection = c.Connection, Vci = ConnectionHandlingNativeExternal.ConnectedVci(c.Connection), Image = NativeObjects.Get<SimImage>(image) };
            using (BasicUpdater updater = new BasicUpdater(NativeObjects.New<NativeBasicUpdater>(update, 4)))
            {
                foreach (KeyValuePair<PolicyUpdatePart, Version> part in update.Image.Parts)
                {
                    policy.UpdatePart(part.Key, updater);
                }
                policy.PolicyFulfilled(updater);
            }
            return true;
        }

        internal static int UpdaterPartCount(int updater)
        {
            return NativeObjects.Get<SimUpdate>(updater).Image.Parts.Count;
        }

        /// <summary>
        /// Whether the image holds a newer version of the part than the VCI.
        /// </summary>
        internal static bool UpdaterIsNewer(int updater, PolicyUpdatePart part)
        {
            SimUpdate update = NativeObjects.Get<SimUpdate>(updater);
            string installed;
            lock (update.Vci.Lock)
            {
                installed = VciVersion(update.Vci, part);
            }
            return installed == null || new Version(installed) < update.Image.Parts.First(p => p.Key == part).Value;
        }

        internal static void UpdaterUpdate(int updater, PolicyUpdatePart part)
        {
            SimUpdate update = NativeObjects.Get<SimUpdate>(updater);
            string version = update.Image.Parts.First(p => p.Key == part).Value.ToString();
            lock (update.Vci.Lock)
            {
                if (part == PolicyUpdatePart.POLICY_UPDATE_PART_FIRMWARE_APPLICATION)
                    update.Vci.FirmwareVersion = version;
                else if (part == PolicyUpdatePart.POLICY_UPDATE_PART_BOOTLOADER)
                    update.Vci.BootLoaderVersion = version;
                else
                    update.Vci.PartVersions[part.ToString()] = version;
            }
            update.Written = true;
        }

        /// <summary>
        /// Ends the flash; a VCI that got new parts restarts, which drops its connection.
        /// </summary>
        internal static void UpdaterFinish(int updater)
        {
            SimUpdate update = NativeObjects.Get<SimUpdate>(updater);
            if (update.Written)
            {
                ConnectionHandlingNativeExternal.ResetDevice(update.Connection);
            }
        }

        static string VciVersion(SimVci vci, PolicyUpdatePart part)
        {
            string version;
            if (part == PolicyUpdatePart.POLICY_UPDATE_PART_FIRMWARE_APPLICATION)
                return vci.FirmwareVersion;
            if (part == PolicyUpdatePart.POLICY_UPDATE_PART_BOOTLOADER)
                return vci.BootLoaderVersion;
            return vci.PartVersions.TryGetValue(part.ToString(), out version) ? version : null;
        }
    }
}
