// Stand-in for ThoughtWorks.QRCode's QRCodeEncoder (not served by any registry): only the members
// Unitily.getcode calls, handing the encoding on to the QRCoder package.
using System.Drawing;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE { BYTE }

        public enum ERROR_CORRECTION { L }

        public ENCODE_MODE QRCodeEncodeMode { get; set; }

        /// <summary>Pixels per module.</summary>
        public int QRCodeScale { get; set; } = 4;

        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; }

        /// <summary>0 lets the encoder choose the smallest version that fits.</summary>
        public int QRCodeVersion { get; set; }

        public Bitmap Encode(string content)
        {
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(content, QRCodeGenerator.ECCLevel.L, true, false,
                       QRCodeGenerator.EciMode.Default, QRCodeVersion > 0 ? QRCodeVersion : -1))
            using (var code = new QRCoder.QRCode(data))
            {
                return code.GetGraphic(QRCodeScale, Color.Black, Color.White, false);
            }
        }
    }
}
