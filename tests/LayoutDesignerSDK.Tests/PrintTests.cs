using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LayoutDesignerSDK;
using Xunit;

namespace LayoutDesignerSDK.Tests
{
    /// <summary>
    /// The printer stand-in on a free port of this machine, writing to a file of its own.
    /// </summary>
    sealed class StandIn : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly string File = Sdk.Temp("printer-" + Guid.NewGuid() + ".bin");

        public StandIn()
        {
            listener.Start();
            // Serving runs on a pool thread so the test thread stays free to make the print call
            // that connects to this listener.
            Task.Run(() => PrinterStandIn.Printer.Serve(listener, File));
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        /// <summary>
        /// An empty array stands in when nothing was written, so Expect fails on content rather
        /// than on a missing file.
        /// </summary>
        public byte[] Received => System.IO.File.Exists(File) ? System.IO.File.ReadAllBytes(File) : new byte[0];

        public void Dispose()
        {
            // Stopping the listener is the only cleanup; the capture file is left in place.
            listener.Stop();
        }
    }

    public class PrintTests
    {
        /// <summary>
        /// Writes layout2.ini, which InitSdk reads, for the length of one test.
        /// </summary>
        static IDisposable Ini(string text)
        {
            // The file goes into Sdk.Documents under DefineData.INI_FILE_NAME, so it is removed on
            // dispose whatever the test wrote.
            string file = Path.Combine(Sdk.Documents, DefineData.INI_FILE_NAME);
            File.WriteAllText(file, text);
            return new Removal(file);
        }

        sealed class Removal : IDisposable
        {
            readonly string file;
            public Removal(string file) { this.file = file; }
            public void Dispose() { File.Delete(file); }
        }

        static void Expect(byte[] data, ref int pos, params byte[] want)
        {
            // Skip and Take cut short at the end of the data, so a capture that ends early gives a
            // shorter array and a failed comparison instead of an index error.
            Assert.Equal(want, data.Skip(pos).Take(want.Length).ToArray());
            // The position advances only after a match, so the next Expect continues from the
            // first byte after this command.
            pos += want.Length;
        }

        /// <summary>
        /// Decodes the raster commands at pos (GS v 0 as they are, GS v 1 run-length) into rows.
        /// </summary>
        static List<byte[]> Rows(byte[] data, ref int pos)
        {
            var rows = new List<byte[]>();
            // Decoding stops at the first byte that does not begin an 8-byte raster header,
            // leaving pos on that byte for the next Expect.
            while (pos + 8 <= data.Length && data[pos] == 0x1D && data[pos + 1] == 0x76)
            {
                // The third byte tells the two forms apart: 0x31 marks the run-length form, and
                // anything else is read as raw bytes.
                bool packed = data[pos + 2] == 0x31;
                // Bytes 4–5 hold the row width in bytes and bytes 6–7 the row count, each low byte
                // first; a block holds x * y bytes.
                int x = data[pos + 4] | data[pos + 5] << 8, y = data[pos + 6] | data[pos + 7] << 8;
                pos += 8;
                byte[] block = new byte[x * y];
                for (int n = 0; n < block.Length;)
                {
                    // In the raw form head is always 0, so the loop copies one byte per pass.
                    int head = packed ? (sbyte)data[pos++] : 0;
                    // A head of 0 or more means head + 1 literal bytes follow; a head of 2 copies
                    // the next 3 bytes.
                    if (head >= 0)
                    {
                        Array.Copy(data, pos, block, n, head + 1);
                        pos += head + 1;
                        n += head + 1;
                    }
                    else
                    {
                        // A negative head repeats the next byte 1 - head times: 0xFE reads as -2
                        // and fills 3 bytes with a single data byte.
                        block.AsSpan(n, 1 - head).Fill(data[pos++]);
                        n += 1 - head;
                    }
                }
                for (int r = 0; r < y; r++)
                {
                    // The block is split into y rows of x bytes, so blocks sent one after another
                    // join into a single list of rows.
                    rows.Add(block.Skip(r * x).Take(x).ToArray());
                }
            }
            return rows;
        }

