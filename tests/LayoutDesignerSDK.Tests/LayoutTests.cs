/*
 * Covers layout-level LibApi calls: the API version, resetting and creating pages, adding,
 * changing, reading and deleting objects of each kind, date and serial settings, and saving and
 * loading layout files. Each test starts from Sdk.New. A Set call given an empty name adds an
 * object and writes back its generated name, while one given an existing name changes that object.
 * Errors come back as false plus ResultErrorCode, and the Objects helper lists names in layout
 * order.
 */
using System;
using System.Drawing;
using System.IO;
using LayoutDesignerSDK;
using Xunit;

namespace LayoutDesignerSDK.Tests
{
    public class LayoutTests
    {
        /// <summary>
        /// Asks for up to 32 names and trims the array to the count returned. A failed call, such
        /// as on an empty layout, gives an empty array.
        /// </summary>
        static string[] Objects(LibApi api)
        {
            string[] names = new string[32];
            int count = 0;
            if (!api.GetObjectList(ref names, ref count))
            {
                return new string[0];
            }
            Array.Resize(ref names, count);
            return names;
        }

        [Fact]
        public void ApiVersion()
        {
            string sdk = "", engine = "";
            Assert.True(new LibApi().GetApiVersion(ref sdk, ref engine));
            Assert.Equal((DefineData.SDK_VERSION_NUMBER, DefineData.VERSION_NUMBER), (sdk, engine));
        }

        [Fact]
        public void InitSdkEmptiesTheLayout()
        {
            LibApi api = Sdk.New();
            Sdk.AddText(api, "A");
            Assert.True(api.InitSdk());
            Assert.Empty(Objects(api));
            // Listing an empty layout counts as a failure with its own error code.
            Assert.Equal(LibApi.ERROR_CODE_OBJECT_LIST_GET, api.ResultErrorCode);
        }

        [Theory]
        [InlineData(LibApi.PRINTER_SK5_31, 384, 240)]
        [InlineData(LibApi.PRINTER_SK1_21, 7, 240)]
        [InlineData(LibApi.PRINTER_SK1_21, 833, 240)]
        [InlineData(LibApi.PRINTER_SK1_21, 384, 2001)]
        public void NewSopFileRejectsABadPage(int printer, int width, int height)
        {
            LibApi api = Sdk.New();
            // SK5_31 is refused even at 384 by 240, and SK1_21 is refused for widths 7 and 833 and
            // for height 2001.
            Assert.False(api.NewSopFile(printer, width, height, 0, 0));
            Assert.Equal(LibApi.ERROR_CODE_PAPER_SETTING, api.ResultErrorCode);
        }

        [Fact]
        public void NewSopFileSetsThePage()
        {
            LibApi api = Sdk.New();
            Assert.True(api.NewSopFile(LibApi.PRINTER_SM2_41, 200, 100, 5, 6));
            // The printer, size and margins land in the global header, with the margins given top
            // first, then left.
            Assert.Equal((11u, 200u, 100u, 5u, 6u), (GlobalData.HeaderInfo.Printer, GlobalData.HeaderInfo.PageWidth,
                GlobalData.HeaderInfo.PageHeight, GlobalData.HeaderInfo.MarginTop, GlobalData.HeaderInfo.MarginLeft));
            // The edit image is created at the page size.
            Assert.Equal((200, 100), ((int)GlobalData.EditInfo.edit_image.Size.Width, (int)GlobalData.EditInfo.edit_image.Size.Height));
        }

