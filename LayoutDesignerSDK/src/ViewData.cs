using System;
using System.Drawing;
using CoreGraphics;
using Foundation;
using UIKit;

namespace LayoutDesignerSDK
{
    /// <summary>
    /// Draws the layout: edit_image is the preview and print_image the bitmap the printer gets.
    /// </summary>
    public static class ViewData
    {
        /// <summary>
        /// The font that draws text objects whose font is not on this machine.
        /// </summary>
        public static string AlternativeFontName = "";

        /// <summary>
        /// Makes white edit and print images of the page size.
        /// </summary>
        public static void ScreenSet(int w, int h)
        {
            GlobalData.EditInfo.edit_image = CreateUIImage(UIColor.White, w, h);
            GlobalData.EditInfo.print_image = CreateUIImage(UIColor.White, w, h);
        }

        /// <summary>
        /// An image of the size filled with the colour.
        /// </summary>
        public static UIImage CreateUIImage(UIColor color, int w, int h)
        {
            UIGraphics.BeginImageContext(new CGSize(w, h));
            CGContext context = UIGraphics.GetCurrentContext();
            context.SetFillColor(color.CGColor);
            context.FillRect(new CGRect(0, 0, w, h));
            UIImage image = UIGraphics.GetImageFromCurrentImageContext();
            UIGraphics.EndImageContext();
            return image;
        }

        /// <summary>
        /// Draws the layout: mode 0 into edit_image (the preview, every object), mode 1 into
        /// print_image (the printer's bitmap, without printer-font text, which goes as printer
        /// commands). After a load only the log is filled, so the view list is first rebuilt.
        /// </summary>
        public static void PlotData(int mode)
        {
            int w = (int)GlobalData.HeaderInfo.PageWidth;
            int h = (int)GlobalData.HeaderInfo.PageHeight;

            if (GlobalData.ObjectViewList.Count == 0)
            {
                ObjectViewMake();
            }
            UIGraphics.BeginImageContext(new CGSize(w, h));
            CGContext context = UIGraphics.GetCurrentContext();
            context.SetFillColor(UIColor.White.CGColor);
            context.FillRect(new CGRect(0, 0, w, h));
            foreach (StructData.StorageObjectItem item in GlobalData.ObjectViewList)
            {
                if (mode == 1 && item.type == DefineData.OBJECT_TYPE_PTEXT)
                {
                    continue;
                }
                context.SaveState();
                PlotItem(context, item);
                context.RestoreState();
            }
            UIImage image = UIGraphics.GetImageFromCurrentImageContext();
            UIGraphics.EndImageContext();
            if (mode == 0)
            {
                GlobalData.EditInfo.edit_image = image;
            }
            else
            {
                GlobalData.EditInfo.print_image = image;
            }
        }

        // 線種ごとの破線パターン (線幅を単位とする)
        static readonly int[][] LinePattern = { new int[0], new[] { 4, 2 }, new[] { 1, 1 }, new[] { 6, 2, 1, 2 }, new[] { 6, 2, 1, 2, 1, 2 } };

        /// <summary>
        /// Draws one object. A line runs between its stored points; any other object is drawn
        /// upright in its rectangle, turned about the rectangle's centre by its angle.
        /// </summary>
        static void PlotItem(CGContext context, StructData.StorageObjectItem item)
        {
            StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER)item.header_data;

            if (item.variable_data is StructData.SOP_OBJECT_LINE line)
            {
                StrokeSet(context, line.LineWidth, line.LineType);
                context.MoveTo(header.ObjectStartX, header.ObjectStartY);
                context.AddLineToPoint(header.ObjectEndX, header.ObjectEndY);
                context.StrokePath();
                return;
            }

            int angle = (int)header.ObjectAngle;
            int w = (int)header.ObjectWidth;
            int h = (int)header.ObjectHeight;
            if ((angle & 1) != 0)
            {
                w = (int)header.ObjectHeight;
                h = (int)header.ObjectWidth;
            }
            context.TranslateCTM(header.ObjectStartX + header.ObjectWidth / 2f, header.ObjectStartY + header.ObjectHeight / 2f);
            context.RotateCTM((nfloat)(angle * Math.PI / 2));
            CGRect rect = new CGRect(-w / 2f, -h / 2f, w, h);