        /// <summary>
        /// print_image as the printer gets it: a set bit a black dot.
        /// </summary>
        static List<byte[]> PrintRows()
        {
            // The page is compared as 240 rows of 48 bytes.
            byte[] bits = new byte[48 * 240];
            ViewData.GetBitmap(GlobalData.EditInfo.print_image, 48, ref bits);
            // Each byte is complemented so that the expected rows use the same bit sense as the
            // printer data.
            return Enumerable.Range(0, 240).Select(r => bits.Skip(r * 48).Take(48).Select(b => (byte)~b).ToArray()).ToList();
        }

        /// <summary>
        /// A black fill, a serial-numbered printer-font text at (120, 30) and a document macro
        /// that feeds 10 before the page and cuts after it.
        /// </summary>
        internal static LibApi Label(int printer)
        {
            // The serial runs from 1 to 9999 in steps of 1 and is formatted with "0000", so the
            // first copy prints "0001" and the second "0002".
            LibApi api = Sdk.New(printer);
            string fill = "", ptext = "", macro = "";
            Assert.True(api.SetFillData(ref fill, new Rectangle(0, 0, 100, 50), LibApi.FILL_COLOR_BLACK, 0));
            Assert.True(api.SetSerialNumber(LibApi.OBJECT_TYPE_TEXT, LibApi.SERIAL_TYPE_DECIMAL, LibApi.SERIAL_NUMBER_INC, 1, 1, "0000", 1, 9999));
            Assert.True(api.SetPTextData(ref ptext, new Rectangle(120, 30, 1, 1), "", LibApi.TEXT_SOURCE_SERIAL, LibApi.PTEXT_FONTB, 1, 0, 1, 2, 1, 0));
            Assert.True(api.SetMacroData(ref macro, new[] { "FEED,10" }, new[] { "FULL_CUT" }));
            // InitSerial comes after the objects are set, so printing starts from the first serial
            // value.
            Assert.True(api.InitSerial());
            return api;
        }

        static byte[] PrinterText(string serial)
        {
            // At (120, 30 + 27), font B, width zoom 2, bold, underline, no italic.
            return new byte[] { 0x1B, 0x24, 120, 0, 0x1D, 0x24, 57, 0, 0x1B, 0x4D, 1, 0x1D, 0x21, 0x10, 0x1B, 0x45, 1, 0x1B, 0x2D, 1, 0x1B, 0x34, 0 }
                .Concat(Encoding.ASCII.GetBytes(serial)).ToArray();
        }

        [Fact]
        public void WlanPrintSendsEachCopyWithTheNextSerial()
        {
            LibApi api = Label(LibApi.PRINTER_SK1_21);
            using (var printer = new StandIn())
            {
                // Two copies are asked for, and the loop below expects the whole page sequence
                // twice, with the serial advanced by one.
                Assert.True(api.WLANPrintSopFile("127.0.0.1", printer.Port, 2));
                byte[] sent = printer.Received;
                int pos = 0;
                foreach (string serial in new[] { "0001", "0002" })
                {
                    // The document macro's FEED,10 comes first, ahead of each copy's page header.
                    Expect(sent, ref pos, 0x1B, 0x4A, 0x0A);
                    Expect(sent, ref pos, 0x1B, 0x4C, 0x1B, 0x57, 0, 0, 0, 0, 0x80, 0x01, 0xF0, 0x00, 0x1B, 0x54, 0x00);
                    // The byte at pos + 2 shows the raster form; 0x30 is the uncompressed form,
                    // which Rows reads byte for byte.
                    Assert.Equal(0x30, sent[pos + 2]);
                    Assert.Equal(PrintRows(), Rows(sent, ref pos));
                    Expect(sent, ref pos, PrinterText(serial));
                    Expect(sent, ref pos, 0x1B, 0x0C, 0x1B, 0x53);
                    // The FULL_CUT from the macro closes each copy.
                    Expect(sent, ref pos, 0x1D, 0x56, 0x00);
                }
                // Reaching the exact end shows nothing extra was sent after the second copy.
                Assert.Equal(sent.Length, pos);
            }
        }