        [Fact]
        public void LineAddChangeAndGet()
        {
            LibApi api = Sdk.New();
            string item = "";
            Assert.True(api.SetLineData(ref item, new Point(10, 20), new Point(110, 20), LibApi.LINE_WIDTH_3DOT, LibApi.LINE_TYPE_DASH, LibApi.OBJECT_ANGLE0));
            Assert.Equal("LINE1", item);
            // A quarter turn turns the end about the start.
            Assert.True(api.SetLineData(ref item, new Point(10, 20), new Point(110, 20), LibApi.LINE_WIDTH_4DOT, LibApi.LINE_TYPE_DOT, LibApi.OBJECT_ANGLE90));
            // The same name comes back, so this call changed LINE1 instead of adding a line.
            Assert.Equal("LINE1", item);
            Point st = default, ed = default;
            int width = 0, type = 0, angle = 0;
            Assert.True(api.GetLineData("LINE1", ref st, ref ed, ref width, ref type, ref angle));
            // The end (110,20) is 100 dots right of the start; turned a quarter about (10,20), it
            // lands at (10,120).
            Assert.Equal((new Point(10, 20), new Point(10, 120), 4, LibApi.LINE_TYPE_DOT, LibApi.OBJECT_ANGLE90), (st, ed, width, type, angle));
            Assert.Equal(new[] { "LINE1" }, Objects(api));
        }

        [Theory]
        [InlineData(11, LibApi.LINE_TYPE_SOLID, LibApi.OBJECT_ANGLE0)]
        [InlineData(1, 5, LibApi.OBJECT_ANGLE0)]
        [InlineData(1, LibApi.LINE_TYPE_SOLID, 4)]
        public void LineRejectsBadArguments(int width, int type, int angle)
        {
            LibApi api = Sdk.New();
            string item = "";
            // Each row has one bad value (width 11, type 5 or angle 4), and a refused call adds
            // nothing.
            Assert.False(api.SetLineData(ref item, new Point(0, 0), new Point(5, 5), width, type, angle));
            Assert.Equal(LibApi.ERROR_CODE_LINE_OBJECT_SET, api.ResultErrorCode);
            Assert.Empty(Objects(api));
        }

        [Fact]
        public void RectAddChangeAndGet()
        {
            LibApi api = Sdk.New();
            string item = "";
            Assert.True(api.SetRectData(ref item, new Rectangle(5, 6, 100, 40), LibApi.LINE_WIDTH_2DOT, LibApi.LINE_TYPE_SOLID, LibApi.OBJECT_ANGLE0));
            Assert.Equal("RECT1", item);
            // The item now holds RECT1, so this changes the rectangle.
            Assert.True(api.SetRectData(ref item, new Rectangle(7, 8, 100, 40), LibApi.LINE_WIDTH_5DOT, LibApi.LINE_TYPE_2DOT_CHAIN, LibApi.OBJECT_ANGLE270));
            Rectangle rect = default;
            int width = 0, type = 0, angle = 0;
            Assert.True(api.GetRectData("RECT1", ref rect, ref width, ref type, ref angle));
            // The 270 turn swaps 100 by 40 into 40 by 100, and the corner stays at (7,8).
            Assert.Equal((new Rectangle(7, 8, 40, 100), 5, LibApi.LINE_TYPE_2DOT_CHAIN, LibApi.OBJECT_ANGLE270), (rect, width, type, angle));

            // A line width of 0 is refused.
            Assert.False(api.SetRectData(ref item, rect, 0, LibApi.LINE_TYPE_SOLID, LibApi.OBJECT_ANGLE0));
            Assert.Equal(LibApi.ERROR_CODE_RECT_OBJECT_SET, api.ResultErrorCode);
            // No RECT2 exists.
            Assert.False(api.GetRectData("RECT2", ref rect, ref width, ref type, ref angle));
            Assert.Equal(LibApi.ERROR_CODE_RECT_OBJECT_GET, api.ResultErrorCode);
        }

