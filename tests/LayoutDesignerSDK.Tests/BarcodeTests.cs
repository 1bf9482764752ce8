/*
 * Exercises the 1D and 2D barcode objects of LibApi. Each test starts a fresh layout with Sdk.New,
 * adds a barcode with SetBarcode1dData or SetBarcode2dData, then reads it back with the matching
 * getter. It checks the stored settings and the rectangle the SDK derives from the symbol rather
 * than from the size passed in. Failures are checked through a false return plus ResultErrorCode.
 * The serial test also reads the stored object straight from EditData2, following one shared
 * counter as InitSerial and TextSerialUpdate move it.
 */
using System.Drawing;
using LayoutDesignerSDK;
using Xunit;

namespace LayoutDesignerSDK.Tests
{
    public class BarcodeTests
    {
        /// <summary>
        /// Looks the object up by name through EditData2 and returns the data held in its 1D
        /// barcode part. The assert fails if no object has the name, and the casts throw if the
        /// name belongs to another kind of object.
        /// </summary>
        static string Stored1d(string item)
        {
            var obj = new object();
            Assert.True(EditData2.get_item_object(item, ref obj));
            return ((StructData.SOP_OBJECT_BARCODE_1D)((StructData.StorageObjectItem)obj).variable_data).BarcodeData;
        }

        // modules: the symbol's width in modules where the symbology fixes it, else 0.
        [Theory]
        [InlineData(LibApi.BARCODE1D_TYPE_UPCA, "01234567890", 95)]
        [InlineData(LibApi.BARCODE1D_TYPE_UPCE, "0123456", 51)]
        [InlineData(LibApi.BARCODE1D_TYPE_JAN13, "490123456789", 95)]
        [InlineData(LibApi.BARCODE1D_TYPE_JAN8, "4901234", 67)]
        [InlineData(LibApi.BARCODE1D_TYPE_CODE39, "ABC-123", 0)]
        [InlineData(LibApi.BARCODE1D_TYPE_ITF, "123456", 0)]
        [InlineData(LibApi.BARCODE1D_TYPE_CODABAR, "A1234B", 0)]
        [InlineData(LibApi.BARCODE1D_TYPE_CODE128, "Label 42", 0)]
        [InlineData(LibApi.BARCODE1D_TYPE_CODE93, "ABC-123", 0)]
        public void Barcode1dIsSizedFromTheSymbol(int type, string data, int modules)
        {
            LibApi api = Sdk.New();
            string item = "";
            // The requested width of 1 is replaced by the symbol's own width, so only X, Y and
            // Height of this rectangle are kept as given.
            Assert.True(api.SetBarcode1dData(ref item, new Rectangle(10, 20, 1, 60), data, LibApi.BARCODE_SOURCE_TEXT, type,
                LibApi.HRI_LOCATE_BOTTOM, LibApi.BAR_WIDTH2, LibApi.OBJECT_ANGLE0));
            // The first 1D barcode in a fresh layout is named BAR11.
            Assert.Equal("BAR11", item);
            Rectangle rect = default;
            string text = "";
            int source = -1, got_type = 0, hri = 0, width = 0, angle = -1;
            Assert.True(api.GetBarcode1dData(item, ref rect, ref text, ref source, ref got_type, ref hri, ref width, ref angle));
            // OBJECT_ANGLE0 comes back as the plain value 0, and the width comes back as the
            // BAR_WIDTH2 constant, not as a dot count.
            Assert.Equal((data, LibApi.BARCODE_SOURCE_TEXT, type, LibApi.HRI_LOCATE_BOTTOM, LibApi.BAR_WIDTH2, 0), (text, source, got_type, hri, width, angle));
            // BAR_WIDTH2 draws 2 dots a module on this printer family.
            Assert.Equal((10, 20, 60), (rect.X, rect.Y, rect.Height));
            // For fixed-width symbologies the width is exact. JAN13 has 95 modules, so at 2 dots a
            // module the object is 190 dots wide.
            if (modules > 0)
            {
                Assert.Equal(modules * 2, rect.Width);
            }
            // Variable-width symbologies have no fixed module count, so they are only checked for
            // an even width made of whole 2-dot modules.
            Assert.True(rect.Width > 40 && rect.Width % 2 == 0);
        }

