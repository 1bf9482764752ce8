/*
 * Renders text as a black-on-white bitmap of 24- or 16-dot glyphs read from font tables in
 * GlobalData, and measures the bitmap that text needs. DrawString encodes the text to Shift_JIS,
 * asks GetPrinterStringBitmapSize for the size and then walks the bytes. Single-byte codes are
 * drawn from the half-width font through CharAdr_GetAdrsANK. Lead and trail pairs are turned into
 * a row and cell pair by jis_sjis, mapped to a glyph offset by CharAdr_AdrsKNJ and copied out by
 * CharAdr_GetAdrsKNJ. Each set dot becomes one w_zoom by h_zoom filled rectangle, and bold, italic
 * and underline add rectangles or shifts. Both methods must count cells the same way, because the
 * measured size becomes the image size and anything drawn past its edge is clipped.
 */
using UIKit;
using CoreGraphics;

namespace LayoutDesignerSDK
{
    public static class FontData
    {
        const int FONT24_BASE = 0x000000;
        /// <summary>
        /// Byte offset of the 16-dot double-byte glyphs inside Printer_Cgrom24GM;
        /// CharAdr_GetAdrsKNJ adds it only for size 16, while 24-dot glyphs are read with no
        /// offset.
        /// </summary>
        const int FONT16_BASE = 0x19E300;

        static byte[] wrd_char_chg = { 0x23, 0x24, 0x40, 0x5B, 0x5C, 0x5D, 0x5E, 0x60, 0x7B, 0x7C, 0x7D, 0x7E, 0x00 };
        static byte[] wrd_char_chg2 = {0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x28, 0x29, 0x2a, 0x2b, 0x2c, 0x2d, 0x2e, 0x2f,
			0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x3b, 0x3c, 0x3d, 0x3e, 0x3f,
			0x40, 0x5b, 0x5c, 0x5d, 0x5e, 0x5f, 0x60, 0x7b, 0x7c, 0x7d, 0x00 };

        /// <summary>
        /// A Shift_JIS byte that is a character by itself: below 0x80, or a half-width katakana
        /// (0xA1 to 0xDF). Any other byte of 0x80 or more leads a two-byte character.
        /// </summary>
        static bool SingleByte(int code)
        {
            return code < 0x80 || (code >= 0xA1 && code <= 0xDF);
        }

        /// <summary>
        /// プリンタで印刷する文字列のドット数を取得する
        /// </summary>
        public static bool GetPrinterStringBitmapSize(int size, int w_zoom, int h_zoom, string str, ref int bitmap_width, ref int bitmap_height, bool bold, bool italic, bool under)
        {
            int x, y;
            int code;
            byte[] strb;

            // Outputs are zeroed first, so the false return for empty text leaves 0 in both.
            bitmap_width = bitmap_height = 0;
            if (str.Length == 0)
            {
                return false;
            }

            // 印刷したい文字列をShift-JISに変換する
            strb = Portable.Text.Encoding.GetEncoding("Shift-JIS").GetBytes(str);

            // Both branches give the same 28-dot line pitch times h_zoom, the same step DrawString
            // takes on each line feed.
            int h_feed;
            if (size == 24)
            {
                h_feed = 28 * h_zoom;
            }
            else
            {
                h_feed = 28 * h_zoom;	// v1.02: 縦拡大は、行間を含まない
            }
            // 印刷する文字列の幅と高さを取得する
            int nMaxCol = 0;
            int nMaxRow = 0;
            y = nMaxCol = x = 0;
            for (int i = 0; i < strb.Length; i++)
            {
                // The width is counted in half-width cells: a single byte below 0x80 or a half-width
                // katakana (0xA1 to 0xDF) is one cell, and any other byte of 0x80 or more is a lead
                // byte, two cells, and consumes its trail byte too.
                code = strb[i] & 0xff;
                // Control bytes take no width; only a line feed (0x0A) starts a new line by
                // resetting the column count and adding a row, so a carriage return before it is
                // simply skipped.
                if (code < 0x20)
                {
                    if (code == 0x0a)
                    {
                        x = 0;
                        nMaxRow++;
                    }
                    continue;
                }
                else if (SingleByte(code))
                {
                    if (++x > nMaxCol)
                    {
                        nMaxCol = x;
                    }
                    continue;
                }
                else {
                    if ((x += 2) > nMaxCol)
                    {
                        nMaxCol = x;
                    }
                    // A lead byte that is the last byte of the string pushes i past the end and
                    // just ends the loop.
                    i++;
                    continue;
                }
            }
            // For size 24 and w_zoom 1, two ASCII letters followed by one double-byte character
            // give nMaxCol 4 and a width of 4 * 12 * 1 = 48.
            bitmap_width = nMaxCol * (size / 2) * w_zoom;
            // nMaxRow counts line feeds, so one is added for the first line; text with two line
            // feeds and h_zoom 1 is 3 * 28 = 84 dots high.
            bitmap_height = (nMaxRow + 1) * h_feed;
            if (bold)
            {
                // Bold draws every dot again one column to the right, so the width grows by x, the
                // cell count of the final line, in zoomed columns.
                bitmap_width += x * w_zoom;
            }
            if (italic)
            {
                // Italic shifts the top glyph rows right by up to 5 columns at 24 dots and 3 at
                // 16, and this extra width holds that slant inside the bitmap.
                if (size == 24)
                {
                    bitmap_width += 6 * w_zoom;
                }
                else {
                    bitmap_width += 4 * w_zoom;
                }
            }
            return true;
        }