        [Fact]
        public void CompressedPrintOnTheOtherFamilySavesTheAdvancedSerials()
        {
            // With compress-print=1 the raster is expected in the run-length form, and with
            // auto-save=1 the advanced serial is written back to the loaded file.
            using (Ini("image-print=1\nauto-save=1\ncompress-print=1\n"))
            {
                LibApi api = Label(LibApi.PRINTER_SM1_21);
                string file = Sdk.Temp("auto-save.sop");
                int size = 0;
                Assert.True(api.SaveSopFile(file));
                // The layout is loaded from the file just saved, which gives auto-save a file to
                // write the advanced serial back to.
                Assert.True(api.LoadSopFile(file, ref size));
                using (var printer = new StandIn())
                {
                    Assert.True(api.WLANPrintSopFile("127.0.0.1", printer.Port, 2));
                    byte[] sent = printer.Received;
                    int pos = 0;
                    foreach (string serial in new[] { "0001", "0002" })
                    {
                        Expect(sent, ref pos, 0x1B, 0x4A, 0x0A);
                        Expect(sent, ref pos, 0x1B, 0x4C, 0x1B, 0x57, 0, 0, 0, 0, 0x80, 0x01, 0xF0, 0x00, 0x1D, 0x54, 0x00);
                        // 0x31 selects the run-length form, yet Rows must still rebuild exactly
                        // the rows PrintRows gives.
                        Assert.Equal(0x31, sent[pos + 2]);
                        Assert.Equal(PrintRows(), Rows(sent, ref pos));
                        Expect(sent, ref pos, PrinterText(serial));
                        // On this printer family the page ends with these bytes, and the cut is
                        // 0x1B 0x69 instead of 0x1D 0x56 0x00.
                        Expect(sent, ref pos, 0x1B, 0x57, 0, 0, 0, 0, 0x80, 0x01, 0xF0, 0x00, 0x1D, 0x0C);
                        Expect(sent, ref pos, 0x1B, 0x69);
                    }
                    Assert.Equal(sent.Length, pos);
                }
                // InitSdk clears the state in memory, so the text read back below can only come
                // from the file on disk.
                Assert.True(api.InitSdk());
                Assert.True(api.LoadSopFile(file, ref size));
                var obj = new object();
                Assert.True(EditData2.get_item_object("PTEXT1", ref obj));
                // Two copies used 0001 and 0002, so the saved serial is the next value, 0003.
                Assert.Equal("0003", ((StructData.SOP_OBJECT_TEXT_PRINTER)((StructData.StorageObjectItem)obj).variable_data).Text);
            }
        }

        [Fact]
        public void CompressedStripesAndMuchPrinterTextFitTheJob()
        {
            using (Ini("image-print=1\ncompress-print=1\n"))
            {
                LibApi api = Sdk.New();
                Assert.True(api.NewSopFile(LibApi.PRINTER_SK1_21, 384, 1200, 0, 0));
                string item;
                // Fills start at x = 16, 40, …, 376: 16 stripes 8 dots wide, each starting 24
                // dots, or 3 bytes, after the last.
                for (int x = 16; x < 384; x += 24)
                {
                    item = "";
                    Assert.True(api.SetFillData(ref item, new Rectangle(x, 0, 8, 1200), LibApi.FILL_COLOR_BLACK, 0));
                }
                // Forty lines of 30-character printer text are sent as text commands, so they add
                // nothing to the raster checked below.
                for (int y = 0; y < 1120; y += 28)
                {
                    item = "";
                    Assert.True(api.SetPTextData(ref item, new Rectangle(0, y, 1, 1), new string('A', 30), LibApi.TEXT_SOURCE_TEXT, LibApi.PTEXT_FONTA, 0, 0, 0, 1, 1, 0));
                }
                using (var printer = new StandIn())
                {
                    Assert.True(api.WLANPrintSopFile("127.0.0.1", printer.Port, 1));
                    byte[] sent = printer.Received;
                    // No macro is set, so the capture opens directly with the 15-byte page header
                    // that comes before the raster.
                    int pos = 15;
                    List<byte[]> rows = Rows(sent, ref pos);
                    // All 1200 rows must arrive, even when they are split across several raster
                    // blocks.
                    Assert.Equal(1200, rows.Count);
                    // Each 48-byte row is 16 groups of 0, 0, 0xFF: only the third byte of every
                    // 3-byte group, the dots of one stripe, is black.
                    byte[] stripes = Enumerable.Repeat(new byte[] { 0, 0, 0xFF }, 16).SelectMany(b => b).ToArray();
                    Assert.All(rows, row => Assert.Equal(stripes, row));
                }
            }
        }

