// Stand-in for the iOS CoreBluetooth framework: a radio with one peripheral, named by the
// environment setting BLE_PERIPHERAL_NAME, whose one writable characteristic appends each value
// written to it to the file BLE_PERIPHERAL_FILE. It takes values of at most 182 bytes; a longer
// one is refused with an error. Only the members the project calls; events come on a worker
// thread, as from a dispatch queue.
using System;
using System.IO;
using System.Threading.Tasks;
using Foundation;

namespace CoreBluetooth
{
    public enum CBManagerState
    {
        Unknown = 0,
        PoweredOn = 5,
    }

    [Flags]
    public enum CBCharacteristicProperties : ulong
    {
        WriteWithoutResponse = 4,
        Write = 8,
    }

    public enum CBCharacteristicWriteType
    {
        WithResponse = 0,
        WithoutResponse = 1,
    }

    public class CBUUID : NSObject
    {
    }

    public class CBDiscoveredPeripheralEventArgs : EventArgs
    {
        public CBDiscoveredPeripheralEventArgs(CBPeripheral peripheral) { Peripheral = peripheral; }
        public CBPeripheral Peripheral { get; }
    }

    public class CBPeripheralEventArgs : EventArgs
    {
        public CBPeripheralEventArgs(CBPeripheral peripheral) { Peripheral = peripheral; }
        public CBPeripheral Peripheral { get; }
    }

    public class CBServiceEventArgs : NSErrorEventArgs
    {
        public CBServiceEventArgs(CBService service, NSError error) : base(error) { Service = service; }
        public CBService Service { get; }
    }

    public class CBCharacteristicEventArgs : NSErrorEventArgs
    {
        public CBCharacteristicEventArgs(CBCharacteristic characteristic, NSError error) : base(error) { Characteristic = characteristic; }
        public CBCharacteristic Characteristic { get; }
    }

    public class CBService : NSObject
    {
        public CBCharacteristic[] Characteristics { get; internal set; }
    }

    public class CBCharacteristic : NSObject
    {
        /// <summary>
        /// This stub always reports both Write and WriteWithoutResponse, whatever the
        /// characteristic; CoreBluetooth reports the properties the peripheral declares.
        /// </summary>
        public CBCharacteristicProperties Properties => CBCharacteristicProperties.Write | CBCharacteristicProperties.WriteWithoutResponse;
    }

    public class CBCentralManager : NSObject
    {
        bool scanning;

        public CBCentralManager()
        {
            Radio.Later(() =>
            {
                State = CBManagerState.PoweredOn;
                UpdatedState?.Invoke(this, EventArgs.Empty);
            });
        }

        public CBManagerState State { get; private set; }

        public event EventHandler UpdatedState;
        public event EventHandler<CBDiscoveredPeripheralEventArgs> DiscoveredPeripheral;
        public event EventHandler<CBPeripheralEventArgs> ConnectedPeripheral;

        /// <summary>
        /// peripheralUuids is ignored, so the one configured peripheral is found whatever it
        /// advertises. CoreBluetooth, given service UUIDs, reports only peripherals that advertise
        /// those services.
        /// </summary>
        public void ScanForPeripherals(CBUUID[] peripheralUuids)
        {
            string name = Environment.GetEnvironmentVariable("BLE_PERIPHERAL_NAME");
            scanning = true;
            if (!string.IsNullOrEmpty(name))
            {
                var peripheral = new CBPeripheral(name, Environment.GetEnvironmentVariable("BLE_PERIPHERAL_FILE"));
                Radio.Later(() =>
                {
                    if (scanning)
                    {
                        DiscoveredPeripheral?.Invoke(this, new CBDiscoveredPeripheralEventArgs(peripheral));
                    }
                });
            }
        }

        public void StopScan()
        {
            scanning = false;
        }

        public void ConnectPeripheral(CBPeripheral peripheral)
        {
            Radio.Later(() =>
            {
                peripheral.Connected = true;
                ConnectedPeripheral?.Invoke(this, new CBPeripheralEventArgs(peripheral));
            });
        }

        /// <summary>
        /// This only clears the flag and raises no event, whereas CoreBluetooth reports the
        /// disconnection through the central manager's disconnect callback.
        /// </summary>
        public void CancelPeripheralConnection(CBPeripheral peripheral)
        {
            peripheral.Connected = false;
        }
    }

    public class CBPeripheral : NSObject
    {
        const int MaximumWrite = 182;
        readonly string file;
        internal bool Connected;

        internal CBPeripheral(string name, string file)
        {
            Name = name;
            this.file = file;
        }

        public string Name { get; }
        public CBService[] Services { get; private set; }

        public event EventHandler<NSErrorEventArgs> DiscoveredService;
        public event EventHandler<CBServiceEventArgs> DiscoveredCharacteristics;
        public event EventHandler<CBCharacteristicEventArgs> WroteCharacteristicValue;

        public void DiscoverServices()
        {
            Radio.Later(() =>
            {
                Services = new[] { new CBService() };
                DiscoveredService?.Invoke(this, new NSErrorEventArgs(Connected ? null : new NSError("not connected")));
            });
        }

        public void DiscoverCharacteristics(CBService service)
        {
            Radio.Later(() =>
            {
                service.Characteristics = new[] { new CBCharacteristic() };
                DiscoveredCharacteristics?.Invoke(this, new CBServiceEventArgs(service, Connected ? null : new NSError("not connected")));
            });
        }

        /// <summary>
        /// The write type is ignored and 182 is always returned; on iOS the limits for writes with
        /// and without response can differ.
        /// </summary>
        public nuint GetMaximumWriteValueLength(CBCharacteristicWriteType type)
        {
            return MaximumWrite;
        }

        public void WriteValue(NSData data, CBCharacteristic characteristic, CBCharacteristicWriteType type)
        {
            NSError error = null;
            if (!Connected)
            {
                error = new NSError("not connected");
            }
            else if ((int)data.Length > MaximumWrite)
            {
                error = new NSError("value longer than " + MaximumWrite + " bytes");
            }
            else
            {
                using (var output = new FileStream(file, FileMode.Append))
                {
                    output.Write(data.ToArray());
                }
            }
            if (type == CBCharacteristicWriteType.WithResponse)
            {
                Radio.Later(() => WroteCharacteristicValue?.Invoke(this, new CBCharacteristicEventArgs(characteristic, error)));
            }
        }
    }

    static class Radio
    {
        public static void Later(Action action)
        {
            Task.Run(async () =>
            {
                await Task.Delay(5);
                action();
            });
        }
    }
}
