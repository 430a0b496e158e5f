/*
 * Keeps device view-model collections ordered as items are added and looks devices up by serial
 * number. Each insert helper walks the collection from the front and inserts before the first
 * existing item that meets its condition, appending when none does. The device-specific
 * InsertSorted places named devices first in name order and unnamed devices after them, ordered by
 * connection type. The two finders return null when nothing matches, and they throw when more than
 * one device matches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using InterfaceCommunications;

namespace ConnectionAssistant.DeviceViewModels
{
    public static class Extensions
    {
        /// <summary>
        /// Inserts before the first existing item that the comparator ranks after the new element,
        /// but only if that item has an empty Name; otherwise it keeps scanning. As a result, new
        /// items land among the unnamed tail.
        /// </summary>
        public static void InsertSorted<T>(this Collection<T> collection, T element, Func<T, T, int> comparator)
        {
            bool inserted = false;
            for (int i = 0; i < collection.Count; i++)
            {
                if (comparator(element, collection[i])  < 0)
                {
                    // Every existing item is read as a DeviceViewModel, so the collection must
                    // hold DeviceViewModel objects for this check to work.
                    if ( string.IsNullOrEmpty( ( collection[i] as DeviceViewModel ).Name ) )
                    {
                        collection.Insert(i, element);
                        inserted = true;
                        break;
                    }
                }
            }

            if (!inserted)
            {
                collection.Add(element);
            }
        }

        public static void InsertSortedByDescending<T>(this Collection<T> collection, T element,
            Func<T, T, int> comparator)
        {
            bool inserted = false;
            for (int i = 0; i < collection.Count; i++)
            {
                // The element goes before the first item for which the comparator returns a
                // negative value. Any ordering therefore comes entirely from the comparator passed
                // in.
                if (comparator(element, collection[i]) < 0)
                {
                    collection.Insert(i, element);
                    inserted = true;
                    break;
                }
            }

            if (!inserted)
            {
                collection.Add(element);
            }
        }

        public static void InsertSortedByAscending<T>(this Collection<T> collection, T element,
            Func<T, T, int> comparator)
        {
            bool inserted = false;
            for (int i = 0; i < collection.Count; i++)
            {
                // This mirrors the method above with the sign flipped: the element goes before the
                // first item the comparator ranks below it.
                if (comparator(element, collection[i]) > 0)
                {
                    collection.Insert(i, element);
                    inserted = true;
                    break;
                }
            }

            if (!inserted)
            {
                collection.Add(element);
            }
        }

        public static void InsertSorted(this Collection<DeviceViewModel> devices, DeviceViewModel deviceViewModel)
        {
            // An unnamed device is placed among the unnamed devices at the end, before the first
            // one with a larger connection type.
            if (string.IsNullOrEmpty(deviceViewModel.Name))
            {
                devices.InsertSorted(deviceViewModel,
                                     (x, y) =>
                                     Comparer<DeviceConnectionType>.Default.Compare(x.SelectedDeviceConnectionInfo.Connection.ConnectionType, y.SelectedDeviceConnectionInfo.Connection.ConnectionType));
            }
            else if (devices.Where(item => !string.IsNullOrEmpty(item.Name)).Any())
            {
                bool inserted = false;
                for (int i = 0; i < devices.Count; i++)
                {
                    // For example, with [B, D, unnamed] and C inserted: C is not less than B, but
                    // it is less than D, so the result is [B, C, D, unnamed]. An E would stop at
                    // the unnamed item and land at index 2.
                    if (string.IsNullOrEmpty(devices[i].Name) || deviceViewModel.Name.CompareTo(devices[i].Name) < 0)
                    {
                        devices.Insert(i, deviceViewModel);
                        inserted = true;
                        break;
                    }
                }

                if (!inserted)
                {
                    devices.Add(deviceViewModel);
                }
            }
            else
            {
                // When no named device exists yet, the new named device goes to the front, ahead
                // of all unnamed ones.
                devices.Insert(0, deviceViewModel);
            }
        }

        public static DeviceViewModel FindVirtualDevice(this IEnumerable<DeviceViewModel> devices, uint serialNumber, string ip)
        {
            // Each Virtual connection is cast to TcpConnection to compare its IP, so virtual
            // connections are expected to be that type.
            return devices.SingleOrDefault(d => d.Device.SerialNumber == serialNumber && d.Device.Connections.Any(con =>
                con.ConnectionType == DeviceConnectionType.Virtual && ((TcpConnection)con).IP == ip));
        }

        public static DeviceViewModel FindNonVirtualDevice(this IEnumerable<DeviceViewModel> devices,
            uint serialNumber)
        {
            // All returns true for an empty connection list, so a device with no connections
            // counts as non-virtual here.
            return
                devices.SingleOrDefault(d =>
                                        d.Device.SerialNumber == serialNumber &&
                                        d.Device.Connections.All(c => c.ConnectionType != DeviceConnectionType.Virtual));
        }
    }
}