        [Fact]
        public void ImagePrintOffSendsNoRaster()
        {
            using (Ini("image-print=0\n"))
            {
                LibApi api = Label(LibApi.PRINTER_SK1_21);
                using (var printer = new StandIn())
                {
                    Assert.True(api.WLANPrintSopFile("127.0.0.1", printer.Port, 1));
                    byte[] sent = printer.Received;
                    // Skipping the 3-byte feed and the 15-byte page header lands straight on the
                    // printer text, so no raster block comes between them.
                    int pos = 3 + 15;
                    Expect(sent, ref pos, PrinterText("0001"));
                }
            }
        }

        [Fact]
        public async Task PrintFailsWhenThePrinterIsBusyOrAbsent()
        {
            LibApi api = Label(LibApi.PRINTER_SK1_21);
            var busy = new TcpListener(IPAddress.Loopback, 0);
            busy.Start();
            int port = ((IPEndPoint)busy.LocalEndpoint).Port;
            Task<int> printer = Task.Run(() =>
            {
                // This fake printer reads two bytes, answers 1, and then counts every byte that
                // arrives until the client closes.
                using (TcpClient client = busy.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    stream.ReadExactly(new byte[2]);
                    stream.WriteByte(1);
                    int count = 0;
                    while (stream.ReadByte() >= 0)
                    {
                        count++;
                    }
                    return count;
                }
            });
            Assert.False(api.WLANPrintSopFile("127.0.0.1", port, 1));
            Assert.Equal(LibApi.ERROR_CODE_FILE_PRINT, api.ResultErrorCode);
            // A count of 0 shows that the print call sent nothing after the answer of 1.
            Assert.Equal(0, await printer);
            // After Stop nothing listens on the port, so the second attempt fails to connect and
            // must set the same error code.
            busy.Stop();

            // Nothing listens on that port now.
            Assert.False(api.WLANPrintSopFile("127.0.0.1", port, 1));
            Assert.Equal(LibApi.ERROR_CODE_FILE_PRINT, api.ResultErrorCode);
        }

        /// <summary>
        /// In these strings the last field is a repeat count: the FEED with 2 becomes two feed
        /// commands in the registered data.
        /// </summary>
        static readonly string[] Slot0 = { "FEED,24,0,0,0,0,0,,,2", "QR_CODE,4,2,0,0,0,0,HELLO,,1", "STRVAL_SET,3,0,0,0,0,0,,ABC,1" };

        static string[] MacroData(LibApi api, int slot)
        {
            int count = 0;
            // The count is read first to size the array that GetStandaloneMacroData fills.
            Assert.True(api.GetStandaloneMacroCount(slot, ref count));
            string[] data = new string[count];
            Assert.True(api.GetStandaloneMacroData(slot, ref data));
            return data;
        }

