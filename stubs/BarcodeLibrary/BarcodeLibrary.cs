// Stand-in for the native barcode library and the class its binding definition
// (001_BarcodeLibrary) generates: the static members the project calls.
using System;
using Foundation;
using UIKit;

namespace BarcodeLibrary
{
    public class BarcodeLibrary : NSObject
    {
        public static bool SetBarcodeHeight(int height) { throw new NotImplementedException(); }
        public static bool SetBarcodeWidth(int width) { throw new NotImplementedException(); }
        public static bool SetCellSize(int size) { throw new NotImplementedException(); }
        public static bool SetSymbolSize(int size) { throw new NotImplementedException(); }
        public static bool SetSymbolSizeDataMatrix(int size) { throw new NotImplementedException(); }
        public static UIImage DrawUpca(string str) { throw new NotImplementedException(); }
        public static UIImage DrawUpce(string str) { throw new NotImplementedException(); }
        public static UIImage DrawJan13(string str) { throw new NotImplementedException(); }
        public static UIImage DrawJan8(string str) { throw new NotImplementedException(); }
        public static UIImage DrawCode39(string str) { throw new NotImplementedException(); }
        public static UIImage DrawNw7(string str) { throw new NotImplementedException(); }
        public static UIImage DrawItf(string str) { throw new NotImplementedException(); }
        public static UIImage DrawCode93(string str) { throw new NotImplementedException(); }
        public static UIImage DrawCode128(string str) { throw new NotImplementedException(); }
        public static UIImage DrawQrCode(int ecc_lv, string str) { throw new NotImplementedException(); }
        public static UIImage DrawMicroQrCode(int ecc_lv, string str) { throw new NotImplementedException(); }
        public static UIImage DrawPdf417(int encode, int ecc_lv, string str) { throw new NotImplementedException(); }
        public static UIImage DrawMicroPdf417(int encode, int colum, string str) { throw new NotImplementedException(); }
        public static UIImage DrawDataMatrix(string str) { throw new NotImplementedException(); }
        public static UIImage DrawMaxiCode(string str) { throw new NotImplementedException(); }
    }
}
