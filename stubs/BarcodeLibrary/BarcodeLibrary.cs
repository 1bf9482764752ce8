// Stand-in for the native barcode library and the class its binding definition
// (BarcodeLibrary/) generates: the static members the project calls. The symbols are encoded by
// ZXing.Net, Micro QR by QRCoder; DrawMaxiCode and DrawMicroPdf417 are plain stand-ins (no served
// package encodes those symbologies) that return a blank white image of the symbol's nominal size.
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using QRCoder;
using UIKit;
using ZXing;
using ZXing.Common;
using ZXing.PDF417.Internal;
using ZXing.QrCode.Internal;

namespace BarcodeLibrary
{
    public class BarcodeLibrary : NSObject
    {
        // The settings are kept for the next draw.
        static int barcode_width = 2;       // 1D: dots a module
        static int barcode_height = 50;     // 1D: dots high
        static int cell_size = 3;           // 2D: dots a module
        static int symbol_size = 0;         // QR and Micro QR version, PDF417 columns; 0 chooses
        static int symbol_size_datamatrix = 0;

        public static bool SetBarcodeHeight(int height) { barcode_height = height; return true; }
        public static bool SetBarcodeWidth(int width) { barcode_width = width; return true; }
        public static bool SetCellSize(int size) { cell_size = size; return true; }
        public static bool SetSymbolSize(int size) { symbol_size = size; return true; }
        public static bool SetSymbolSizeDataMatrix(int size) { symbol_size_datamatrix = size; return true; }

        public static UIImage DrawUpca(string str) { return Draw1D(BarcodeFormat.UPC_A, str); }
        public static UIImage DrawUpce(string str) { return Draw1D(BarcodeFormat.UPC_E, str); }
        public static UIImage DrawJan13(string str) { return Draw1D(BarcodeFormat.EAN_13, str); }
        public static UIImage DrawJan8(string str) { return Draw1D(BarcodeFormat.EAN_8, str); }
        public static UIImage DrawCode39(string str) { return Draw1D(BarcodeFormat.CODE_39, str); }
        public static UIImage DrawNw7(string str) { return Draw1D(BarcodeFormat.CODABAR, str); }
        public static UIImage DrawItf(string str) { return Draw1D(BarcodeFormat.ITF, str); }
        public static UIImage DrawCode93(string str) { return Draw1D(BarcodeFormat.CODE_93, str); }
        public static UIImage DrawCode128(string str) { return Draw1D(BarcodeFormat.CODE_128, str); }

