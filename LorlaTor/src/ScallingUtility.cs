/*
 * Scales pixel values designed for ReferenceResolution to the primary screen, mostly by the height
 * ratio, so shapes keep their proportions.
 */
using System.Drawing;
using System.Windows.Forms;
using CaldeVan;

namespace LorlaTor
{
	public static class ScallingUtility
	{
		private static Size m_ReferenceResolution = new Size(3456, 2234);

		public static Size ReferenceResolution => m_ReferenceResolution;

		/// <summary>
		/// Integer math multiplies before dividing and truncates: on a screen 1117 pixels high, 100
		/// becomes 100 * 1117 / 2234 = 50.
		/// </summary>
		public static int ScaleByHeight(int value)
		{
			return value * Screen.PrimaryScreen.Bounds.Height / ReferenceResolution.Height;
		}

		public static Size ScaleSize(Size size)
		{
			return new Size(size.Width * Screen.PrimaryScreen.Bounds.Width / ReferenceResolution.Width, size.Height * Screen.PrimaryScreen.Bounds.Height / ReferenceResolution.Height);
		}

		/// <summary>
		/// Applies the height ratio to the width as well, unlike ScaleSize.
		/// </summary>
		public static Size ScaleSizeByHeight(Size size)
		{
			return new Size(size.Width * Screen.PrimaryScreen.Bounds.Height / ReferenceResolution.Height, size.Height * Screen.PrimaryScreen.Bounds.Height / ReferenceResolution.Height);
		}

		public static Point ScalePointByHeight(Point point)
		{
			return new Point(point.X * Screen.PrimaryScreen.Bounds.Height / ReferenceResolution.Height, point.Y * Screen.PrimaryScreen.Bounds.Height / ReferenceResolution.Height);
		}

		public static Font ScaleFont(Font font)
		{
			return new Font(font.FontFamily, font.Size / SystemUtility.GetScalingFactor2() * Screen.PrimaryScreen.Bounds.Height / ReferenceResolution.Height, font.Style);
		}
	}
}
