using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace LorlaTor
{
    /// <summary>
    /// A static class that has method that draws shapes
    /// </summary>
    public static class GraphicsUtility
    {
        /// <summary>
        /// Draw a rectangle with rounded corners path
        /// </summary>
        /// <param name="bounds">The bounds of the rectangle</param>
        /// <param name="radius">the roundness of the corner</param>
        /// <returns>Return a rounded rectangle path</returns>
        public static GraphicsPath RoundRectangle (Rectangle bounds, int radius)
        {
            // radius is used as the size of each arc's bounding box, so the actual corner radius
            // is half of it. Arcs run clockwise from the top-left, and CloseAllFigures joins them
            // with straight edges. The caller owns the returned path and disposes it.
            var path = new GraphicsPath();

            path.AddArc(bounds.X, bounds.Y, radius, radius, 180, 90);
            path.AddArc(bounds.X + bounds.Width - radius, bounds.Y, radius, radius, 270, 90);
            path.AddArc(bounds.X + bounds.Width - radius, bounds.Y + bounds.Height - radius, radius, radius, 0, 90);
            path.AddArc(bounds.X, bounds.Y + bounds.Height - radius, radius, radius, 90, 90);
            path.CloseAllFigures();

            return path;
        }

        /// <summary>
        /// Draw a rectangle with rounded corners path
        /// </summary>
        /// <param name="bounds">The bounds of the rectangle</param>
        /// <param name="radius">the roundness of the corner</param>
        /// <returns>Return a rounded rectangle path</returns>
        public static GraphicsPath RoundRectangle(RectangleF bounds, int radius)
        {
            // Same outline as the Rectangle overload, for float bounds. radius still acts as the
            // corner diameter.
            var path = new GraphicsPath();

            path.AddArc(bounds.X, bounds.Y, radius, radius, 180, 90);
            path.AddArc(bounds.X + bounds.Width - radius, bounds.Y, radius, radius, 270, 90);
            path.AddArc(bounds.X + bounds.Width - radius, bounds.Y + bounds.Height - radius, radius, radius, 0, 90);
            path.AddArc(bounds.X, bounds.Y + bounds.Height - radius, radius, radius, 90, 90);
            path.CloseAllFigures();

            return path;
        }
    }
}