        [Fact]
        public void FillAddChangeAndGet()
        {
            LibApi api = Sdk.New();
            string item = "";
            Assert.True(api.SetFillData(ref item, new Rectangle(1, 2, 30, 40), LibApi.FILL_COLOR_BLACK, LibApi.OBJECT_ANGLE0));
            Assert.Equal("FILL1", item);
            // A half turn leaves the size at 30 by 40.
            Assert.True(api.SetFillData(ref item, new Rectangle(1, 2, 30, 40), LibApi.FILL_COLOR_INVERSION, LibApi.OBJECT_ANGLE180));
            Rectangle rect = default;
            int color = 0, angle = 0;
            // An empty name still finds the only fill in this layout.
            Assert.True(api.GetFillData("", ref rect, ref color, ref angle));
            Assert.Equal((new Rectangle(1, 2, 30, 40), LibApi.FILL_COLOR_INVERSION, LibApi.OBJECT_ANGLE180), (rect, color, angle));

            item = "";
            // With the name cleared, a successful call would add a new fill; colour 3 is refused
            // instead.
            Assert.False(api.SetFillData(ref item, rect, 3, LibApi.OBJECT_ANGLE0));
            Assert.Equal(LibApi.ERROR_CODE_FILL_OBJECT_SET, api.ResultErrorCode);
        }

        [Fact]
        public void TextAddChangeAndGet()
        {
            LibApi api = Sdk.New();
            string item = Sdk.AddText(api, "Hello");
            Assert.Equal("TEXT1", item);
            // The item holds TEXT1, so every setting is replaced.
            Assert.True(api.SetTextData(ref item, new Rectangle(3, 4, 80, 20), "World", LibApi.TEXT_SOURCE_TEXT, "DejaVu Serif", 14,
                LibApi.TEXT_BOLD_ENABLE, LibApi.TEXT_ITALIC_ENABLE, LibApi.TEXT_UNDERLINE_ENABLE, LibApi.TEXT_STRIKEOUT_ENABLE,
                LibApi.CHARACTER_SET_JAPAN, LibApi.TEXT_ALIGN_RIGHT, LibApi.TEXT_AUTO_SIZE_DISABLE, LibApi.OBJECT_ANGLE90));
            Rectangle rect = default;
            string text = "", font = "";
            int source = -1, point = 0, bold = 0, italic = 0, under = 0, strike = 0, charset = 0, align = 0, angle = 0;
            bool auto = true;
            Assert.True(api.GetTextData("TEXT1", ref rect, ref text, ref source, ref font, ref point, ref bold, ref italic, ref under, ref strike, ref charset, ref align, ref auto, ref angle));
            // Each enabled style flag comes back as 1.
            Assert.Equal(("World", LibApi.TEXT_SOURCE_TEXT, "DejaVu Serif", 14, 1, 1, 1, 1), (text, source, font, point, bold, italic, under, strike));
            // The quarter turn swaps 80 by 20 into 20 by 80.
            Assert.Equal((LibApi.CHARACTER_SET_JAPAN, LibApi.TEXT_ALIGN_RIGHT, false, LibApi.OBJECT_ANGLE90, new Rectangle(3, 4, 20, 80)), (charset, align, auto, angle, rect));

            // Text source 3 is refused.
            Assert.False(api.SetTextData(ref item, rect, "x", 3, "DejaVu Sans", 12, 0, 0, 0, 0, 0, 0, false, 0));
            Assert.Equal(LibApi.ERROR_CODE_TEXT_OBJECT_SET, api.ResultErrorCode);
            // Character set 1 is refused.
            Assert.False(api.SetTextData(ref item, rect, "x", 0, "DejaVu Sans", 12, 0, 0, 0, 0, 1, 0, false, 0));
            Assert.Equal(LibApi.ERROR_CODE_TEXT_OBJECT_SET, api.ResultErrorCode);
        }

        [Fact]
        public void DateTextShowsTheSetDate()
        {
            LibApi api = Sdk.New();
            // Date format TYPE07 with an offset of 2 months, which text added afterwards with a
            // date source uses.
            Assert.True(api.SetDateTime(LibApi.SELECT_TYPE_DATE, LibApi.DATE_FORMAT_TYPE07, LibApi.OFFSET_TYPE_MONTH, 2));
            string item = Sdk.AddText(api, "", LibApi.TEXT_SOURCE_DATE);
            // TYPE07 renders as yyyy-MM-dd, as the expected string shows.
            Assert.Equal(DateTime.Now.AddMonths(2).ToString("yyyy-MM-dd"), Sdk.StoredText(item));

            Rectangle rect = default;
            string text = "unchanged", font = "";
            int source = -1, point = 0, bold = 0, italic = 0, under = 0, strike = 0, charset = 0, align = 0, angle = 0;
            bool auto = false;
            Assert.True(api.GetTextData(item, ref rect, ref text, ref source, ref font, ref point, ref bold, ref italic, ref under, ref strike, ref charset, ref align, ref auto, ref angle));
            // For a date source, the getter reports the source but leaves the text argument as it
            // was passed.
            Assert.Equal((LibApi.TEXT_SOURCE_DATE, "unchanged"), (source, text));
        }