            switch (item.variable_data)
            {
                case StructData.SOP_OBJECT_TEXT text:
                    PlotText(context, rect, text);
                    break;
                case StructData.SOP_OBJECT_TEXT_PRINTER ptext:
                    int size = (ptext.PrinterFont == DefineData.EDIT_PRINTER_FONTA) ? DefineData.EDIT_PRINTER_FONTA_REAL_SIZE : DefineData.EDIT_PRINTER_FONTB_REAL_SIZE;
                    FontData.DrawString(size, (int)ptext.WidthZoom, (int)ptext.HeightZoom, ptext.Text, ptext.FontBold == 1, ptext.FontItalic == 1, ptext.FontUnderline == 1)?.Draw(rect);
                    break;
                case StructData.SOP_OBJECT_RECTANGLE rectangle:
                    // 枠線は矩形の内側に描く
                    nfloat half = rectangle.LineWidth / 2f;
                    StrokeSet(context, rectangle.LineWidth, rectangle.LineType);
                    context.StrokeRect(new CGRect(rect.X + half, rect.Y + half, rect.Width - rectangle.LineWidth, rect.Height - rectangle.LineWidth));
                    break;
                case StructData.SOP_OBJECT_FILL fill:
                    if (fill.FillColor == DefineData.FILL_COLOR_REVERSE)
                    {
                        // 白との差で下にあるものを反転する
                        context.SetBlendMode(CGBlendMode.Difference);
                    }
                    context.SetFillColor((fill.FillColor == DefineData.FILL_COLOR_BLACK) ? UIColor.Black.CGColor : UIColor.White.CGColor);
                    context.FillRect(rect);
                    break;
                case StructData.SOP_OBJECT_IMAGE image:
                    UIImage bitmap = CreateUIImage(UIColor.White, image.OriginalWidth, image.OriginalHeight);
                    SetBitmap(ref bitmap, image.OriginalLineSize, image.OriginalData);
                    bitmap.Draw(rect);
                    break;
                case StructData.SOP_OBJECT_BARCODE_1D barcode1d:
                    Barcode1dDraw(barcode1d, h)?.Draw(rect);
                    break;
                case StructData.SOP_OBJECT_BARCODE_2D barcode2d:
                    Barcode2dDraw(barcode2d)?.Draw(rect);
                    break;
            }
        }

        static void StrokeSet(CGContext context, uint width, uint type)
        {
            context.SetStrokeColor(UIColor.Black.CGColor);
            context.SetLineWidth(width);
            context.SetLineDash(0, Array.ConvertAll(LinePattern[type], length => (nfloat)(length * width)));
        }

        /// <summary>
        /// The text in its font, point size and styles, aligned in the rectangle and cut at its
        /// edges.
        /// </summary>
        static void PlotText(CGContext context, CGRect rect, StructData.SOP_OBJECT_TEXT text)
        {
            UIStringAttributes attributes = TextAttributes(text);
            NSString str = new NSString(text.Text);
            CGSize size = str.GetSizeUsingAttributes(attributes);
            nfloat x = rect.X;

            if (text.Align == LibApi.TEXT_ALIGN_CENTER)
            {
                x += (rect.Width - size.Width) / 2;
            }
            else if (text.Align == LibApi.TEXT_ALIGN_RIGHT)
            {
                x += rect.Width - size.Width;
            }
            context.ClipToRect(rect);
            str.DrawString(new CGPoint(x, rect.Y), attributes);
        }

        /// <summary>
        /// The size the text takes upright, which an auto-sized text object is given.
        /// </summary>
        public static Size TextSize(StructData.SOP_OBJECT_TEXT text)
        {
            CGSize size = new NSString(text.Text).GetSizeUsingAttributes(TextAttributes(text));
            return new Size((int)Math.Ceiling((double)size.Width), (int)Math.Ceiling((double)size.Height));
        }

        /// <summary>
        /// The text's font at its point size in dots, or AlternativeFontName where the font is
        /// not on this machine, with its bold, italic, underline and strikeout.
        /// </summary>
        static UIStringAttributes TextAttributes(StructData.SOP_OBJECT_TEXT text)
        {
            nfloat size = (nfloat)(text.FontSize * DefineData.FONT_SIZE_CONV);
            UIFont font = UIFont.FromName(text.FontName, size) ?? UIFont.FromName(AlternativeFontName, size) ?? UIFont.SystemFontOfSize(size);
            UIFontDescriptorSymbolicTraits traits = 0;

            if (text.FontBold == 1)
            {
                traits |= UIFontDescriptorSymbolicTraits.Bold;
            }
            if (text.FontItalic == 1)
            {
                traits |= UIFontDescriptorSymbolicTraits.Italic;
            }
            if (traits != 0)
            {
                font = UIFont.FromDescriptor(font.FontDescriptor.CreateWithTraits(traits), size);
            }
            return new UIStringAttributes
            {
                Font = font,
                ForegroundColor = UIColor.Black,
                UnderlineStyle = (text.FontUnderline == 1) ? NSUnderlineStyle.Single : NSUnderlineStyle.None,
                StrikethroughStyle = (text.FontStrikeout == 1) ? NSUnderlineStyle.Single : NSUnderlineStyle.None,
            };
        }

