using System;
using System.Drawing;
using System.IO;
using LayoutDesignerSDK;
using Xunit;

// The SDK keeps its state in static classes, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LayoutDesignerSDK.Tests
{
    /// <summary>
    /// Starts the SDK as a user would: InitSdk, then a new layout on a 384 x 240 page. HOME
    /// points at a scratch folder whose Documents holds layout2.ini.
    /// </summary>
    static class Sdk
    {
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "sdk-tests-" + Environment.ProcessId);
        public static readonly string Documents = Path.Combine(Home, "Documents");

        static Sdk()
        {
            Directory.CreateDirectory(Documents);
            Environment.SetEnvironmentVariable("HOME", Home);
        }

        public static LibApi New(int printer = LibApi.PRINTER_SK1_21)
        {
            var api = new LibApi();
            Assert.True(api.InitSdk());
            Assert.True(api.NewSopFile(printer, 384, 240, 0, 0));
            return api;
        }

        public static string Temp(string name)
        {
            return Path.Combine(Home, name);
        }

        public static string AddText(LibApi api, string text, int source = LibApi.TEXT_SOURCE_TEXT, Rectangle? rect = null, string font = "DejaVu Sans", int angle = LibApi.OBJECT_ANGLE0)
        {
            string item = "";
            Assert.True(api.SetTextData(ref item, rect ?? new Rectangle(10, 10, 120, 30), text, source, font, 12, 0, 0, 0, 0,
                LibApi.CHARACTER_SET_EURO, LibApi.TEXT_ALIGN_LEFT, LibApi.TEXT_AUTO_SIZE_DISABLE, angle));
            return item;
        }

        public static string StoredText(string item)
        {
            var obj = new object();
            Assert.True(EditData2.get_item_object(item, ref obj));
            return ((StructData.SOP_OBJECT_TEXT)((StructData.StorageObjectItem)obj).variable_data).Text;
        }
    }
}
