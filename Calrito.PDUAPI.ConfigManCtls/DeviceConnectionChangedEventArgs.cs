/*
 * Carries whether connecting to a module to read its versions worked; ConfigBaseCtl sets Connected
 * when that task throws nothing.
 */
using System;

namespace Calrito.PDUAPI.ConfigManCtls
{
    /// <summary>
    /// Arguments for the DeviceConnectionChanged event.
    /// </summary>
    public class DeviceConnectionChangedEventArgs : EventArgs
    {
        public bool Connected { get; private set; }

        public DeviceConnectionChangedEventArgs(bool Connected)
        {
            this.Connected = Connected;
        }
    }
}
