using System.Windows.Forms;

namespace Calrito.PDUAPI.ConfigManCtls
{
    /// <summary>
    /// Base of the child panels a ConfigMan control shows inside its client area; the control
    /// places it with BaseCtl.positionControl.
    /// </summary>
    public class FrameCtl : UserControl
    {
        public FrameCtl()
        {
            BackColor = CalritoColors.Light;
        }
    }
}