        [Fact]
        public void StandaloneMacroSetAndGet()
        {
            LibApi api = Sdk.New();
            api.InitStandaloneMacro();
            Assert.True(api.SetStandaloneMacroData(0, Slot0));
            // A second set on slot 0 adds to the commands already there rather than replacing
            // them, and its 9 comes back as 0.
            Assert.True(api.SetStandaloneMacroData(0, new[] { "ALIGNMENT,1,9,0,0,0,0,,,1" }));
            Assert.Equal(Slot0.Append("ALIGNMENT,1,0,0,0,0,0,,,1"), MacroData(api, 0));
            Assert.Empty(MacroData(api, 1));
            Assert.True(api.SetStandaloneMacroTitle(2, "Batch"));
            string title = "";
            Assert.True(api.GetStandaloneMacroTitle(2, ref title));
            Assert.Equal("Batch", title);

            // A command one field short, a FEED of 256 and a JUMP are each refused, and slot 1
            // stays empty afterwards.
            Assert.False(api.SetStandaloneMacroData(1, new[] { "FEED,24,0,0,0,0,0,,2" }));
            Assert.Equal(LibApi.ERROR_CODE_STANDALONE_MACRO_SET, api.ResultErrorCode);
            Assert.False(api.SetStandaloneMacroData(1, new[] { "FEED,256,0,0,0,0,0,,,1" }));
            Assert.Equal(LibApi.ERROR_CODE_STANDALONE_MACRO_SET, api.ResultErrorCode);
            Assert.False(api.SetStandaloneMacroData(1, new[] { "JUMP,0,0,0,0,0,0,,,1" }));
            // Only slots 0 to 2 exist, so slot 3 is refused for both data and title.
            Assert.False(api.SetStandaloneMacroData(3, Slot0));
            // A macro holds 30 commands.
            Assert.False(api.SetStandaloneMacroData(2, Enumerable.Repeat("FEED,1,0,0,0,0,0,,,1", 31).ToArray()));
            int count = 0;
            Assert.True(api.GetStandaloneMacroCount(2, ref count));
            Assert.Equal(30, count);
            Assert.False(api.SetStandaloneMacroTitle(3, "x"));
            Assert.Empty(MacroData(api, 1));
        }

        [Fact]
        public void StandaloneMacroSaveAndLoad()
        {
            LibApi api = Sdk.New();
            api.InitStandaloneMacro();
            Assert.True(api.SetStandaloneMacroData(0, Slot0));
            // The non-ASCII text and the 200-character string check that long text survives a save
            // and load unchanged.
            Assert.True(api.SetStandaloneMacroData(1, new[] { "QR_CODE,4,2,0,0,0,0,Grüße " + new string('Q', 200) + ",,1", "FEED,1,0,0,0,0,0,,,1" }));
            Assert.True(api.SetStandaloneMacroData(2, new[] { "BATCH_PRINT,0,0,0,0,0,0,,,3" }));
            Assert.True(api.SetStandaloneMacroTitle(0, "First"));
            Assert.True(api.SetStandaloneMacroTitle(2, "Third"));
            string file = Sdk.Temp("macro.dat");
            Assert.True(api.SaveStandaloneMacro(file));

            // The slots are cleared before loading, so every value checked afterwards must have
            // come from the file.
            api.InitStandaloneMacro();
            int size = 0;
            Assert.True(api.LoadStandaloneMacro(file, ref size));
            Assert.Equal(Slot0, MacroData(api, 0));
            Assert.Equal(new[] { "QR_CODE,4,2,0,0,0,0,Grüße " + new string('Q', 200) + ",,1", "FEED,1,0,0,0,0,0,,,1" }, MacroData(api, 1));
            Assert.Equal(new[] { "BATCH_PRINT,0,0,0,0,0,0,,,3" }, MacroData(api, 2));
            string title = "";
            Assert.True(api.GetStandaloneMacroTitle(2, ref title));
            Assert.Equal("Third", title);

            Assert.False(api.LoadStandaloneMacro(Sdk.Temp("none.dat"), ref size));
            Assert.Equal(LibApi.ERROR_CODE_STANDALONE_MACRO_LOAD, api.ResultErrorCode);
            // A title past 15 bytes does not fit its field.
            Assert.True(api.SetStandaloneMacroTitle(1, "A title too long"));
            Assert.False(api.SaveStandaloneMacro(file));
            Assert.Equal(LibApi.ERROR_CODE_STANDALONE_MACRO_SAVE, api.ResultErrorCode);
            // The file saved before stays as it was.
            Assert.True(api.LoadStandaloneMacro(file, ref size));
            Assert.Equal(Slot0, MacroData(api, 0));
        }

