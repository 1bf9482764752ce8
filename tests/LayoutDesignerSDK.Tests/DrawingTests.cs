/*
 * Checks what layouts look like when rendered. Objects are added through LibApi, the preview is
 * written to a PNG by PreviewSopFile and decoded with SkiaSharp, and dark pixels are counted
 * inside rectangles. Other tests read 1-bit images directly, through ViewData.GetBitmap or from a
 * stored image object's data, where a set bit is white. Source images are drawn with SkiaSharp and
 * saved to temp files.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LayoutDesignerSDK;
using SkiaSharp;
using UIKit;
using Xunit;

namespace LayoutDesignerSDK.Tests
{
    public class DrawingTests
    {
        /// <summary>
        /// A pixel is dark when its three channels sum below 384, that is, when they average under
        /// 128.
        /// </summary>
        static bool Dark(SKBitmap bitmap, int x, int y)
        {
            SKColor c = bitmap.GetPixel(x, y);
            return c.Red + c.Green + c.Blue < 384;
        }

        /// <summary>
        /// Counts over the half-open ranges Left..Right and Top..Bottom, so Width times Height
        /// pixels; the rectangle must lie inside the bitmap.
        /// </summary>
        static int DarkCount(SKBitmap bitmap, Rectangle rect)
        {
            int count = 0;
            for (int y = rect.Top; y < rect.Bottom; y++)
            {
                for (int x = rect.Left; x < rect.Right; x++)
                {
                    count += Dark(bitmap, x, y) ? 1 : 0;
                }
            }
            return count;
        }

        static SKBitmap Preview(LibApi api)
        {
            // A fixed temp file, so each preview overwrites the one before.
            string file = Sdk.Temp("preview.png");
            Assert.True(api.PreviewSopFile(file));
            return SKBitmap.Decode(file);
        }

        /// <summary>
        /// A test image: the left half black, the right half white.
        /// </summary>
        static string HalfBlack(string name, SKEncodedImageFormat format, int w = 200, int h = 100)
        {
            using (var bitmap = new SKBitmap(w, h))
            using (var canvas = new SKCanvas(bitmap))
            {
                canvas.Clear(SKColors.White);
                canvas.DrawRect(0, 0, w / 2, h, new SKPaint { Color = SKColors.Black });
                string file = Sdk.Temp(name);
                using (var stream = System.IO.File.Create(file))
                {
                    // Quality 95 only affects JPEG; PNG stays lossless, so the edge between the
                    // halves stays sharp.
                    bitmap.Encode(stream, format, 95);
                }
                return file;
            }
        }

        [Fact]
        public void PreviewDrawsEveryObjectInsideItsRectangle()
        {
            LibApi api = Sdk.New();
            // Each name starts empty, so each Set call adds a new object and writes its name back.
            string ptext = "", rect = "", line = "", black = "", white = "", reverse = "", image = "", bar1 = "", bar2 = "";
            // A 150 by 30 box turned a quarter becomes the 30 by 150 box checked below.
            string text = Sdk.AddText(api, "Hello", rect: new Rectangle(10, 10, 150, 30), angle: LibApi.OBJECT_ANGLE90);
            Assert.True(api.SetPTextData(ref ptext, new Rectangle(200, 10, 1, 1), "AB", 0, LibApi.PTEXT_FONTA, 0, 0, 0, 1, 1, 0));
            Assert.True(api.SetRectData(ref rect, new Rectangle(60, 50, 60, 40), 2, LibApi.LINE_TYPE_DASH, LibApi.OBJECT_ANGLE90));
            Assert.True(api.SetLineData(ref line, new Point(130, 60), new Point(190, 60), 3, LibApi.LINE_TYPE_1DOT_CHAIN, 0));
            Assert.True(api.SetFillData(ref black, new Rectangle(200, 50, 60, 40), LibApi.FILL_COLOR_BLACK, 0));
            Assert.True(api.SetFillData(ref white, new Rectangle(205, 55, 10, 10), LibApi.FILL_COLOR_WHITE, 0));
            Assert.True(api.SetFillData(ref reverse, new Rectangle(230, 60, 60, 40), LibApi.FILL_COLOR_INVERSION, 0));
            Assert.True(api.SetImageData(ref image, new Rectangle(300, 50, 40, 40), HalfBlack("image.png", SKEncodedImageFormat.Png), 0, 128, false, 0));
            Assert.True(api.SetBarcode1dData(ref bar1, new Rectangle(60, 150, 1, 40), "490123456789", 0, LibApi.BARCODE1D_TYPE_JAN13, 0, LibApi.BAR_WIDTH2, LibApi.OBJECT_ANGLE180));
            Assert.True(api.SetBarcode2dData(ref bar2, new Rectangle(300, 120, 1, 1), "hello", 0, LibApi.BARCODE2D_TYPE_QRCODE, 3, LibApi.QRCODE_ECC_L, 0, 0, LibApi.OBJECT_ANGLE90));

            // Collects every object's box from its header, in page dots, keyed by object name.
            var boxes = new Dictionary<string, Rectangle>();
            foreach (StructData.StorageObjectItem item in GlobalData.ObjectViewList)
            {
                var h = (StructData.SOP_OBJECT_HEADER)item.header_data;
                boxes[item.name] = new Rectangle((int)h.ObjectStartX, (int)h.ObjectStartY, (int)h.ObjectWidth, (int)h.ObjectHeight);
            }
            // The line's box is grown by 2 dots up and down so the 3-dot stroke around y 60 counts
            // as inside it.
            boxes[line] = Rectangle.Inflate(boxes[line], 0, 2);
            Assert.Equal(new Rectangle(10, 10, 30, 150), boxes[text]);

            SKBitmap preview = Preview(api);
            Assert.Equal((384, 240), (preview.Width, preview.Height));
            // Every dark pixel must fall inside some object's box, so no object draws outside its
            // rectangle.
            for (int y = 0; y < preview.Height; y++)
            {
                for (int x = 0; x < preview.Width; x++)
                {
                    if (Dark(preview, x, y))
                    {
                        Assert.Contains(boxes.Values, box => box.Contains(x, y));
                    }
                }
            }
            // The white fill and the printer-font text are left out because they leave no dark
            // dots.
            foreach (string name in new[] { text, rect, line, black, reverse, image, bar1, bar2 })
            {
                Assert.True(DarkCount(preview, boxes[name]) > 20, name);
            }
            // Turned a quarter, "Hello" runs down the page; the rectangle is drawn inside its box.
            Assert.True(DarkCount(preview, new Rectangle(10, 10, 30, 60)) > DarkCount(preview, new Rectangle(10, 100, 30, 60)));
            // The rectangle at (60,50), 60 by 40, turned a quarter, has a 40 by 60 box. Two dots
            // in from every edge, the area (62,52,36,56) is empty, so the 2-dot outline stays
            // inside the box.
            Assert.Equal(0, DarkCount(preview, new Rectangle(62, 52, 36, 56)));
            // The white fill blanks the black under it; the reverse fill turns the black under it
            // white and the white under it black.
            Assert.Equal(0, DarkCount(preview, boxes[white]));
            // The reverse fill spans 230..290 by 60..100 and overlaps the black fill's 200..260 by
            // 50..90 in 230..260 by 60..90. That overlap turns white, and the strip 260..290 over
            // bare paper turns fully black: 30 times 40 is 1200 dots.
            Assert.Equal(0, DarkCount(preview, new Rectangle(231, 61, 28, 28)));
            Assert.Equal(30 * 40, DarkCount(preview, new Rectangle(260, 60, 30, 40)));
            // The printer-font text is placed at its size but its placeholder font has no dots.
            Assert.Equal(0, DarkCount(preview, boxes[ptext]));
            // The image's left half is black, turned by nothing.
            Assert.Equal(20 * 40, DarkCount(preview, new Rectangle(300, 50, 20, 40)));
        }

        [Fact]
        public void PrintImageLeavesOutPrinterFontText()
        {
            LibApi api = Sdk.New();
            string fill = "", ptext = "";
            Assert.True(api.SetFillData(ref fill, new Rectangle(0, 0, 100, 100), LibApi.FILL_COLOR_BLACK, 0));
            Assert.True(api.SetPTextData(ref ptext, new Rectangle(10, 10, 1, 1), "AB", 0, LibApi.PTEXT_FONTA, 0, 0, 0, 1, 1, 0));
            // Renders both the print image and the edit image; each is then read as rows of 48
            // bytes, which is 384 one-bit dots.
            ViewData.PlotData(1);
            ViewData.PlotData(0);
            byte[] print = new byte[48 * 240], edit = new byte[48 * 240];
            ViewData.GetBitmap(GlobalData.EditInfo.print_image, 48, ref print);
            ViewData.GetBitmap(GlobalData.EditInfo.edit_image, 48, ref edit);
            // Row 20 inside the text: black in the print image, white text cells in the preview.
            Assert.Equal(0, print[20 * 48 + 2]);
            // Byte 2 covers dots 16 to 23, inside both the black fill and the text placed at
            // (10,10). A 0 byte is all black and 0xFF is all white.
            Assert.Equal(0xFF, edit[20 * 48 + 2]);
        }

        [Fact]
        public void AutoSizeFitsTheBoxToTheText()
        {
            LibApi api = Sdk.New();
            string item = "";
            // The text is given a 300 by 100 box with auto size enabled.
            Assert.True(api.SetTextData(ref item, new Rectangle(5, 5, 300, 100), "Hi", LibApi.TEXT_SOURCE_TEXT, "DejaVu Sans", 12, 0, 0, 0, 0,
                LibApi.CHARACTER_SET_EURO, LibApi.TEXT_ALIGN_LEFT, LibApi.TEXT_AUTO_SIZE_ENABLE, 0));
            Rectangle rect = default;
            string text = "", font = "";
            int source = 0, point = 0, bold = 0, italic = 0, under = 0, strike = 0, charset = 0, align = 0, angle = 0;
            bool auto = false;
            Assert.True(api.GetTextData(item, ref rect, ref text, ref source, ref font, ref point, ref bold, ref italic, ref under, ref strike, ref charset, ref align, ref auto, ref angle));
            Assert.True(auto);
            // Auto size shrinks the box to about the size of "Hi" at 12 points.
            Assert.InRange(rect.Width, 10, 40);
            Assert.InRange(rect.Height, 15, 25);
        }

        [Theory]
        [InlineData(LibApi.IMAGE_CONVERT_SIMPLE, "image.png", true)]
        [InlineData(LibApi.IMAGE_CONVERT_DITHER, "image.jpg", false)]
        [InlineData(LibApi.IMAGE_CONVERT_ERROR_DIFFUSION, "image.png", true)]
        public void ImageIsStoredInBlackAndWhite(int type, string name, bool aspect)
        {
            LibApi api = Sdk.New();
            // PNG is used for .png names and JPEG for the rest, so the dither case also reads a
            // lossy file.
            string file = HalfBlack(name, name.EndsWith(".png") ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg);
            string item = "";
            Assert.True(api.SetImageData(ref item, new Rectangle(4, 8, 160, 120), file, type, 128, aspect, LibApi.OBJECT_ANGLE0));
            Assert.Equal("IMAGE1", item);
            Rectangle rect = default;
            UIImage bmp = null;
            bool got_aspect = !aspect;
            int angle = -1;
            Assert.True(api.GetImageData(item, ref rect, ref bmp, ref got_aspect, ref angle));
            Assert.Equal((aspect, 0), (got_aspect, angle));
            // With the aspect kept, the 200 by 100 image fitted to a width of 160 gives 160 by 80;
            // without it the box stays 160 by 120.
            Assert.Equal(aspect ? new Rectangle(4, 8, 160, 80) : new Rectangle(4, 8, 160, 120), rect);
            // The returned image keeps the source size of 200 by 100; only the box is scaled.
            Assert.Equal((200, 100), ((int)bmp.Size.Width, (int)bmp.Size.Height));
            // 25 bytes a row hold the 200 one-bit dots of a row.
            byte[] bits = new byte[25 * 100];
            ViewData.GetBitmap(bmp, 25, ref bits);
            // Black to the left of the middle, white to the right, on every row.
            Assert.All(Enumerable.Range(0, 100), y => Assert.Equal((0x00, 0xFF), (bits[y * 25 + 11], bits[y * 25 + 13])));
        }

        [Theory]
        [InlineData(LibApi.IMAGE_CONVERT_SIMPLE, 0, 0)]
        [InlineData(LibApi.IMAGE_CONVERT_DITHER, 0.3, 0.5)]
        [InlineData(LibApi.IMAGE_CONVERT_ERROR_DIFFUSION, 0.3, 0.5)]
        public void GrayIsThresholdedOrDithered(int type, double min_white, double max_white)
        {
            LibApi api = Sdk.New();
            string file = Sdk.Temp("gray.png");
            using (var bitmap = new SKBitmap(64, 64))
            {
                // Gray 100 is below the threshold of 128 passed to SetImageData.
                bitmap.Erase(new SKColor(100, 100, 100));
                using (var stream = System.IO.File.Create(file))
                {
                    bitmap.Encode(stream, SKEncodedImageFormat.Png, 100);
                }
            }
            string item = "";
            Assert.True(api.SetImageData(ref item, new Rectangle(0, 0, 64, 64), file, type, 128, false, 0));
            var obj = new object();
            Assert.True(EditData2.get_item_object(item, ref obj));
            byte[] data = ((StructData.SOP_OBJECT_IMAGE)((StructData.StorageObjectItem)obj).variable_data).OriginalData;
            // Set bits are white dots, so the popcount over 64 by 64 dots is the white fraction. A
            // simple threshold makes gray 100 all black, giving 0, while the dithers leave roughly
            // 100/255, about 0.39, white.
            double white = data.Sum(b => System.Numerics.BitOperations.PopCount(b)) / (64.0 * 64.0);
            Assert.InRange(white, min_white, max_white);
        }

        [Fact]
        public void ImageRejectsAMissingFile()
        {
            LibApi api = Sdk.New();
            string item = "";
            // The file does not exist.
            Assert.False(api.SetImageData(ref item, new Rectangle(0, 0, 10, 10), Sdk.Temp("none.png"), 0, 128, true, 0));
            Assert.Equal(LibApi.ERROR_CODE_IMAGE_OBJECT_SET, api.ResultErrorCode);
            // Convert type 3 is refused even for a readable image.
            Assert.False(api.SetImageData(ref item, new Rectangle(0, 0, 10, 10), HalfBlack("a.png", SKEncodedImageFormat.Png), 3, 128, true, 0));
            Assert.Equal(LibApi.ERROR_CODE_IMAGE_OBJECT_SET, api.ResultErrorCode);
        }

        [Fact]
        public void MissingFontsAreDrawnInTheAlternativeFont()
        {
            LibApi api = Sdk.New();
            // Only an installed font is accepted as the alternative.
            Assert.False(api.AlternativeFontNameSet("No Such Font"));
            Assert.True(api.AlternativeFontNameSet("DejaVu Sans"));
            string item = Sdk.AddText(api, "Wg", font: "No Such Font");
            // Text in a font that is not installed is drawn in the alternative, so its preview
            // pixels should equal DejaVu Sans's exactly.
            byte[] missing = Preview(api).Bytes;

            api = Sdk.New();
            Sdk.AddText(api, "Wg", font: "DejaVu Sans");
            Assert.Equal(missing, Preview(api).Bytes);
            api = Sdk.New();
            Sdk.AddText(api, "Wg", font: "DejaVu Serif");
            // A different installed font gives different pixels, which shows the equality above
            // depends on the font used.
            Assert.NotEqual(missing, Preview(api).Bytes);
        }
    }
}
