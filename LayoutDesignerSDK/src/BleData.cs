/*
 * Sends a byte buffer to a Bluetooth LE peripheral, found by its name, through CoreBluetooth's
 * callback steps taken one at a time. The steps are: wait for the adapter to power on, scan for
 * the name, connect, discover services and characteristics, then write the buffer in pieces. Every
 * step goes through Answer, which subscribes to the event that reports the step, starts it and
 * waits with a timeout, so the steps never overlap. Scanning is always stopped, and once the
 * peripheral is found it is always disconnected, even when a later step throws.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CoreBluetooth;
using Foundation;

namespace LayoutDesignerSDK
{
    /// <summary>
    /// Sends a print job to a BLE label printer through CoreBluetooth.
    /// </summary>
    public class BleData
    {
        // 周辺機器が見つかるまで、各手順の応答までの待ち時間 (ミリ秒)
        const int SCAN_TIMEOUT = 3000;
        const int STEP_TIMEOUT = 5000;

        /// <summary>
        /// Scans for the peripheral of that name, connects, finds its writable characteristic,
        /// writes data[0..length) in values no longer than the peripheral takes and disconnects.
        /// Throws when no such peripheral shows within SCAN_TIMEOUT or a step fails.
        /// </summary>
        public async Task BLE(string name, byte[] data, int length)
        {
            // A new central manager is made on each call, and its state isn't known until
            // UpdatedState reports it; hence the wait below.
            CBCentralManager manager = new CBCentralManager();
            TaskCompletionSource<bool> powered = new TaskCompletionSource<bool>();
            manager.UpdatedState += (sender, e) =>
            {
                if (manager.State == CBManagerState.PoweredOn)
                {
                    powered.TrySetResult(true);
                }
            };
            // This is checked after subscribing, so a manager that was already powered on before
            // the handler was attached still completes. TrySetResult lets both paths fire without
            // throwing.
            if (manager.State == CBManagerState.PoweredOn)
            {
                powered.TrySetResult(true);
            }
            // The adapter gets STEP_TIMEOUT to reach PoweredOn; any other state keeps waiting
            // until the timeout.
            if (await Task.WhenAny(powered.Task, Task.Delay(STEP_TIMEOUT)) != powered.Task)
            {
                throw new TimeoutException("Bluetooth is off");
            }

            CBPeripheral peripheral;
            try
            {
                // A null filter scans for all services; the first discovery whose name equals name
                // exactly wins.
                peripheral = (await Answer<CBDiscoveredPeripheralEventArgs>(h => manager.DiscoveredPeripheral += h, h => manager.DiscoveredPeripheral -= h,
                    e => e.Peripheral.Name == name, () => manager.ScanForPeripherals((CBUUID[])null), SCAN_TIMEOUT)).Peripheral;
            }
            finally
            {
                // This is in finally, so scanning stops whether a match came or the wait timed
                // out.
                manager.StopScan();
            }

            try
            {
                // Only the connect event for this peripheral counts; other connections reported by
                // the manager are ignored.
                await Answer<CBPeripheralEventArgs>(h => manager.ConnectedPeripheral += h, h => manager.ConnectedPeripheral -= h,
                    e => e.Peripheral == peripheral, () => manager.ConnectPeripheral(peripheral), STEP_TIMEOUT);
                CBCharacteristic characteristic = await WritableCharacteristic(peripheral);

                // chunk is the largest value one with-response write takes. For example, 50 bytes
                // with chunk 20 go as slices [0,20), [20,40), [40,50).
                int chunk = (int)peripheral.GetMaximumWriteValueLength(CBCharacteristicWriteType.WithResponse);
                for (int pos = 0; pos < length; pos += chunk)
                {
                    // The range copies the slice into a new array before it becomes NSData, so
                    // bytes past length are never sent.
                    NSData value = NSData.FromArray(data[pos..Math.Min(length, pos + chunk)]);
                    // Each write waits for its own WroteCharacteristicValue before the next
                    // begins, so the pieces arrive in order. Check turns a reported error into an
                    // IOException, which ends the loop.
                    Check(await Answer<CBCharacteristicEventArgs>(h => peripheral.WroteCharacteristicValue += h, h => peripheral.WroteCharacteristicValue -= h,
                        e => e.Characteristic == characteristic, () => peripheral.WriteValue(value, characteristic, CBCharacteristicWriteType.WithResponse), STEP_TIMEOUT));
                }
            }
            finally
            {
                // This runs on success and on any failure after the peripheral was found.
                manager.CancelPeripheralConnection(peripheral);
            }
        }

        /// <summary>
        /// The first characteristic of the peripheral's services that takes writes.
        /// </summary>
        static async Task<CBCharacteristic> WritableCharacteristic(CBPeripheral peripheral)
        {
            // match accepts the first DiscoveredService event of any kind; Check throws if it
            // carries an error.
            Check(await Answer<NSErrorEventArgs>(h => peripheral.DiscoveredService += h, h => peripheral.DiscoveredService -= h,
                e => true, () => peripheral.DiscoverServices(), STEP_TIMEOUT));
            foreach (CBService service in peripheral.Services)
            {
                // Characteristics are discovered one service at a time, matched to this service.
                // The search stops at the first writable hit, so later services are never queried.
                Check(await Answer<CBServiceEventArgs>(h => peripheral.DiscoveredCharacteristics += h, h => peripheral.DiscoveredCharacteristics -= h,
                    e => e.Service == service, () => peripheral.DiscoverCharacteristics(service), STEP_TIMEOUT));
                foreach (CBCharacteristic characteristic in service.Characteristics)
                {
                    // Only the Write property is tested, the one the WithResponse writes above
                    // need, so a characteristic with WriteWithoutResponse alone is skipped.
                    if ((characteristic.Properties & CBCharacteristicProperties.Write) != 0)
                    {
                        return characteristic;
                    }
                }
            }
            throw new IOException("no writable characteristic");
        }

        /// <summary>
        /// Starts a step and waits for the event that answers it.
        /// </summary>
        static async Task<T> Answer<T>(Action<EventHandler<T>> add, Action<EventHandler<T>> remove, Func<T, bool> match, Action start, int timeout)
        {
            // Continuations run asynchronously, so the awaiting code does not resume inside the
            // event handler that CoreBluetooth invokes.
            TaskCompletionSource<T> answer = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Events that fail match are ignored, and TrySetResult keeps a second matching event
            // from throwing.
            EventHandler<T> handler = (sender, e) =>
            {
                if (match(e))
                {
                    answer.TrySetResult(e);
                }
            };
            // The handler is subscribed before start, so an answer raised during start is not
            // missed.
            add(handler);
            try
            {
                start();
                if (await Task.WhenAny(answer.Task, Task.Delay(timeout)) != answer.Task)
                {
                    throw new TimeoutException("no answer from the peripheral");
                }
                // answer.Task has completed by this point, so Result returns at once.
                return answer.Task.Result;
            }
            finally
            {
                // The handler is removed on success, timeout or throw, so handlers don't pile up
                // on the manager or peripheral across calls.
                remove(handler);
            }
        }

        static void Check(NSErrorEventArgs answer)
        {
            // This takes any event args deriving from NSErrorEventArgs; a null Error means the
            // step succeeded.
            if (answer.Error != null)
            {
                throw new IOException(answer.Error.LocalizedDescription);
            }
        }
    }
}