        /// <summary>
        /// The 1D symbol redrawn with its stored settings, as high as the object.
        /// </summary>
        static UIImage Barcode1dDraw(StructData.SOP_OBJECT_BARCODE_1D barcode, int height)
        {
            string data = barcode.BarcodeData;

            BarcodeLibrary.BarcodeLibrary.SetBarcodeWidth(barcode.BarWidth);
            BarcodeLibrary.BarcodeLibrary.SetBarcodeHeight(Math.Min(height, DefineData.BARCODE_HEIGHT_MAX));
            return barcode.BarcodeType switch
            {
                DefineData.BARCODE1D_TYPE_UPCA => BarcodeLibrary.BarcodeLibrary.DrawUpca(data),
                DefineData.BARCODE1D_TYPE_UPCE => BarcodeLibrary.BarcodeLibrary.DrawUpce(data),
                DefineData.BARCODE1D_TYPE_JAN13 => BarcodeLibrary.BarcodeLibrary.DrawJan13(data),
                DefineData.BARCODE1D_TYPE_JAN8 => BarcodeLibrary.BarcodeLibrary.DrawJan8(data),
                DefineData.BARCODE1D_TYPE_CODE39 => BarcodeLibrary.BarcodeLibrary.DrawCode39(data),
                DefineData.BARCODE1D_TYPE_ITF => BarcodeLibrary.BarcodeLibrary.DrawItf(data),
                DefineData.BARCODE1D_TYPE_CODABAR => BarcodeLibrary.BarcodeLibrary.DrawNw7(data),
                DefineData.BARCODE1D_TYPE_CODE128 => BarcodeLibrary.BarcodeLibrary.DrawCode128(data),
                DefineData.BARCODE1D_TYPE_CODE93 => BarcodeLibrary.BarcodeLibrary.DrawCode93(data),
                _ => null,
            };
        }

        /// <summary>
        /// The 2D symbol redrawn with its stored settings; the cell size is stored zero-based and
        /// a Micro PDF417 keeps its column count in SymbolSize.
        /// </summary>
        static UIImage Barcode2dDraw(StructData.SOP_OBJECT_BARCODE_2D barcode)
        {
            string data = barcode.BarcodeData;

            BarcodeLibrary.BarcodeLibrary.SetCellSize(barcode.CellSize + 1);
            if (barcode.BarcodeType == DefineData.BARCODE2D_TYPE_DATA_MATRIX)
            {
                BarcodeLibrary.BarcodeLibrary.SetSymbolSizeDataMatrix(barcode.SymbolSize);
            }
            else
            {
                BarcodeLibrary.BarcodeLibrary.SetSymbolSize(barcode.SymbolSize);
            }
            return barcode.BarcodeType switch
            {
                DefineData.BARCODE2D_TYPE_QRCODE => BarcodeLibrary.BarcodeLibrary.DrawQrCode(barcode.EccLevel, data),
                DefineData.BARCODE2D_TYPE_MICRO_QRCODE => BarcodeLibrary.BarcodeLibrary.DrawMicroQrCode(barcode.EccLevel, data),
                DefineData.BARCODE2D_TYPE_PDF417 => BarcodeLibrary.BarcodeLibrary.DrawPdf417(0, barcode.EccLevel, data),
                DefineData.BARCODE2D_TYPE_MICRO_PDF417 => BarcodeLibrary.BarcodeLibrary.DrawMicroPdf417(0, barcode.SymbolSize + 1, data),
                DefineData.BARCODE2D_TYPE_DATA_MATRIX => BarcodeLibrary.BarcodeLibrary.DrawDataMatrix(data),
                DefineData.BARCODE2D_TYPE_MAXI_CODE => BarcodeLibrary.BarcodeLibrary.DrawMaxiCode(data),
                _ => null,
            };
        }