        /// <summary>
        /// プリンタで印刷する文字列のビットンマップを作成する
        /// </summary>
        public static UIImage DrawString(int size, int w_zoom, int h_zoom, string str, bool bold, bool italic, bool under)
        {
            int lefts, tops, lefte;
            byte[] p;
            int pos;
            int s = 0;

            // 印刷したい文字列をShift-JISに変換する
            byte[] printbytes = Portable.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(str);

            int w, h;
            if (str == "")
            {
                return null;
            }
            w = h = 0;
            GetPrinterStringBitmapSize(size, w_zoom, h_zoom, str, ref w, ref h, bold, italic, under);
            // A zero size also gives null, for example text made only of control bytes such as
            // "\n" has no columns and so width 0.
            if ((w == 0) || (h == 0))
            {
                return null;
            }

            // The image context stays current until EndImageContext at the end; every path after
            // this point reaches that call, and a return added between the two would leave the
            // context open.
            UIGraphics.BeginImageContext(new CGSize(w, h));
            CGContext can = UIGraphics.GetCurrentContext();

            // The whole bitmap is cleared to white so that only the black dots filled below carry
            // ink.
            can.SetFillColor(UIColor.White.CGColor);
            can.FillRect(new CGRect(0, 0, w, h));

            can.SetFillColor(UIColor.Black.CGColor);

            if (size == 24)
            {
                // tops is the pixel top of the current text line and lefte the pixel left edge of
                // the current character; lefts is the italic shift of the current glyph row in dot
                // columns, scaled by w_zoom when drawn.
                lefts = tops = lefte = 0;
                // Glyph rows start 3 rows below the line top, so the 24 rows fill rows 3 to 26 and
                // the underline is drawn at row 27 of the 28-row pitch.
                s = 3;
                for (int c = 0; c < printbytes.Length; c++)
                {
                    if ((printbytes[c] & 0xff) < 0x20)
                    {
                        if ((printbytes[c] & 0xff) == 0x0A)
                        {
                            // Same 28-dot pitch as h_feed in GetPrinterStringBitmapSize; changing
                            // one without the other puts lines outside the measured height.
                            tops += 28 * h_zoom;
                            lefte = 0;
                        }
                        continue;
                    }
                    else if (SingleByte(printbytes[c] & 0xff))
                    {
                        p = CharAdr_GetAdrsANK(size, printbytes[c]);

                        for (int k = 0; k < 24; k++)
                        {
                            // A 24-dot half-width glyph is 48 bytes, two per row read as a 16-bit
                            // word, of which only the top 12 bits (mask 0x8000 >> 0..11) are dots.
                            int chr = (p[k * 2] & 0xFF) << 8 | (p[k * 2 + 1] & 0xFF);

                            // The shift is 5 columns for rows 0 to 3 and drops by one every four
                            // rows to 0 for rows 20 to 23, which slants the glyph; without italic
                            // lefts stays 0.
                            if (italic)
                            {
                                if (k < 4)
                                {
                                    lefts = 5;
                                }
                                else if (k < 8)
                                {
                                    lefts = 4;
                                }
                                else if (k < 12)
                                {
                                    lefts = 3;
                                }
                                else if (k < 16)
                                {
                                    lefts = 2;
                                }
                                else if (k < 20)
                                {
                                    lefts = 1;
                                }
                                else {
                                    lefts = 0;
                                }
                            }

                            for (int j = 0; j < 12; j++)
                            {
                                pos = ((0x8000 >> j) & chr);
                                if (pos != 0)
                                {
                                    // Each dot fills a w_zoom by h_zoom rectangle at column j plus
                                    // the italic shift and row k plus the top offset s; with
                                    // w_zoom 2 and no italic, dot column 3 of the first character
                                    // starts at x = 6.
                                    can.FillRect(new CGRect(lefte + ((j + lefts) * w_zoom),
                                            (tops + ((k + s) * h_zoom)),
                                            w_zoom,
                                            h_zoom));
                                    // Bold repeats the dot one column to the right, which is why
                                    // the measured width and the underline each grow by one
                                    // column.
                                    if (bold)
                                    {
                                        can.FillRect(new CGRect(lefte + ((j + lefts + 1) * w_zoom),
                                                (tops + ((k + s) * h_zoom)),
                                                w_zoom,
                                                h_zoom));
                                    }
                                }
                            }
                        }
                        // The underline is 2 pixels high whatever h_zoom is, and spans the
                        // 12-column glyph, or 13 columns when bold adds its extra column.
                        if (under)
                        {
                            if (bold)
                            {
                                can.FillRect(new CGRect(lefte, (tops + ((24 + s) * h_zoom)), (13 * w_zoom), 2));
                            }
                            else {
                                can.FillRect(new CGRect(lefte, (tops + ((24 + s) * h_zoom)), (12 * w_zoom), 2));
                            }
                        }
                        // A half-width character advances 12 zoomed columns, one cell of the
                        // measured width.
                        lefte += (size / 2) * w_zoom;
                        continue;
                    }
                    else {
                        byte[] jis;
                        byte c1, c2;

                        c1 = printbytes[c];
                        // A lead byte has its trail byte after it.
                        c2 = printbytes[c + 1];
                        // Replaces the Shift_JIS pair with the row and cell pair that
                        // CharAdr_GetAdrsKNJ looks glyphs up by.
                        jis_sjis(ref c1, ref c2);
                        jis = CharAdr_GetAdrsKNJ(size, c1, c2);
                        for (int k = 0; k < 24; k++)
                        {
                            // A 24-dot double-byte glyph is 96 bytes, four per row; the first
                            // three bytes form the 24 dot bits and the fourth byte of each row is
                            // not read.
                            int chr = ((jis[k * 4 + 0] & 0xFF) << 16) | ((jis[k * 4 + 1] & 0xFF) << 8) | (jis[k * 4 + 2] & 0xFF);

                            if (italic)
                            {
                                if (k < 4)
                                {
                                    lefts = 5;
                                }
                                else if (k < 8)
                                {
                                    lefts = 4;
                                }
                                else if (k < 12)
                                {
                                    lefts = 3;
                                }
                                else if (k < 16)
                                {
                                    lefts = 2;
                                }
                                else if (k < 20)
                                {
                                    lefts = 1;
                                }
                                else {
                                    lefts = 0;
                                }
                            }

                            for (int j = 0; j < 24; j++)
                            {
                                pos = ((0x800000 >> j) & chr);
                                if (pos != 0)
                                {
                                    can.FillRect(new CGRect(lefte + ((j + lefts) * w_zoom),
                                            (tops + ((k + s) * h_zoom)),
                                            w_zoom,
                                            h_zoom));
                                    if (bold)
                                    {
                                        can.FillRect(new CGRect(lefte + ((j + lefts + 1) * w_zoom),
                                                (tops + ((k + s) * h_zoom)),
                                                w_zoom,
                                                h_zoom));
                                    }
                                }
                            }
                        }
                        if (under)
                        {
                            if (bold)
                            {
                                can.FillRect(new CGRect(lefte, (tops + ((24 + s) * h_zoom)), (25 * w_zoom), 2));
                            }
                            else {
                                can.FillRect(new CGRect(lefte, (tops + ((24 + s) * h_zoom)), (24 * w_zoom), 2));
                            }
                        }
                        // Skips the trail byte and advances two cells (24 zoomed columns), the
                        // width the measurement gave this character.
                        c++;
                        lefte += size * w_zoom;
                    }
                }
            }
            else {	// １６ドット！
                lefts = tops = lefte = 0;
                // The 16-dot rows start 11 rows down, so they end on the same row as 24-dot glyphs
                // and the underline again lands at row 27 of the 28-row pitch.
                s = 11;
                for (int c = 0; c < printbytes.Length; c++)
                {
                    if ((printbytes[c] & 0xff) < 0x20)
                    {
                        if ((printbytes[c] & 0xff) == 0x0A)
                        {
                            tops += 28 * h_zoom;		// 改行
                            lefte = 0;
                        }
                        continue;
                    }
                    else if (SingleByte(printbytes[c] & 0xff))
                    {
                        p = CharAdr_GetAdrsANK(size, printbytes[c]);
                        for (int k = 0; k < 16; k++)
                        {
                            // A 16-dot half-width glyph is 16 bytes, one 8-bit row each, tested
                            // with 0x80 >> j.
                            short row = p[k];

                            if (italic)
                            {
                                // The shift runs from 3 columns for rows 0 to 3 down to 0 from row
                                // 12 on, within the 4-column italic allowance of the measured
                                // width.
                                if (k < 4)
                                {
                                    lefts = 3;
                                }
                                else if (k < 8)
                                {
                                    lefts = 2;
                                }
                                else if (k < 12)
                                {
                                    lefts = 1;
                                }
                                else {
                                    lefts = 0;
                                }
                            }

                            for (int j = 0; j < 8; j++)
                            {
                                pos = ((0x80 >> j) & row);
                                if (pos != 0)
                                {
                                    can.FillRect(new CGRect(lefte + ((j + lefts) * w_zoom),
                                            (tops + ((k + s) * h_zoom)),
                                            w_zoom,
                                            h_zoom));
                                    if (bold)
                                    {
                                        can.FillRect(new CGRect(lefte + ((j + lefts + 1) * w_zoom),
                                                (tops + ((k + s) * h_zoom)),
                                                w_zoom,
                                                h_zoom));
                                    }
                                }
                            }
                        }
                        if (under)
                        {
                            if (bold)
                            {
                                can.FillRect(new CGRect(lefte, (tops + ((16 + s) * h_zoom)), (9 * w_zoom), 2));
                            }
                            else {
                                can.FillRect(new CGRect(lefte, (tops + ((16 + s) * h_zoom)), (8 * w_zoom), 2));
                            }
                        }
                        // Advances 8 zoomed columns, one cell at size 16.
                        lefte += (size / 2) * w_zoom;
                        continue;
                    }
                    else {
                        byte[] jis;
                        byte c1, c2;

                        c1 = printbytes[c];
                        c2 = printbytes[c + 1];
                        jis_sjis(ref c1, ref c2);
                        jis = CharAdr_GetAdrsKNJ(size, c1, c2);
                        for (int k = 0; k < 16; k++)
                        {
                            // A 16-dot double-byte glyph is 32 bytes, two per row forming a 16-bit
                            // row tested with 0x8000 >> j.
                            int row = (jis[k * 2] & 0xFF) << 8 | (jis[k * 2 + 1] & 0xFF);

                            if (italic)
                            {
                                if (k < 4)
                                {
                                    lefts = 3;
                                }
                                else if (k < 8)
                                {
                                    lefts = 2;
                                }
                                else if (k < 12)
                                {
                                    lefts = 1;
                                }
                                else {
                                    lefts = 0;
                                }
                            }

                            for (int j = 0; j < 16; j++)
                            {
                                pos = ((0x8000 >> j) & row);
                                if (pos != 0)
                                {
                                    can.FillRect(new CGRect(((lefte + ((j + lefts) * w_zoom))),
                                            (tops + ((k + s) * h_zoom)),
                                            w_zoom,
                                            h_zoom));
                                    if (bold)
                                    {
                                        can.FillRect(new CGRect((lefte + ((j + lefts + 1) * w_zoom)),
                                                (tops + ((k + s) * h_zoom)),
                                                w_zoom,
                                                h_zoom));
                                    }
                                }
                            }
                        }
                        if (under)
                        {
                            if (bold)
                            {
                                can.FillRect(new CGRect(lefte, (tops + ((16 + s) * h_zoom)), (17 * w_zoom), 2));
                            }
                            else {
                                can.FillRect(new CGRect(lefte, (tops + ((16 + s) * h_zoom)), (16 * w_zoom), 2));
                            }
                        }
                        // Skips the trail byte and advances 16 zoomed columns, two cells at size
                        // 16.
                        c++;
                        lefte += size * w_zoom;
                    }
                }
            }

            // The image is taken before EndImageContext, since after that call no context is
            // current to read it from.
            var image = UIGraphics.GetImageFromCurrentImageContext();
            UIGraphics.EndImageContext();
            return image;
        }