        [Theory]
        [InlineData(2, LibApi.DATE_FORMAT_TYPE01, LibApi.OFFSET_TYPE_DAY, 0)]
        [InlineData(LibApi.SELECT_TYPE_DATE, 25, LibApi.OFFSET_TYPE_DAY, 0)]
        [InlineData(LibApi.SELECT_TYPE_DATE, LibApi.DATE_FORMAT_TYPE01, LibApi.OFFSET_TYPE_DAY, 31)]
        [InlineData(LibApi.SELECT_TYPE_DATE, LibApi.DATE_FORMAT_TYPE01, LibApi.OFFSET_TYPE_MONTH, 12)]
        [InlineData(LibApi.SELECT_TYPE_DATE, LibApi.DATE_FORMAT_TYPE01, LibApi.OFFSET_TYPE_YEAR, 99)]
        [InlineData(LibApi.SELECT_TYPE_DATE, LibApi.DATE_FORMAT_TYPE01, 3, 0)]
        [InlineData(LibApi.SELECT_TYPE_TIME, 20, 0, 0)]
        public void SetDateTimeRejectsBadArguments(int select, int format, int offset1, int offset2)
        {
            LibApi api = Sdk.New();
            // Each row has one value the call refuses, such as a day offset of 31, a month offset
            // of 12 or a year offset of 99.
            Assert.False(api.SetDateTime(select, format, offset1, offset2));
            Assert.Equal(LibApi.ERROR_CODE_DATE_TIME_SET, api.ResultErrorCode);
        }

        [Fact]
        public void EnglishRejectsAJapaneseOnlyFormat()
        {
            LibApi api = Sdk.New();
            // Debug_Language is a static global, so it is put back in the finally block for the
            // tests that follow.
            GlobalData.Debug_Language = "ENGLISH";
            try
            {
                // In English, TYPE08 is accepted and TYPE09 is refused.
                Assert.True(api.SetDateTime(LibApi.SELECT_TYPE_DATE, LibApi.DATE_FORMAT_TYPE08, LibApi.OFFSET_TYPE_DAY, 0));
                Assert.False(api.SetDateTime(LibApi.SELECT_TYPE_DATE, LibApi.DATE_FORMAT_TYPE09, LibApi.OFFSET_TYPE_DAY, 0));
                Assert.Equal(LibApi.ERROR_CODE_DATE_TIME_SET, api.ResultErrorCode);
            }
            finally
            {
                GlobalData.Debug_Language = "";
            }
        }

