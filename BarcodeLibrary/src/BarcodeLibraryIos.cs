using Foundation;
using System;
using UIKit;
using ObjCRuntime;
using CoreGraphics;

namespace BarcodeLibrary
{
    // @interface BarcodeLibrary : NSObject
    [BaseType(typeof(NSObject))]
    interface BarcodeLibrary
    {

     // +(UIImage *)DrawBarcode1D:(int)barcode_type POSITION:(int)loc DATA:(wk_data *)wk_data;
      [Static]
      [Export("DrawBarcode1D:POSITION:DATA:")]
      UIImage DrawBarcode1D(int barcode_type, int loc, IntPtr wk_data);

     // +(void)DrawBarcode1D_sub:(CGContextRef)context POSITION:(int)loc DATA:(wk_data *)wk_data START:(int)bar_start_y END:(int)bar_end_y;
      [Static]
      [Export("DrawBarcode1D_sub:POSITION:DATA:START:END:")]
      void DrawBarcode1D_sub(CGContext context, int loc, /* wk_data* */ IntPtr wk_data, int bar_start_y, int bar_end_y);

    // +(UIImage *)DrawCode128:(NSString *)str;
      [Static]    
      [Export("DrawCode128:")]
      UIImage DrawCode128(String str);

     // +(UIImage *)DrawCode39:(NSString *)str;
     [Static]
      [Export("DrawCode39:")]
      UIImage DrawCode39(String str);

     // +(UIImage *)DrawCode93:(NSString *)str;
     [Static]
      [Export("DrawCode93:")]
      UIImage DrawCode93(String str);

     // +(UIImage *)DrawDataMatrix:(NSString *)str;
     [Static]
      [Export("DrawDataMatrix:")]
      UIImage DrawDataMatrix(String str);


     // +(UIImage *)DrawItf:(NSString *)str;
     [Static]
      [Export("DrawItf:")]
      UIImage DrawItf(String str);

     // +(UIImage *)DrawJan13:(NSString *)str;
     [Static]
      [Export("DrawJan13:")]
      UIImage DrawJan13(String str);

     // +(UIImage *)DrawJan8:(NSString *)str;
     [Static]
      [Export("DrawJan8:")]
      UIImage DrawJan8(String str);

     // +(UIImage *)DrawMaxiCode:(NSString *)str;
     [Static]
      [Export("DrawMaxiCode:")]
      UIImage DrawMaxiCode(String str);


     // +(UIImage *)DrawMicroPdf417:(int)encode COLUM:(int)colum DATA:(NSString *)str;
     [Static]
      [Export("DrawMicroPdf417:COLUM:DATA:")]
      UIImage DrawMicroPdf417(int encode, int colum, String str);


     //+(UIImage *)DrawMicroQrCode:(int)ecc_lv DATA:(NSString *)str;
     [Static]
      [Export("DrawMicroQrCode:DATA:")]
      UIImage DrawMicroQrCode(int ecc_lv, String str);

     // +(UIImage *)DrawNw7:(NSString *)str;
     [Static]
      [Export("DrawNw7:")]
      UIImage DrawNw7(String str);

     // +(UIImage *)DrawPdf417:(int)encode ECC:(int)ecc_lv DATA:(NSString *)str;
     [Static]
      [Export("DrawPdf417:ECC:DATA:")]
      UIImage DrawPdf417(int encode, int ecc_lv, String str);


     // +(UIImage *)DrawPdf417_Sub:(int)barcode_type TYPE:(int)type ENCODE:(int)encode COLUM:(int)colum DATA:(NSString *)str;
     [Static]
      [Export("DrawPdf417_Sub:TYPE:ENCODE:COLUM:DATA:")]
      UIImage DrawPdf417_Sub(int barcode_type, int type, int encode, int colum, String str);

     // +(UIImage *)DrawQrCode:(int)ecc_lv DATA:(NSString *)str;
     [Static]
      [Export("DrawQrCode:DATA:")]
      UIImage DrawQrCode(int ecc_lv, String str);

     // +(UIImage *)DrawQrCode_Sub:(int)type ECC:(int)ecc_lv DATA:(NSString *)str;
     [Static]
      [Export("DrawQrCode_Sub:ECC:DATA:")]
      UIImage DrawQrCode_Sub(int type, int ecc_lv, String str);

     // +(void)drawString:(CGContextRef)context RECT:(CGRect)rect STRING:(NSString *)str FONT:(NSString *)name SIZE:(int)size COLOR:(UIColor *)col;

     [Static]
      [Export("drawString:RECT:STRING:FONT:SIZE:COLOR:")]
      void DrawString(CGContext context, CGRect rect, String str, String name, int size, UIColor col);

     // +(UIImage *)DrawUpca:(NSString *)str;
     [Static]
      [Export("DrawUpca:")]
      UIImage DrawUpca(String str);

     // +(UIImage *)DrawUpce:(NSString *)str;
     [Static]
      [Export("DrawUpce:")]
      UIImage DrawUpce(String str);

     // +(void)fillRectangle:(CGContextRef)context RECT:(CGRect)rect COLOR:(UIColor *)col;

     [Static]
      [Export("fillRectangle:RECT:COLOR:")]
      void FillRectangle(CGContext context, CGRect rect, UIColor col);

    // +(BOOL)SetBarcodeHeight:(int)height;
     [Static]
      [Export("SetBarcodeHeight:")]
      bool SetBarcodeHeight(int height);

     // +(BOOL)SetBarcodeWidth:(int)width;
     [Static]
      [Export("SetBarcodeWidth:")]
      bool SetBarcodeWidth(int width);

    // +(BOOL)SetCellSize:(int)size;
     [Static]
      [Export("SetCellSize:")]
      bool SetCellSize(int size);

    // +(BOOL)SetHriSetting:(int)setting;
     [Static]
      [Export("SetHriSetting:")]
      bool SetHriSetting(int setting);

    // +(BOOL)SetSymbolSize:(int)size;
     [Static]
      [Export("SetSymbolSize:")]
      bool SetSymbolSize(int size);

     // +(BOOL)SetSymbolSizeDataMatrix:(int)size;
     [Static]
      [Export("SetSymbolSizeDataMatrix:")]
      bool SetSymbolSizeDataMatrix(int size);
    }
}
