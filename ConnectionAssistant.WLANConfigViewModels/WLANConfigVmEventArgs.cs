/*
 * Event data that hands handlers the WLANConfigViewModel given to its constructor, readable but
 * not replaceable.
 */
using System;

namespace ConnectionAssistant.WLANConfigViewModels
{
    public class WLANConfigVmEventArgs : System.EventArgs
    {
        public WLANConfigVmEventArgs(WLANConfigViewModel wlanConfigViewModel)
        {
            this.WLANConfigViewModel = wlanConfigViewModel;
        }

        public WLANConfigViewModel WLANConfigViewModel { get; private set; }
    }
}