        [Theory]
        [InlineData(LibApi.PRINTER_SK1_21, 2)]
        [InlineData(LibApi.PRINTER_SM1_21, 3)]
        public void BarWidthRoundTripsOnEachPrinterFamily(int printer, int dots)
        {
            // The printer passed to Sdk.New picks the printer family, and with it how many dots
            // BAR_WIDTH2 gives a module.
            LibApi api = Sdk.New(printer);
            string item = "";
            Assert.True(api.SetBarcode1dData(ref item, new Rectangle(0, 0, 1, 40), "490123456789", LibApi.BARCODE_SOURCE_TEXT,
                LibApi.BARCODE1D_TYPE_JAN13, LibApi.HRI_LOCATE_NONE, LibApi.BAR_WIDTH2, LibApi.OBJECT_ANGLE90));
            Rectangle rect = default;
            string text = "";
            int source = 0, type = 0, hri = 0, width = -1, angle = 0;
            Assert.True(api.GetBarcode1dData(item, ref rect, ref text, ref source, ref type, ref hri, ref width, ref angle));
            // The getter returns the width setting itself, whatever dot count it yields on this
            // printer.
            Assert.Equal(LibApi.BAR_WIDTH2, width);
            // Turned a quarter, the symbol's width becomes the object's height.
            Assert.Equal(new Rectangle(0, 0, 40, 95 * dots), rect);
        }

        [Fact]
        public void Barcode1dRejectsDataItsTypeCannotEncode()
        {
            LibApi api = Sdk.New();
            string item = "";
            // JAN13 cannot encode the letters in "ABC".
            Assert.False(api.SetBarcode1dData(ref item, new Rectangle(0, 0, 1, 40), "ABC", LibApi.BARCODE_SOURCE_TEXT,
                LibApi.BARCODE1D_TYPE_JAN13, LibApi.HRI_LOCATE_NONE, LibApi.BAR_WIDTH1, LibApi.OBJECT_ANGLE0));
            Assert.Equal(LibApi.ERROR_CODE_BARCODE_1D_OBJECT_SET, api.ResultErrorCode);
            // A bar width of 4 is refused for ITF with the same error code as unencodable data.
            Assert.False(api.SetBarcode1dData(ref item, new Rectangle(0, 0, 1, 40), "1234", LibApi.BARCODE_SOURCE_TEXT,
                LibApi.BARCODE1D_TYPE_ITF, LibApi.HRI_LOCATE_NONE, 4, LibApi.OBJECT_ANGLE0));
            Assert.Equal(LibApi.ERROR_CODE_BARCODE_1D_OBJECT_SET, api.ResultErrorCode);
        }

        // width and height: the symbol's size in modules.
        [Theory]
        [InlineData(LibApi.BARCODE2D_TYPE_QRCODE, "hello", LibApi.QRCODE_CELL_SIZE4, LibApi.QRCODE_ECC_M, 0, 0, 21, 21)]
        [InlineData(LibApi.BARCODE2D_TYPE_QRCODE, "hello", LibApi.QRCODE_CELL_SIZE2, LibApi.QRCODE_ECC_H, 3, 0, 29, 29)]
        [InlineData(LibApi.BARCODE2D_TYPE_MICRO_QRCODE, "12345", 3, LibApi.QRCODE_ECC_M, 2, 0, 13, 13)]
        [InlineData(LibApi.BARCODE2D_TYPE_PDF417, "hello", 2, LibApi.PDF417_ECC_0, 0, 0, 0, 0)]
        [InlineData(LibApi.BARCODE2D_TYPE_DATA_MATRIX, "hello", 3, 0, LibApi.DATAMATRIX_SYMBOL_SIZE18, 0, 18, 18)]
        [InlineData(LibApi.BARCODE2D_TYPE_MICRO_PDF417, "hello", 2, 0, 0, LibApi.MICRO_PDF417_COLUMNS_SIZE2, 55, 16)]
        [InlineData(LibApi.BARCODE2D_TYPE_MAXI_CODE, "hello", 2, 0, 0, 0, 30, 33)]
        public void Barcode2dIsSizedFromTheSymbol(int type, string data, int cell, int ecc, int symbol, int columns, int width, int height)
        {
            LibApi api = Sdk.New();
            string item = "";
            // The 1 by 1 size passed in is ignored: the object is sized as modules times `cell`
            // dots.
            Assert.True(api.SetBarcode2dData(ref item, new Rectangle(30, 40, 1, 1), data, LibApi.BARCODE_SOURCE_TEXT, type, cell, ecc, symbol, columns, LibApi.OBJECT_ANGLE0));
            // The first 2D barcode in a fresh layout is named BAR21.
            Assert.Equal("BAR21", item);
            Rectangle rect = default;
            string text = "";
            int source = -1, got_type = 0, got_cell = 0, got_ecc = -1, got_symbol = -1, got_columns = -1, angle = -1;
            Assert.True(api.GetBarcode2dData(item, ref rect, ref text, ref source, ref got_type, ref got_cell, ref got_ecc, ref got_symbol, ref got_columns, ref angle));
            Assert.Equal((data, LibApi.BARCODE_SOURCE_TEXT, type, cell, ecc, symbol, columns, 0), (text, source, got_type, got_cell, got_ecc, got_symbol, got_columns, angle));
            Assert.Equal((30, 40), (rect.X, rect.Y));
            // For example, QR "hello" at ECC M with cell 4 is 21 by 21 modules, giving 84 by 84
            // dots. Rows with 0, such as PDF417, only check that both sides are whole cells.
            if (width > 0)
            {
                Assert.Equal((width * cell, height * cell), (rect.Width, rect.Height));
            }
            Assert.True(rect.Width > 0 && rect.Width % cell == 0 && rect.Height % cell == 0);
        }

