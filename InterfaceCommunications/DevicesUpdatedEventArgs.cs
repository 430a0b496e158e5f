/*
 * Event data for a device list change, split into new, changed and old devices.
 */
using System;
using System.Collections.Generic;

namespace InterfaceCommunications
{
    public class DevicesUpdatedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// A null list is replaced by a new empty list, so handlers can enumerate all three
        /// properties without null checks; a non-null list is stored by reference, not copied.
        /// </summary>
        public DevicesUpdatedEventArgs(List<IDevice> newDevices, List<IDevice> changedDevices, List<IDevice> oldDevices)
        {
            if (newDevices == null)
                NewDevices = new List<IDevice>();
            else
                NewDevices = newDevices;

            if (changedDevices == null)
                ChangedDevices = new List<IDevice>();
            else
                ChangedDevices = changedDevices;

            if (oldDevices == null)
                OldDevices = new List<IDevice>();
            else
                OldDevices = oldDevices;
        }
        #endregion

        public List<IDevice> NewDevices
        {
            get;
            protected set;
        }

        public List<IDevice> ChangedDevices
        {
            get;
            protected set;
        }

        public List<IDevice> OldDevices
        {
            get;
            protected set;
        }
    }
}