        /// <summary>
        /// ecc_lv 1 to 4 is L, M, Q, H.
        /// </summary>
        public static UIImage DrawQrCode(int ecc_lv, string str)
        {
            var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.ERROR_CORRECTION, QrLevel(ecc_lv) } };
            if (symbol_size > 0)
            {
                hints[EncodeHintType.QR_VERSION] = symbol_size;
            }
            return Draw2D(BarcodeFormat.QR_CODE, str, hints);
        }

        /// <summary>
        /// ecc_lv 0 chooses the level; symbol size 1 to 4 is M1 to M4.
        /// </summary>
        public static UIImage DrawMicroQrCode(int ecc_lv, string str)
        {
            QRCodeData code;
            QRCodeGenerator.ECCLevel[] levels = { QRCodeGenerator.ECCLevel.Default, QRCodeGenerator.ECCLevel.L, QRCodeGenerator.ECCLevel.M, QRCodeGenerator.ECCLevel.Q, QRCodeGenerator.ECCLevel.H };
            try
            {
                code = QRCodeGenerator.GenerateMicroQrCode(str, levels[ecc_lv], -symbol_size);
            }
            catch (Exception)
            {
                return null;
            }
            // QRCoder puts a quiet zone of 4 modules round the symbol; the image is the symbol alone.
            const int quiet = 4;
            int size = code.ModuleMatrix.Count - 2 * quiet;
            var matrix = new BitMatrix(size, size);
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    if (code.ModuleMatrix[y + quiet][x + quiet])
                    {
                        matrix[x, y] = true;
                    }
                }
            }
            return Render(matrix, cell_size, cell_size);
        }

        /// <summary>
        /// encode is the compaction (0 chooses), ecc_lv the error correction level 0 to 8.
        /// </summary>
        public static UIImage DrawPdf417(int encode, int ecc_lv, string str)
        {
            var hints = new Dictionary<EncodeHintType, object> {
                { EncodeHintType.PDF417_COMPACTION, (Compaction)encode },
                { EncodeHintType.ERROR_CORRECTION, ecc_lv } };
            if (symbol_size > 0)
            {
                hints[EncodeHintType.PDF417_DIMENSIONS] = new Dimensions(symbol_size, symbol_size, 3, 90);
            }
            return Draw2D(BarcodeFormat.PDF_417, str, hints);
        }

        /// <summary>
        /// Plain stand-in: a blank image as wide as a Micro PDF417 of that many columns (38, 55,
        /// 82 or 99 modules) and as high as its fewest rows (11, 8, 6 or 4, two modules each).
        /// </summary>
        public static UIImage DrawMicroPdf417(int encode, int colum, string str)
        {
            int[] modules = { 38, 55, 82, 99 };
            int[] rows = { 11, 8, 6, 4 };
            if (colum < 1 || colum > 4 || str == "")
            {
                return null;
            }
            return Render(new BitMatrix(modules[colum - 1], rows[colum - 1] * 2), cell_size, cell_size);
        }

        /// <summary>
        /// A square symbol of the size set (10 to 48 modules), 0 chooses.
        /// </summary>
        public static UIImage DrawDataMatrix(string str)
        {
            var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.DATA_MATRIX_SHAPE, ZXing.Datamatrix.Encoder.SymbolShapeHint.FORCE_SQUARE } };
            if (symbol_size_datamatrix > 0)
            {
                hints[EncodeHintType.MIN_SIZE] = new ZXing.Dimension(symbol_size_datamatrix, symbol_size_datamatrix);
                hints[EncodeHintType.MAX_SIZE] = new ZXing.Dimension(symbol_size_datamatrix, symbol_size_datamatrix);
            }
            return Draw2D(BarcodeFormat.DATA_MATRIX, str, hints);
        }

        /// <summary>
        /// Plain stand-in: a blank image of a MaxiCode's nominal 30 x 33 modules.
        /// </summary>
        public static UIImage DrawMaxiCode(string str)
        {
            if (str == "")
            {
                return null;
            }
            return Render(new BitMatrix(30, 33), cell_size, cell_size);
        }

        static ErrorCorrectionLevel QrLevel(int ecc_lv)
        {
            ErrorCorrectionLevel[] levels = { ErrorCorrectionLevel.L, ErrorCorrectionLevel.M, ErrorCorrectionLevel.Q, ErrorCorrectionLevel.H };
            return levels[ecc_lv - 1];
        }

        static UIImage Draw1D(BarcodeFormat format, string str)
        {
            BitMatrix matrix = Encode(format, str, new Dictionary<EncodeHintType, object>());
            return matrix == null ? null : Render(matrix, barcode_width, barcode_height);
        }

        static UIImage Draw2D(BarcodeFormat format, string str, Dictionary<EncodeHintType, object> hints)
        {
            BitMatrix matrix = Encode(format, str, hints);
            return matrix == null ? null : Render(matrix, cell_size, cell_size);
        }

        /// <summary>
        /// The symbol's modules without a quiet zone, or null when the data cannot be encoded.
        /// </summary>
        static BitMatrix Encode(BarcodeFormat format, string str, Dictionary<EncodeHintType, object> hints)
        {
            hints[EncodeHintType.MARGIN] = 0;
            try
            {
                return new MultiFormatWriter().encode(str, format, 0, 0, hints);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Black modules on white, each module_w by module_h dots; null for an empty size.
        /// </summary>
        static UIImage Render(BitMatrix matrix, int module_w, int module_h)
        {
            int w = matrix.Width * module_w;
            int h = matrix.Height * module_h;
            if (w <= 0 || h <= 0)
            {
                return null;
            }
            UIGraphics.BeginImageContext(new CGSize(w, h));
            CGContext context = UIGraphics.GetCurrentContext();
            context.SetFillColor(UIColor.White.CGColor);
            context.FillRect(new CGRect(0, 0, w, h));
            context.SetFillColor(UIColor.Black.CGColor);
            for (int y = 0; y < matrix.Height; y++)
            {
                for (int x = 0; x < matrix.Width; x++)
                {
                    if (matrix[x, y])
                    {
                        context.FillRect(new CGRect(x * module_w, y * module_h, module_w, module_h));
                    }
                }
            }
            UIImage image = UIGraphics.GetImageFromCurrentImageContext();
            UIGraphics.EndImageContext();
            return image;
        }
    }
}
