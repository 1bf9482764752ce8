using System;
using System.Threading.Tasks;

namespace LayoutDesignerSDK
{
    public class BleData
    {
        public Task BLE(string name, byte[] data, int length)
        {
            throw new NotImplementedException();
        }
    }
}
