// Replacement for the Zen.Barcode library, which NuGet does not serve: only the members that
// WinPrint calls. The Code128 encoding is done by ZXing.Net.
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace Zen.Barcode
{
    public enum BarcodeSymbology { Code128 }

    public static class BarcodeDrawFactory
    {
        public static BarcodeDraw GetSymbology(BarcodeSymbology symbology) => new BarcodeDraw(BarcodeFormat.CODE_128);
    }

    public class BarcodeDraw
    {
        readonly BarcodeFormat _format;

        internal BarcodeDraw(BarcodeFormat format) { _format = format; }

        /// <summary>The bars of <paramref name="text"/>, one pixel a module, <paramref name="height"/> pixels high.</summary>
        public Image Draw(string text, int height)
        {
            var writer = new BarcodeWriter
            {
                Format = _format,
                Options = new EncodingOptions { Height = height, Width = 0, Margin = 0, PureBarcode = true }
            };
            return writer.Write(text);
        }
    }
}
