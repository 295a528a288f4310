/*
 * Stand-in for the Arthas colour helper (Arthas.Utility.Media), which no package registry serves.
 */
using System.Windows.Media;

namespace Arthas.Utility.Media
{
    public class RgbaColor
    {
        private readonly byte r, g, b;

        public RgbaColor(int r, int g, int b, int a)
        {
            this.r = (byte)r;
            this.g = (byte)g;
            this.b = (byte)b;
        }

        /// <summary>
        /// A brush of this colour at full opacity.
        /// </summary>
        public SolidColorBrush OpaqueSolidColorBrush => new SolidColorBrush(Color.FromRgb(r, g, b));
    }
}