        /// <summary>
        /// 16/24 dot common
        /// 16/24ドット共通
        /// </summary>
        public static byte[] CharAdr_GetAdrsANK(int size, byte code)
        {
            // Returns one glyph copied from the single-byte font. Codes below 0x20 would give a
            // negative index, so callers only pass 0x20–0x7F and the half-width katakana
            // 0xA1–0xDF.
            byte[] adrs;

            if (size == 24)
            {
                // The table starts at code 0x20 with 48 bytes per glyph, so 0x41 starts at 0x21 *
                // 48 = 1584, and codes from 0xA1 read further on in the same table by the same
                // formula.
                int idx = (code - 0x20) * 48;
                adrs = new byte[48];

                for (int i = 0; i < 48; i++)
                {
                    adrs[i] = GlobalData.font24_katakana1[idx + i];
                }
            }
            else {
                // 16 bytes per glyph here, so 0x41 starts at 33 * 16 = 528.
                int idx = (code - 0x20) * 16;
                adrs = new byte[16];

                for (int i = 0; i < 16; i++)
                {
                    adrs[i] = GlobalData.font16_katakana1[idx + i];
                }
            }

            return adrs;
        }

        /// <summary>
        /// Copies one double-byte glyph out of Printer_Cgrom24GM: 96 bytes at the CharAdr_AdrsKNJ
        /// offset for size 24, or 32 bytes at that offset plus FONT16_BASE for size 16. code1 and
        /// code2 must already be the row and cell pair made by jis_sjis, and any other size returns
        /// null.
        /// </summary>
        static byte[] CharAdr_GetAdrsKNJ(int size, byte code1, byte code2)
        {
            byte[] adrs = null;

            if (size == 24)
            {	// TRY A 24
                adrs = new byte[96];
                int addr;

                addr = CharAdr_AdrsKNJ(code1, code2, size);
                for (int i = 0; i < adrs.Length; i++)
                {
                    adrs[i] = GlobalData.Printer_Cgrom24GM[addr + i];
                }
            }
            else if (size == 16)
            {		// TRY A 16
                adrs = new byte[32];
                int addr;

                addr = CharAdr_AdrsKNJ(code1, code2, size) + FONT16_BASE;
                for (int i = 0; i < adrs.Length; i++)
                {
                    adrs[i] = GlobalData.Printer_Cgrom24GM[addr + i];
                }
            }

            return adrs;
        }

