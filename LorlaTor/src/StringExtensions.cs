/*
 * Shortens text with an ellipsis so that it fits a pixel width when drawn in a given font. Each
 * candidate string is measured with GDI+.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTor
{
	public static class StringExtensions
	{
		/// <summary>
		/// When direction is true, characters are dropped from the start, and when false, from the
		/// end, one per step. The first measurement already includes the ellipsis, so text comes
		/// back unchanged only if it fits with one appended. The method throws rather than return
		/// just the ellipsis, and also throws for empty text that does not fit.
		/// </summary>
		public static string Truncate(this string text, Font font, int width, bool direction)
		{
			int removedCount = 0;
			bool truncated = false;
			string truncatedText = text + "…";
			SizeF size = MeasureString(truncatedText, font);
			while (size.Width > width)
			{
				removedCount++;
				if (removedCount >= text.Length)
				{
					throw new IndexOutOfRangeException("The desired width of the string is too small to truncate to.");
				}
				truncated = true;
				if (direction)
				{
					truncatedText = "…" + text.Substring(removedCount);
				}
				else
				{
					truncatedText = text.Substring(0, text.Length - removedCount) + "…";
				}
				size = MeasureString(truncatedText, font);
			}
			return truncated ? truncatedText : text;
		}

		private static SizeF MeasureString(string text, Font font)
		{
			// Measures in pixels at scale 1 so the result compares directly with width. The box's
			// window and the graphics go once measured.
			using (PictureBox pictureBox = new PictureBox())
			using (Graphics graphics = pictureBox.CreateGraphics())
			{
				graphics.PageUnit = GraphicsUnit.Pixel;
				graphics.PageScale = 1f;
				return graphics.MeasureString(text, font);
			}
		}
	}
}
