using System;

namespace LayoutDesignerSDK
{
    /// <summary>
    /// The raster that goes to the printer. Each row of raw is bit_width bytes, a set bit a dot
    /// printed; it goes cut or padded with blank bytes to the print width (SetPrintWidth), x bytes.
    ///   NormalBitmap           1D 76 30 00 xL xH yL yH   GS v 0: then the y rows as they are
    ///   CompressBitmap         1D 76 31 00 xL xH yL yH   GS v 1: then the y rows run-length
    ///                          encoded as one stream: a byte n of 0 to 127 is followed by n + 1
    ///                          bytes as they are, a byte n of 129 to 255 by one byte that stands
    ///                          257 - n times
    ///   NormalBitmapDatecs     the rows in bands of 24, each band as NormalBitmap
    ///   CompressBitmapDatecs   the rows in bands of 24, each band as CompressBitmap
    /// Each appends to send at size and advances size.
    /// </summary>
    public static class Compress
    {
        const int BAND = 24;

        static int print_width = 0;

        public static void SetPrintWidth(int bytes)
        {
            print_width = bytes;
        }

        public static void NormalBitmap(int w, int h, int bit_width, byte[] raw, ref byte[] send, ref int size)
        {
            Block(raw, bit_width, 0, h, false, send, ref size);
        }

        public static void CompressBitmap(int w, int h, int bit_width, byte[] raw, ref byte[] send, ref int size)
        {
            Block(raw, bit_width, 0, h, true, send, ref size);
        }

        public static void NormalBitmapDatecs(int w, int h, int bit_width, byte[] raw, ref byte[] send, ref int size)
        {
            for (int top = 0; top < h; top += BAND)
            {
                Block(raw, bit_width, top, Math.Min(BAND, h - top), false, send, ref size);
            }
        }

        public static void CompressBitmapDatecs(int w, int h, int bit_width, byte[] raw, ref byte[] send, ref int size)
        {
            for (int top = 0; top < h; top += BAND)
            {
                Block(raw, bit_width, top, Math.Min(BAND, h - top), true, send, ref size);
            }
        }

        /// <summary>
        /// One raster command for the rows from top.
        /// </summary>
        static void Block(byte[] raw, int bit_width, int top, int rows, bool compress, byte[] send, ref int size)
        {
            byte[] block = new byte[print_width * rows];
            for (int r = 0; r < rows; r++)
            {
                Array.Copy(raw, (top + r) * bit_width, block, r * print_width, Math.Min(bit_width, print_width));
            }

            send[size++] = 0x1D;    // GS
            send[size++] = 0x76;    // 'v'
            send[size++] = (byte)(compress ? 0x31 : 0x30);
            send[size++] = 0x00;
            send[size++] = (byte)(print_width & 0xff);
            send[size++] = (byte)((print_width >> 8) & 0xff);
            send[size++] = (byte)(rows & 0xff);
            send[size++] = (byte)((rows >> 8) & 0xff);
            if (!compress)
            {
                block.CopyTo(send, size);
                size += block.Length;
                return;
            }

            int i = 0;
            while (i < block.Length)
            {
                int run = 1;
                while (i + run < block.Length && run < 128 && block[i + run] == block[i])
                {
                    run++;
                }
                if (run > 2)
                {
                    send[size++] = (byte)(257 - run);
                    send[size++] = block[i];
                    i += run;
                    continue;
                }
                // 次の3回以上の繰り返しが始まるまでをそのまま送る
                int start = i;
                do
                {
                    i++;
                }
                while (i < block.Length && i - start < 128 && !(i + 2 < block.Length && block[i] == block[i + 1] && block[i] == block[i + 2]));
                send[size++] = (byte)(i - start - 1);
                Array.Copy(block, start, send, size, i - start);
                size += i - start;
            }
        }
    }
}