        /// <summary>
        /// Replays the operation log into ObjectViewList: adds append, changes and moves replace
        /// the object of that name, deletes remove it; the multi-object kinds alike.
        /// </summary>
        static void ObjectViewMake()
        {
            foreach (StructData.StorageObjectItem item in GlobalData.ObjectAllList)
            {
                if (item.type == DefineData.OBJECT_TYPE_NONE)
                {
                    continue;
                }
                uint op = ((StructData.SOP_OBJECT_HEADER)item.header_data).OperationType & 0xffff;
                int index = EditData2.ObjectNameCheck(item.name);
                if (op == DefineData.OPERATION_SET || op == DefineData.OPERATION_MSET)
                {
                    GlobalData.ObjectViewList.Add(item);
                }
                else if (index == -1)
                {
                    continue;
                }
                else if (op == DefineData.OPERATION_DEL || op == DefineData.OPERATION_MDEL)
                {
                    GlobalData.ObjectViewList.RemoveAt(index);
                }
                else
                {
                    GlobalData.ObjectViewList[index] = item;
                }
            }
        }

        /// <summary>
        /// Draws print_image and fills the blocks that PrintData.MakeImageToData frames round its
        /// bitmap, each from its start:
        ///   rev  (64 bytes)   the document macro's start commands, each its code's bytes
        ///   plot (64 bytes)   the document macro's end commands
        ///   big  (4096 bytes) each printer-font text object as printer commands:
        ///     1B 24 xL xH  ESC $   horizontal position: the object's left
        ///     1D 24 yL yH  GS $    vertical position: the text's base line, 27 dots a height
        ///                          zoom below the object's top
        ///     1B 4D n      ESC M   font A (0) or B (1)
        ///     1D 21 n      GS !    zoom: (width zoom - 1) * 16 + (height zoom - 1)
        ///     1B 45 n      ESC E   bold off (0) or on (1)
        ///     1B 2D n      ESC -   underline off (0) or on (1)
        ///     1B 34 n      ESC 4   italic off (0) or on (1)
        ///     then the text in Shift_JIS
        /// </summary>
        public static void PrinterPlotData(ref byte[] rev, ref int rev_size, ref byte[] big, ref int big_size, ref byte[] plot, ref int plot_size)
        {
            string macro = EditData2.MacroNameGet();
            object edit_object = null;

            PlotData(1);
            rev_size = big_size = plot_size = 0;
            if (macro != "" && EditData2.get_item_object(macro, ref edit_object))
            {
                StructData.SOP_OBJECT_MACRO commands = (StructData.SOP_OBJECT_MACRO)((StructData.StorageObjectItem)edit_object).variable_data;
                foreach (StructData.DocMacro command in commands.StartCommand)
                {
                    Append(rev, ref rev_size, Convert.FromHexString(command.Command));
                }
                foreach (StructData.DocMacro command in commands.EndCommand)
                {
                    Append(plot, ref plot_size, Convert.FromHexString(command.Command));
                }
            }
            foreach (StructData.StorageObjectItem item in GlobalData.ObjectViewList)
            {
                if (item.variable_data is StructData.SOP_OBJECT_TEXT_PRINTER text)
                {
                    StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER)item.header_data;
                    uint x = header.ObjectStartX;
                    uint y = header.ObjectStartY + 27 * text.HeightZoom;
                    Append(big, ref big_size, new byte[] {
                        0x1B, 0x24, (byte)x, (byte)(x >> 8),
                        0x1D, 0x24, (byte)y, (byte)(y >> 8),
                        0x1B, 0x4D, (byte)text.PrinterFont,
                        0x1D, 0x21, (byte)((text.WidthZoom - 1) * 16 + (text.HeightZoom - 1)),
                        0x1B, 0x45, (byte)text.FontBold,
                        0x1B, 0x2D, (byte)text.FontUnderline,
                        0x1B, 0x34, (byte)text.FontItalic });
                    Append(big, ref big_size, Portable.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(text.Text));
                }
            }
        }

        static void Append(byte[] buffer, ref int size, byte[] bytes)
        {
            bytes.CopyTo(buffer, size);
            size += bytes.Length;
        }

        /// <summary>
        /// The image's RGBA pixels over white, top row first.
        /// </summary>
        static byte[] Pixels(UIImage image, out int w, out int h)
        {
            CGImage cg = image.CGImage;
            w = (int)cg.Width;
            h = (int)cg.Height;
            byte[] pixels = new byte[w * h * 4];
            using (CGColorSpace space = CGColorSpace.CreateDeviceRGB())
            using (CGBitmapContext context = new CGBitmapContext(pixels, w, h, 8, w * 4, space, CGImageAlphaInfo.PremultipliedLast))
            {
                context.SetFillColor(UIColor.White.CGColor);
                context.FillRect(new CGRect(0, 0, w, h));
                context.DrawImage(new CGRect(0, 0, w, h), cg);
            }
            return pixels;
        }

        static UIImage FromPixels(byte[] pixels, int w, int h)
        {
            using (CGColorSpace space = CGColorSpace.CreateDeviceRGB())
            using (CGBitmapContext context = new CGBitmapContext(pixels, w, h, 8, w * 4, space, CGImageAlphaInfo.PremultipliedLast))
            using (CGImage cg = context.ToImage())
            {
                return UIImage.FromImage(cg);
            }
        }

        static int Gray(byte[] pixels, int i)
        {
            return (pixels[i] * 299 + pixels[i + 1] * 587 + pixels[i + 2] * 114) / 1000;
        }

        static void Mono(byte[] pixels, int i, bool white)
        {
            pixels[i] = pixels[i + 1] = pixels[i + 2] = (byte)(white ? 255 : 0);
            pixels[i + 3] = 255;
        }

        /// <summary>
        /// The image as one bit a pixel, most significant bit first, line_bytes a row; a set bit
        /// is white (PrintData inverts every byte before it sends).
        /// </summary>
        public static void GetBitmap(UIImage image, int line_bytes, ref byte[] data)
        {
            byte[] pixels = Pixels(image, out int w, out int h);
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int bit = 0x80 >> (x & 7);
                    int i = y * line_bytes + x / 8;
                    if (Gray(pixels, (y * w + x) * 4) >= 128)
                    {
                        data[i] |= (byte)bit;
                    }
                    else
                    {
                        data[i] &= (byte)~bit;
                    }
                }
            }
        }

        /// <summary>
        /// The inverse of GetBitmap: image becomes the bits drawn at its size.
        /// </summary>
        public static void SetBitmap(ref UIImage image, int line_bytes, byte[] data)
        {
            int w = (int)image.Size.Width;
            int h = (int)image.Size.Height;
            byte[] pixels = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    Mono(pixels, (y * w + x) * 4, (data[y * line_bytes + x / 8] & (0x80 >> (x & 7))) != 0);
                }
            }
            image = FromPixels(pixels, w, h);
        }

        /// <summary>
        /// Black and white by a plain threshold: a pixel at least as light as it is white.
        /// </summary>
        public static UIImage TrueToMono_Simple(UIImage image, int threshold)
        {
            byte[] pixels = Pixels(image, out int w, out int h);
            for (int i = 0; i < pixels.Length; i += 4)
            {
                Mono(pixels, i, Gray(pixels, i) >= threshold);
            }
            return FromPixels(pixels, w, h);
        }

        // 4x4 Bayer matrix
        static readonly int[,] Bayer = { { 0, 8, 2, 10 }, { 12, 4, 14, 6 }, { 3, 11, 1, 9 }, { 15, 7, 13, 5 } };

        /// <summary>
        /// Black and white by an ordered (Bayer) dither about the threshold.
        /// </summary>
        public static UIImage TrueToMono_Dither(UIImage image, int threshold)
        {
            byte[] pixels = Pixels(image, out int w, out int h);
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int i = (y * w + x) * 4;
                    Mono(pixels, i, Gray(pixels, i) >= threshold + Bayer[y & 3, x & 3] * 16 + 8 - 128);
                }
            }
            return FromPixels(pixels, w, h);
        }

        /// <summary>
        /// Black and white by Floyd-Steinberg error diffusion about the threshold.
        /// </summary>
        public static UIImage TrueToMono_ErrorDiffusionMethod(UIImage image, int threshold)
        {
            byte[] pixels = Pixels(image, out int w, out int h);
            float[] gray = new float[w * h];
            for (int i = 0; i < gray.Length; i++)
            {
                gray[i] = Gray(pixels, i * 4);
            }
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int i = y * w + x;
                    bool white = gray[i] >= threshold;
                    float error = gray[i] - (white ? 255 : 0);
                    Mono(pixels, i * 4, white);
                    if (x + 1 < w)
                    {
                        gray[i + 1] += error * 7 / 16;
                    }
                    if (y + 1 < h)
                    {
                        if (x > 0)
                        {
                            gray[i + w - 1] += error * 3 / 16;
                        }
                        gray[i + w] += error * 5 / 16;
                        if (x + 1 < w)
                        {
                            gray[i + w + 1] += error * 1 / 16;
                        }
                    }
                }
            }
            return FromPixels(pixels, w, h);
        }
    }
}