        [Fact]
        public void Barcode2dRejectsBadArguments()
        {
            LibApi api = Sdk.New();
            string item = "";
            // A QR cell size of 9 is refused.
            Assert.False(api.SetBarcode2dData(ref item, new Rectangle(0, 0, 1, 1), "hello", LibApi.BARCODE_SOURCE_TEXT, LibApi.BARCODE2D_TYPE_QRCODE, 9, LibApi.QRCODE_ECC_L, 0, 0, 0));
            Assert.Equal(LibApi.ERROR_CODE_BARCODE_2D_OBJECT_SET, api.ResultErrorCode);
            // Data Matrix symbol size 12 is refused.
            Assert.False(api.SetBarcode2dData(ref item, new Rectangle(0, 0, 1, 1), "hello", LibApi.BARCODE_SOURCE_TEXT, LibApi.BARCODE2D_TYPE_DATA_MATRIX, 2, 0, 12, 0, 0));
            Assert.Equal(LibApi.ERROR_CODE_BARCODE_2D_OBJECT_SET, api.ResultErrorCode);
            // Too much data for the smallest Data Matrix symbol.
            Assert.False(api.SetBarcode2dData(ref item, new Rectangle(0, 0, 1, 1), new string('7', 40), LibApi.BARCODE_SOURCE_TEXT, LibApi.BARCODE2D_TYPE_DATA_MATRIX, 2, 0, 10, 0, 0));
            Assert.Equal(LibApi.ERROR_CODE_BARCODE_2D_OBJECT_SET, api.ResultErrorCode);
        }

        [Fact]
        public void SerialBarcodeCountsWithTheSerials()
        {
            LibApi api = Sdk.New();
            // One counter for barcode objects: it counts down by 2 from 9, is formatted as "0000",
            // and has 3 as its lower limit, as the steps below trace.
            Assert.True(api.SetSerialNumber(LibApi.OBJECT_TYPE_BARCODE, LibApi.SERIAL_TYPE_DECIMAL, LibApi.SERIAL_NUMBER_DEC, 1, 2, "0000", 9, 3));
            string bar1 = "", bar2 = "";
            Assert.True(api.SetBarcode1dData(ref bar1, new Rectangle(0, 0, 1, 40), "", LibApi.BARCODE_SOURCE_SERIAL,
                LibApi.BARCODE1D_TYPE_CODE128, LibApi.HRI_LOCATE_NONE, LibApi.BAR_WIDTH1, LibApi.OBJECT_ANGLE0));
            Assert.True(api.SetBarcode2dData(ref bar2, new Rectangle(0, 50, 1, 1), "", LibApi.BARCODE_SOURCE_SERIAL,
                LibApi.BARCODE2D_TYPE_QRCODE, 2, LibApi.QRCODE_ECC_L, 0, 0, 0));
            // Before InitSerial, the stored data is the format text itself.
            Assert.Equal("0000", Stored1d(bar1));
            Assert.True(api.InitSerial());
            // InitSerial loads the initial value 9, padded to the format's four digits.
            Assert.Equal("0009", Stored1d(bar1));
            EditData2.TextSerialUpdate();
            EditData2.TextSerialUpdate();
            // Two updates count down 9, 7, 5.
            Assert.Equal("0005", Stored1d(bar1));
            // Counting down below the lower limit starts again from the initial value.
            EditData2.TextSerialUpdate();
            Assert.Equal("0003", Stored1d(bar1));
            EditData2.TextSerialUpdate();
            // The next step would give 1, which is below the limit 3, so the count restarts at 9.
            Assert.Equal("0009", Stored1d(bar1));

            Rectangle rect = default;
            string text = "";
            int source = -1, type = 0, cell = 0, ecc = 0, symbol = 0, columns = 0, angle = 0;
            // The 2D barcode with a serial source reads the same counter, so 1D and 2D barcodes
            // share one count.
            Assert.True(api.GetBarcode2dData(bar2, ref rect, ref text, ref source, ref type, ref cell, ref ecc, ref symbol, ref columns, ref angle));
            Assert.Equal((LibApi.BARCODE_SOURCE_SERIAL, "0009"), (source, text));
        }
    }
}
