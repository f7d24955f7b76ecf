/*
 * Holds one blank's serial number and its answer text.
 */
using System.Windows.Forms;
using ZXing;

namespace BuildPaper_PA1
{
    public class AIans
    {
        public int blankseri { get; set; }
        public string blankans { get; set; }
    }
}
