// Stand-in for Gma.QrCodeNet.Encoding.Windows.Render (QrCode.Net, not served by any registry): draws a
// BitMatrix with System.Drawing at a fixed module size with a quiet zone, as MainInterface.CreateQR asks.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Gma.QrCodeNet.Encoding.Windows.Render
{
    /// <summary>Width of the light border around the code, in modules.</summary>
    public enum QuietZoneModules { Zero = 0, Two = 2, Four = 4 }

    /// <summary>Each module drawn as a square of moduleSize pixels, with the quiet zone around it.</summary>
    public class FixedModuleSize
    {
        public FixedModuleSize(int moduleSize, QuietZoneModules quietZoneModules)
        {
            ModuleSize = moduleSize;
            QuietZoneModules = quietZoneModules;
        }

        public int ModuleSize { get; private set; }

        public QuietZoneModules QuietZoneModules { get; private set; }
    }

    public class GraphicsRenderer
    {
        private readonly FixedModuleSize size;
        private readonly Brush darkBrush;
        private readonly Brush lightBrush;

        public GraphicsRenderer(FixedModuleSize fixedModuleSize, Brush darkBrush, Brush lightBrush)
        {
            size = fixedModuleSize;
            this.darkBrush = darkBrush;
            this.lightBrush = lightBrush;
        }

        /// <summary>Writes the code as a picture in the given format: (modules + 2 × quiet zone) × module size pixels square.</summary>
        public void WriteToStream(BitMatrix matrix, ImageFormat imageFormat, Stream stream)
        {
            int quiet = (int)size.QuietZoneModules;
            int module = size.ModuleSize;
            using (Bitmap bmp = new Bitmap((matrix.Width + 2 * quiet) * module, (matrix.Height + 2 * quiet) * module))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.FillRectangle(lightBrush, 0, 0, bmp.Width, bmp.Height);
                    for (int x = 0; x < matrix.Width; x++)
                        for (int y = 0; y < matrix.Height; y++)
                            if (matrix[x, y])
                                g.FillRectangle(darkBrush, (x + quiet) * module, (y + quiet) * module, module, module);
                }
                bmp.Save(stream, imageFormat);
            }
        }
    }
}
