// Draws a small label through LibApi, saves it, writes its preview and, given a port, prints it
// to the printer (stand-in) listening there on this machine; where BLE_PERIPHERAL_NAME names the
// stand-in BLE printer, it prints over BLE too:
//   dotnet run --project example -- LAYOUT.sop PREVIEW.png [PORT]
using System;
using System.Drawing;
using LayoutDesignerSDK;

class Program
{
    /// <summary>
    /// Returns 2 when the layout or preview path is missing, 1 when any SDK step fails, and 0 after
    /// printing the names of the layout's objects.
    /// </summary>
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: Example LAYOUT.sop PREVIEW.png [PORT]");
            return 2;
        }
        var api = new LibApi();
        // Each empty string is passed by ref to the matching Set call, which fills it in for the
        // object it adds.
        string text = "", line = "", bar1 = "", bar2 = "";
        // The && chain stops at the first call that returns false, so saving, previewing and
        // printing run only after every earlier step succeeded. Without a third argument the WLAN
        // print is skipped, and a port that is not a number makes int.Parse throw rather than
        // yield false.
        bool ok = api.InitSdk()
            && api.NewSopFile(LibApi.PRINTER_SK1_21, 384, 240, 0, 0)
            && api.SetTextData(ref text, new Rectangle(8, 8, 200, 40), "Label 42", LibApi.TEXT_SOURCE_TEXT, "DejaVu Sans", 12,
                LibApi.TEXT_BOLD_DISABLE, LibApi.TEXT_ITALIC_DISABLE, LibApi.TEXT_UNDERLINE_DISABLE, LibApi.TEXT_STRIKEOUT_DISABLE,
                LibApi.CHARACTER_SET_EURO, LibApi.TEXT_ALIGN_LEFT, LibApi.TEXT_AUTO_SIZE_DISABLE, LibApi.OBJECT_ANGLE0)
            && api.SetLineData(ref line, new Point(8, 56), new Point(376, 56), LibApi.LINE_WIDTH_2DOT, LibApi.LINE_TYPE_SOLID, LibApi.OBJECT_ANGLE0)
            && api.SetBarcode1dData(ref bar1, new Rectangle(8, 70, 1, 60), "490123456789", LibApi.BARCODE_SOURCE_TEXT,
                LibApi.BARCODE1D_TYPE_JAN13, LibApi.HRI_LOCATE_NONE, LibApi.BAR_WIDTH2, LibApi.OBJECT_ANGLE0)
            && api.SetBarcode2dData(ref bar2, new Rectangle(260, 70, 1, 1), "https://example.com/42", LibApi.BARCODE_SOURCE_TEXT,
                LibApi.BARCODE2D_TYPE_QRCODE, LibApi.QRCODE_CELL_SIZE4, LibApi.QRCODE_ECC_M, 0, 0, LibApi.OBJECT_ANGLE0)
            && api.SaveSopFile(args[0])
            && api.PreviewSopFile(args[1])
            && (args.Length < 3 || api.WLANPrintSopFile("127.0.0.1", int.Parse(args[2]), 1));
        string ble = Environment.GetEnvironmentVariable("BLE_PERIPHERAL_NAME");
        if (ok && !string.IsNullOrEmpty(ble))
        {
            // .Result blocks until the BLE print finishes.
            ok = api.BLEPrintSopFileAsync(ble, 1).Result;
        }
        if (!ok)
        {
            Console.Error.WriteLine("error " + api.ResultErrorCode);
            return 1;
        }
        // GetObjectList fills names by ref and sets count, which bounds the loop below.
        string[] names = new string[16];
        int count = 0;
        api.GetObjectList(ref names, ref count);
        for (int i = 0; i < count; i++)
        {
            Console.WriteLine(names[i]);
        }
        return 0;
    }
}
