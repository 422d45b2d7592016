// Stand-in for WPF's PresentationFramework, absent under Mono: only the member CaldeVan reads.
using System.Windows.Forms;

namespace System.Windows
{
    public static class SystemParameters
    {
        /// <summary>
        /// The primary screen's width in 96-dpi units; Mono draws at 96 dpi, so it is the width in
        /// pixels.
        /// </summary>
        public static double PrimaryScreenWidth => Screen.PrimaryScreen.Bounds.Width;
    }
}