        /// <summary>
        /// Converts a Shift_JIS lead and trail byte in place into a JIS row and cell pair. Lead
        /// bytes from 0xE0 drop by 0x40 to close the gap left by the single-byte range, and trail
        /// bytes from 0x80 drop by one to skip 0x7F. A trail of 0x9E or more after that gives the
        /// even row of the lead byte's pair, otherwise the odd row. Example: 0x88 0x9F makes trail
        /// 0x9E, so row (0x88 - 0x70) * 2 = 0x30 and cell 0x9E - 0x7D = 0x21.
        /// </summary>
        static void jis_sjis(ref byte c1, ref byte c2)
        {
            if ((c1 & 0xff) >= 0xE0)
            {
                c1 = (byte)((c1 & 0xff) - 0x40);
            }
            if ((c2 & 0xff) >= 0x80)
            {
                c2 = (byte)((c2 & 0xff) - 0x01);
            }
            if ((c2 & 0xff) >= 0x9E)
            {
                c1 = (byte)(((c1 & 0xff) - 0x70) * 2);
                c2 = (byte)((c2 & 0xff) - 0x7d);
            }
            else {
                c1 = (byte)(((c1 & 0xff) - 0x70) * 2 - 1);
                c2 = (byte)((c2 & 0xff) - 0x1f);
            }
        }


