using System;
using System.IO;
using System.Threading.Tasks;
using LayoutDesignerSDK;
using Xunit;

namespace LayoutDesignerSDK.Tests
{
    public class BleTests
    {
        [Fact]
        public async Task BlePrintSendsWhatWlanSends()
        {
            // Deleted first so the compared file holds only this run's output.
            string file = Sdk.Temp("peripheral.bin");
            File.Delete(file);
            Environment.SetEnvironmentVariable("BLE_PERIPHERAL_NAME", "LabelPrinter");
            Environment.SetEnvironmentVariable("BLE_PERIPHERAL_FILE", file);
            LibApi api = PrintTests.Label(LibApi.PRINTER_SK1_21);
            byte[] wlan;
            using (var printer = new StandIn())
            {
                // The WLAN job goes to a local StandIn listener, which records the bytes it
                // receives.
                Assert.True(api.WLANPrintSopFile("127.0.0.1", printer.Port, 2));
                wlan = printer.Received;
            }
            // Puts the serial counters back at their initial values, so the BLE job is built from
            // the same state as the WLAN job.
            Assert.True(api.InitSerial());
            // The job is longer than the 182 bytes the stand-in peripheral takes in one value.
            Assert.True(wlan.Length > 2 * 182);
            Assert.True(await api.BLEPrintSopFileAsync("LabelPrinter", 2));
            // The BLE bytes must match the WLAN bytes in order, so the chunks must be written
            // without loss, reordering or padding.
            Assert.Equal(wlan, File.ReadAllBytes(file));
        }

        [Fact]
        public async Task BlePrintFailsWithoutThePeripheral()
        {
            Environment.SetEnvironmentVariable("BLE_PERIPHERAL_NAME", "LabelPrinter");
            LibApi api = PrintTests.Label(LibApi.PRINTER_SK1_21);
            // The requested name differs from the configured one, so no device is found and the
            // call returns false.
            Assert.False(await api.BLEPrintSopFileAsync("OtherPrinter", 1));
            Assert.Equal(LibApi.ERROR_CODE_FILE_PRINT, api.ResultErrorCode);
        }
    }
}
