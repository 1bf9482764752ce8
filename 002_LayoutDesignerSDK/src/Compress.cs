using System;

namespace LayoutDesignerSDK
{
    public static class Compress
    {
        public static void SetPrintWidth(int bytes)
        {
            throw new NotImplementedException();
        }

        public static void NormalBitmap(int w, int h, int bit_width, byte[] raw, ref byte[] send, ref int size)
        {
            throw new NotImplementedException();
        }

        public static void CompressBitmap(int w, int h, int bit_width, byte[] raw, ref byte[] send, ref int size)
        {
            throw new NotImplementedException();
        }

        public static void NormalBitmapDatecs(int w, int h, int bit_width, byte[] raw, ref byte[] send, ref int size)
        {
            throw new NotImplementedException();
        }

        public static void CompressBitmapDatecs(int w, int h, int bit_width, byte[] raw, ref byte[] send, ref int size)
        {
            throw new NotImplementedException();
        }
    }
}