        /// <summary>
        /// 表示文字のアドレスを得る
        /// </summary>
        static int CharAdr_AdrsKNJ(byte code1, byte code2, int size)
        {
            int adr;

            // Rows of 0x7F and above are remapped before the address is computed: rows from 0x99
            // fall back to row and cell 0x21 0x21, rows 0x88 to 0x98 move up by 0x44 to 0xCC to
            // 0xDC, rows 0x80 and 0x84 to 0x87 move up by 6, and 0x7F and 0x81 to 0x83 keep their
            // value.
            if ((code1 >= 0x7f))
            {
                if (code1 >= 0x99)
                {
                    code1 = code2 = 0x21; //区点が8821,8845以上(BIG5面空き)はSJISおよびMACのとき　SP [0x7F 0x219B ... 0x95 0x84B0]  Pg80 参照示す
                }
                else if ((code1 >= 0x88))
                {
                    code1 += 0x44;				// 8840h→D480h
                }
                else {
                    switch (code1)
                    {
                        case 0x7f:
                        case 0x81:
                        case 0x82:
                        case 0x83:
                            break;
                        default:
                            code1 += 0x06;			// 8281→04C6, 8285→04a0, C291→05FD 
                            break;
                    }
                }
            }

            if (size == 24)
            {
                // Glyphs are stored row by row from 0x21 0x21, 94 (0x5E) cells per row and 96
                // bytes per glyph; the pair 0x30 0x21 gives 15 * 96 * 94 = 135360.
                adr = (code1 - 0x21) * 96 * 0x5E;
                adr += ((code2 - 0x21) * 0x60);
            }
            else {		// TRY A 16
                // Same layout with 32-byte glyphs: 0x24 0x22 gives 3 * 32 * 94 + 1 * 32 = 9056, to
                // which CharAdr_GetAdrsKNJ then adds FONT16_BASE.
                adr = (code1 - 0x21) * 32 * 0x5E;
                adr += (code2 - 0x21) * 0x20;
            }
            return adr;
        }

        /// <summary>
        /// CharAdr_GetEntryTBLの替わり
        /// </summary>
        /// <param name="num">Num.</param>
        /// <param name="tbl">Tbl.</param>
        /// 戻り値
        /// 0:space 1:半角キャラ 2:全角キャラ 3:未定義
        static byte CharAdr_GetEntryTBL(byte num, byte[] tbl)
        {
            // tbl packs four 2-bit entries per byte with entry 0 in the low two bits, so entry num
            // is read from byte num / 4 at bit 2 * (num % 4); num 6 reads tbl[1] shifted right by
            // 4. Covering every byte value of num needs at least 64 table bytes.
            byte adrs1, adrs2, sht;

            adrs1 = (byte)(num / 4);
            adrs2 = (byte)(num % 4);
            sht = tbl[adrs1];

            // A shift of zero would change nothing, so the first entry of each byte is only
            // masked.
            if (adrs2 != 0)
            {
                adrs2 <<= 1;
                sht >>= adrs2;
            }

            return (byte)(sht & 0x03);
        }
    }
}
