using System.Drawing;

namespace Calrito.PDUAPI.ConfigManCtls
{
    /// <summary>
    /// The colours of the ConfigMan window (its designer's palette).
    /// </summary>
    public static class CalritoColors
    {
        public static readonly Color Light = Color.FromArgb(227, 233, 236);
        public static readonly Color MediumDark = Color.FromArgb(122, 157, 173);
    }
}