        [Fact]
        public void SerialTextCountsAndRestarts()
        {
            LibApi api = Sdk.New();
            // Counts up by 5 from 10, formatted as "0000", with 18 as the maximum.
            Assert.True(api.SetSerialNumber(LibApi.OBJECT_TYPE_TEXT, LibApi.SERIAL_TYPE_DECIMAL, LibApi.SERIAL_NUMBER_INC, 1, 5, "0000", 10, 18));
            string item = Sdk.AddText(api, "", LibApi.TEXT_SOURCE_SERIAL);
            Assert.Equal("0000", Sdk.StoredText(item));
            Assert.True(api.InitSerial());
            Assert.Equal("0010", Sdk.StoredText(item));
            EditData2.TextSerialUpdate();
            // 10 plus 5 gives 15.
            Assert.Equal("0015", Sdk.StoredText(item));
            // Past the maximum the count starts again at the initial value.
            EditData2.TextSerialUpdate();
            // 15 plus 5 would be 20, which is past 18.
            Assert.Equal("0010", Sdk.StoredText(item));

            // Counting down below the lower limit starts again at the initial value too.
            Assert.True(api.SetSerialNumber(LibApi.OBJECT_TYPE_TEXT, LibApi.SERIAL_TYPE_DECIMAL, LibApi.SERIAL_NUMBER_DEC, 1, 1, "0", 1, 0));
            string down = Sdk.AddText(api, "", LibApi.TEXT_SOURCE_SERIAL);
            Assert.True(api.InitSerial());
            EditData2.TextSerialUpdate();
            // 1 minus 1 gives 0, which is still at the lower limit.
            Assert.Equal("0", Sdk.StoredText(down));
            EditData2.TextSerialUpdate();
            // 0 minus 1 is below 0, so the count goes back to 1.
            Assert.Equal("1", Sdk.StoredText(down));

            // Object type 2 is refused.
            Assert.False(api.SetSerialNumber(2, LibApi.SERIAL_TYPE_DECIMAL, LibApi.SERIAL_NUMBER_INC, 1, 1, "", 0, 0));
            Assert.Equal(LibApi.ERROR_CODE_SERIAL_SET, api.ResultErrorCode);
            // Count direction 2 is refused.
            Assert.False(api.SetSerialNumber(LibApi.OBJECT_TYPE_TEXT, LibApi.SERIAL_TYPE_DECIMAL, 2, 1, 1, "", 0, 0));
        }

        [Fact]
        public void PrinterTextIsSizedFromThePrinterFont()
        {
            LibApi api = Sdk.New();
            string item = "";
            Assert.True(api.SetPTextData(ref item, new Rectangle(4, 5, 1, 1), "AB", LibApi.TEXT_SOURCE_TEXT, LibApi.PTEXT_FONTA,
                LibApi.TEXT_BOLD_DISABLE, LibApi.TEXT_ITALIC_ENABLE, LibApi.TEXT_UNDERLINE_DISABLE, LibApi.PTEXT_ZOOM_SIZE2, LibApi.PTEXT_ZOOM_SIZE1, LibApi.OBJECT_ANGLE0));
            Assert.Equal("PTEXT1", item);
            // Same name again, so PTEXT1 is changed, not duplicated.
            Assert.True(api.SetPTextData(ref item, new Rectangle(4, 5, 1, 1), "ABC", LibApi.TEXT_SOURCE_TEXT, LibApi.PTEXT_FONTB,
                LibApi.TEXT_BOLD_ENABLE, LibApi.TEXT_ITALIC_DISABLE, LibApi.TEXT_UNDERLINE_ENABLE, LibApi.PTEXT_ZOOM_SIZE1, LibApi.PTEXT_ZOOM_SIZE2, LibApi.OBJECT_ANGLE90));
            Rectangle rect = default;
            string text = "";
            int source = -1, font = 0, bold = 0, italic = 0, under = 0, wide = 0, high = 0, angle = 0;
            Assert.True(api.GetPTextData(item, ref rect, ref text, ref source, ref font, ref bold, ref italic, ref under, ref wide, ref high, ref angle));
            // Font B "ABC": 3 cells of 8 dots plus 3 for bold, 56 dots high at height zoom 2, turned.
            Assert.Equal(("ABC", LibApi.PTEXT_FONTB, 1, 0, 1, 1, 2, LibApi.OBJECT_ANGLE90), (text, font, bold, italic, under, wide, high, angle));
            // After the quarter turn, the 56-dot height becomes the width and the 27-dot width
            // becomes the height.
            Assert.Equal(new Rectangle(4, 5, 56, 27), rect);

            // A width zoom of 9 is refused.
            Assert.False(api.SetPTextData(ref item, rect, "A", 0, LibApi.PTEXT_FONTA, 0, 0, 0, 9, 1, 0));
            Assert.Equal(LibApi.ERROR_CODE_PTEXT_OBJECT_SET, api.ResultErrorCode);

            // Half-width katakana are single bytes in Shift_JIS: 3 cells of 12 dots, drawn too.
            item = "";
            Assert.True(api.SetPTextData(ref item, new Rectangle(4, 40, 1, 1), "ｱｲｳ", LibApi.TEXT_SOURCE_TEXT, LibApi.PTEXT_FONTA,
                0, 0, 0, LibApi.PTEXT_ZOOM_SIZE1, LibApi.PTEXT_ZOOM_SIZE1, LibApi.OBJECT_ANGLE0));
            Assert.True(api.GetPTextData(item, ref rect, ref text, ref source, ref font, ref bold, ref italic, ref under, ref wide, ref high, ref angle));
            // Three 12-dot cells give 36 dots wide, by 28 high, with no zoom or turn.
            Assert.Equal(new Rectangle(4, 40, 36, 28), rect);
            // The preview must also draw these characters without failing.
            Assert.True(api.PreviewSopFile(Sdk.Temp("katakana.png")));
        }

