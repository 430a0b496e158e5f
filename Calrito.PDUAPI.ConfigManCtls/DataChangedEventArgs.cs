using System;

namespace Calrito.PDUAPI.ConfigManCtls
{
    /// <summary>
    /// Arguments for the DataChanged event: whether the shown data differ from the stored ones,
    /// and whether they may be applied.
    /// </summary>
    public class DataChangedEventArgs : EventArgs
    {
        public bool Changed { get; private set; }
        public bool Valid { get; private set; }

        public DataChangedEventArgs(bool Changed, bool Valid)
        {
            this.Changed = Changed;
            this.Valid = Valid;
        }
    }
}
