// Stand-in for Gma.QrCodeNet.Encoding (QrCode.Net, not served by any registry): the members that
// MainInterface.CreateQR calls. The encoding itself is handed on to ZXing.Net's QR encoder.
using System.Collections.Generic;
using ZXing;
using ZXingEncoder = ZXing.QrCode.Internal.Encoder;
using ZXingLevel = ZXing.QrCode.Internal.ErrorCorrectionLevel;

namespace Gma.QrCodeNet.Encoding
{
    /// <summary>Error correction level of the QR code: about 7, 15, 25 and 30 % of the code words.</summary>
    public enum ErrorCorrectionLevel { L, M, Q, H }

    /// <summary>The modules of a QR code: true is a dark module, indexed [column, row].</summary>
    public class BitMatrix
    {
        private readonly bool[,] modules;

        internal BitMatrix(bool[,] modules)
        {
            this.modules = modules;
        }

        public int Width { get { return modules.GetLength(0); } }

        public int Height { get { return modules.GetLength(1); } }

        public bool this[int i, int j] { get { return modules[i, j]; } }
    }

    /// <summary>An encoded QR code; Matrix stays null until an encoder fills it.</summary>
    public class QrCode
    {
        public QrCode()
        {
        }

        internal QrCode(BitMatrix matrix)
        {
            Matrix = matrix;
        }

        public BitMatrix Matrix { get; private set; }
    }

    public class QrEncoder
    {
        private readonly ErrorCorrectionLevel level;

        public QrEncoder(ErrorCorrectionLevel errorCorrectionLevel)
        {
            level = errorCorrectionLevel;
        }

        /// <summary>
        /// Encodes the content at the encoder's level. False when it cannot be encoded (too long),
        /// and then qrCode is an empty code whose Matrix is null.
        /// </summary>
        public bool TryEncode(string content, out QrCode qrCode)
        {
            ZXingLevel[] levels = { ZXingLevel.L, ZXingLevel.M, ZXingLevel.Q, ZXingLevel.H };
            var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.CHARACTER_SET, "UTF-8" } };
            try
            {
                var matrix = ZXingEncoder.encode(content, levels[(int)level], hints).Matrix;
                var modules = new bool[matrix.Width, matrix.Height];
                for (int x = 0; x < matrix.Width; x++)
                    for (int y = 0; y < matrix.Height; y++)
                        modules[x, y] = matrix[x, y] == 1;
                qrCode = new QrCode(new BitMatrix(modules));
                return true;
            }
            catch (WriterException)
            {
                qrCode = new QrCode();
                return false;
            }
        }
    }
}