        [Fact]
        public void MacroAddChangeAndGet()
        {
            LibApi api = Sdk.New();
            string item = "";
            // The first array holds start commands, the second end commands.
            Assert.True(api.SetMacroData(ref item, new[] { "FEED,10", "FULL_CUT" }, new[] { "PRT_INIT" }));
            Assert.Equal("MACRO1", item);
            // The empty entry ends the start list, so "REG END,1" after it is dropped, as the
            // read-back shows.
            Assert.True(api.SetMacroData(ref item, new[] { "PRT_DENSITY,3", "FEED,200", "", "REG END,1" }, new[] { "BACK_FEED,16" }));
            string[] start = null, end = null;
            Assert.True(api.GetMacroData("MACRO1", ref start, ref end));
            Assert.Equal(new[] { "PRT_DENSITY,3", "FEED,200" }, start);
            Assert.Equal(new[] { "BACK_FEED,16" }, end);
            Assert.Equal(new[] { "MACRO1" }, Objects(api));

            // An unknown command word is refused.
            Assert.False(api.SetMacroData(ref item, new[] { "JUMP" }, new string[0]));
            Assert.Equal(LibApi.ERROR_CODE_MACRO_OBJECT_SET, api.ResultErrorCode);
            // A non-numeric argument is refused.
            Assert.False(api.SetMacroData(ref item, new[] { "FEED,x" }, new string[0]));
            Assert.Equal(LibApi.ERROR_CODE_MACRO_OBJECT_SET, api.ResultErrorCode);
            Assert.False(api.GetMacroData("MACRO2", ref start, ref end));
            Assert.Equal(LibApi.ERROR_CODE_MACRO_OBJECT_GET, api.ResultErrorCode);
        }

        [Fact]
        public void DeleteRemovesTheObjectAndFreesItsName()
        {
            LibApi api = Sdk.New();
            Sdk.AddText(api, "A");
            Sdk.AddText(api, "B");
            // Deleting TEXT1 leaves TEXT2 alone, and the next text takes the lowest free number,
            // TEXT1 again.
            Assert.True(api.DelObjectData("TEXT1"));
            Assert.Equal(new[] { "TEXT2" }, Objects(api));
            Assert.Equal("TEXT1", Sdk.AddText(api, "C"));

            // No TEXT9 exists.
            Assert.False(api.DelObjectData("TEXT9"));
            Assert.Equal(LibApi.ERROR_CODE_OBJECT_DATA_DEL, api.ResultErrorCode);
            // A name that no object has is not changed either.
            string line = "LINE1";
            Assert.False(api.SetLineData(ref line, new Point(0, 0), new Point(5, 5), LibApi.LINE_WIDTH_1DOT, LibApi.LINE_TYPE_SOLID, LibApi.OBJECT_ANGLE0));
            Assert.Equal(LibApi.ERROR_CODE_LINE_OBJECT_SET, api.ResultErrorCode);
        }