        [Fact]
        public void RegistSendsTheEncodedMacro()
        {
            LibApi api = Sdk.New();
            string fill = "";
            Assert.True(api.SetFillData(ref fill, new Rectangle(0, 0, 100, 50), LibApi.FILL_COLOR_BLACK, 0));
            api.InitStandaloneMacro();
            Assert.True(api.SetStandaloneMacroData(1, Slot0.Append("BATCH_PRINT,0,0,0,0,0,0,,,1").ToArray()));
            using (var printer = new StandIn())
            {
                // Slot 1 is registered, so each slot byte in the commands below is 0x01.
                Assert.True(api.RegistStandaloneMacro("127.0.0.1", printer.Port, 1));
                byte[] sent = printer.Received;
                int pos = 0;
                // ESC @, FS Q with slot 1's byte, the page's raster, FS R.
                Expect(sent, ref pos, 0x1B, 0x40, 0x1C, 0x51, 0x01);
                Assert.Equal(PrintRows(), Rows(sent, ref pos));
                Expect(sent, ref pos, 0x1C, 0x52, 0x01);
                byte[] native = {
                    0x1B, 0x4A, 24, 0x1B, 0x4A, 24,
                    0x1C, 0x71, 4, 2, 0, 0, (byte)'H', (byte)'E', (byte)'L', (byte)'L', (byte)'O', 0,
                    0x1C, 0x73, 3, (byte)'A', (byte)'B', (byte)'C', 0,
                    0x1C, 0x2F, 1 };
                // The native commands add up to 6 + 12 + 7 + 3 = 28 bytes, giving a length of 34,
                // which fits in the low byte with a high byte of 0.
                int length = native.Length + 6;
                Expect(sent, ref pos, 0x1C, 0x3A, 2, 3, 1, 2, (byte)length, 0);
                Expect(sent, ref pos, 0x1C, 0x4F, 0x01);
                Expect(sent, ref pos, native);
                Expect(sent, ref pos, 0x1C, 0x50, 0x01, 0x00);
                Assert.Equal(sent.Length, pos);
            }
            // Commands repeated 255 times take more than 2048 bytes.
            Assert.True(api.SetStandaloneMacroData(0, new[] { "FEED,24,0,0,0,0,0,,,255", "FEED,24,0,0,0,0,0,,,255", "FEED,24,0,0,0,0,0,,,255" }));
            using (var printer = new StandIn())
            {
                Assert.True(api.RegistStandaloneMacro("127.0.0.1", printer.Port, 0));
                byte[] sent = printer.Received;
                // These 5 bytes are ESC @ and FS Q with slot 0, after which Rows steps past the
                // raster without checking it.
                int pos = 5;
                Rows(sent, ref pos);
                // The length 765 * 3 + 6 = 2301 is sent low byte first as 0xFD, 0x08.
                Expect(sent, ref pos, 0x1C, 0x52, 0x00, 0x1C, 0x3A, 1, 3, 1, 2, (765 * 3 + 6) & 0xFF, (765 * 3 + 6) >> 8, 0x1C, 0x4F, 0x00);
                Expect(sent, ref pos, Enumerable.Repeat(new byte[] { 0x1B, 0x4A, 24 }, 765).SelectMany(b => b).ToArray());
            }
            // Slot 3 is refused with the register error code.
            Assert.False(api.RegistStandaloneMacro("127.0.0.1", 9100, 3));
            Assert.Equal(LibApi.ERROR_CODE_STANDALONE_MACRO_REGIST, api.ResultErrorCode);

            // A busy printer, then none on that port.
            var busy = new TcpListener(IPAddress.Loopback, 0);
            busy.Start();
            int port = ((IPEndPoint)busy.LocalEndpoint).Port;
            Task.Run(() =>
            {
                // This listener reads two bytes, answers 1 and closes, standing in for a busy
                // printer.
                using (TcpClient client = busy.AcceptTcpClient())
                {
                    client.GetStream().ReadExactly(new byte[2]);
                    client.GetStream().WriteByte(1);
                }
            });
            Assert.False(api.RegistStandaloneMacro("127.0.0.1", port, 0));
            Assert.Equal(LibApi.ERROR_CODE_STANDALONE_MACRO_REGIST, api.ResultErrorCode);
            busy.Stop();
            // After Stop the port refuses connections, and registering fails with the same code.
            Assert.False(api.RegistStandaloneMacro("127.0.0.1", port, 0));
            Assert.Equal(LibApi.ERROR_CODE_STANDALONE_MACRO_REGIST, api.ResultErrorCode);
        }
    }
}