        [Fact]
        public void SaveAndLoadGiveBackTheLayout()
        {
            // Built for SM3_21 so the loaded header can be checked for that printer.
            LibApi api = Sdk.New(LibApi.PRINTER_SM3_21);
            string line = "", fill = "", macro = "";
            Assert.True(api.SetSerialNumber(LibApi.OBJECT_TYPE_TEXT, LibApi.SERIAL_TYPE_DECIMAL, LibApi.SERIAL_NUMBER_INC, 1, 1, "000", 1, 999));
            string serial = Sdk.AddText(api, "", LibApi.TEXT_SOURCE_SERIAL);
            string text = Sdk.AddText(api, "Keep");
            Assert.True(api.SetLineData(ref line, new Point(1, 2), new Point(30, 2), 2, 0, 0));
            Assert.True(api.SetFillData(ref fill, new Rectangle(0, 0, 9, 9), LibApi.FILL_COLOR_WHITE, 0));
            Assert.True(api.SetMacroData(ref macro, new[] { "FEED,5" }, new[] { "FULL_CUT" }));
            // Deleting and changing before saving checks that the file holds the layout's current
            // state.
            Assert.True(api.DelObjectData(text));
            Assert.True(api.SetLineData(ref line, new Point(1, 2), new Point(40, 2), 3, 0, 0));
            // One serial step before saving; after loading, the text reads "001".
            EditData2.TextSerialUpdate();
            // A snapshot of the objects in order, compared field by field after the round trip.
            var expected = GlobalData.ObjectViewList.ToArray();

            string file = Sdk.Temp("layout.sop");
            Assert.True(api.SaveSopFile(file));
            // InitSdk empties the layout, so loaded objects can only come from the file.
            Assert.True(api.InitSdk());
            int size = 0;
            Assert.True(api.LoadSopFile(file, ref size));
            // size reports the bytes read, which is the whole file.
            Assert.Equal(new FileInfo(file).Length, size);
            Assert.Equal((uint)LibApi.PRINTER_SM3_21, GlobalData.HeaderInfo.Printer);
            // The "Keep" text was deleted, so the order is serial, line, fill, macro.
            Assert.Equal(new[] { serial, "LINE1", "FILL1", "MACRO1" }, Objects(api));
            Assert.Equal("001", Sdk.StoredText(serial));
            for (int i = 0; i < expected.Length; i++)
            {
                var want = (StructData.StorageObjectItem)expected[i];
                var got = (StructData.StorageObjectItem)GlobalData.ObjectViewList[i];
                Assert.Equal(want.header_data, got.header_data);
                // Macros are compared through their command lists from GetMacroData; the other
                // kinds by whole-value equality of their variable part.
                if (want.variable_data is StructData.SOP_OBJECT_MACRO)
                {
                    string[] start = null, end = null;
                    Assert.True(api.GetMacroData("MACRO1", ref start, ref end));
                    Assert.Equal(new[] { "FEED,5" }, start);
                    Assert.Equal(new[] { "FULL_CUT" }, end);
                }
                else
                {
                    Assert.Equal(want.variable_data, got.variable_data);
                }
            }
        }

        [Fact]
        public void LoadRejectsAMissingOrForeignFile()
        {
            LibApi api = Sdk.New();
            int size = 5;
            // The file does not exist.
            Assert.False(api.LoadSopFile(Sdk.Temp("missing.sop"), ref size));
            Assert.Equal(LibApi.ERROR_CODE_FILE_READ, api.ResultErrorCode);

            string file = Sdk.Temp("foreign.sop");
            // A file of 200 zero bytes is not read as a layout.
            File.WriteAllBytes(file, new byte[200]);
            Assert.False(api.LoadSopFile(file, ref size));
            Assert.Equal(LibApi.ERROR_CODE_FILE_READ, api.ResultErrorCode);

            // A layout file cut off inside its objects.
            Sdk.AddText(api, "Cut");
            Assert.True(api.SaveSopFile(file));
            // Keeps only the first 150 bytes of a saved layout.
            File.WriteAllBytes(file, File.ReadAllBytes(file)[..150]);
            Assert.False(api.LoadSopFile(file, ref size));
            Assert.Equal(LibApi.ERROR_CODE_FILE_READ, api.ResultErrorCode);
        }
    }
}
