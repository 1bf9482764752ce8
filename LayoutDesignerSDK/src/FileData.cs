/*
 * Reads and writes layout documents in a binary form made of a fixed header, a run of object
 * records and two string lists. It also handles a small key=value settings file, PNG image saving
 * and a separate binary macro file. ConvertFromSop and ConvertToSop walk the object list in
 * GlobalData and pick a Get or Set helper for each record by its ObjectType; each pair of helpers
 * reads and writes the same fields in the same order with BinaryReader and BinaryWriter. Every
 * helper turns an exception into false, and the converters stop at the first false. FileLoad and
 * FileSave open the streams around the converters, and all document state lives in GlobalData: the
 * header, the object list, the mask lists and the edit info.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;

namespace LayoutDesignerSDK
{
    /// <summary>
    /// Has no fields, so instances carry no state. FileLoad, FileSave and OverWrite are instance
    /// methods and everything else is static, so the converters and file helpers can be called
    /// without creating a FileData.
    /// </summary>
    class FileData
    {
        /// <summary>
        /// Sets nothing up, because the class keeps no fields.
        /// </summary>
        public FileData(){
        }

        /// <summary>
        /// Reads two bytes at off as a big-endian value, so data[off] becomes the high byte. For
        /// the bytes 0x12 and 0x34 the result is 0x1234. This is the reverse of the little-endian
        /// order that the BinaryReader-based helpers below use.
        /// </summary>
        private static UInt16 Swap16(byte[] data, int off)
        {
            return (UInt16)((data[((off) + 0)] << 8) | (data[((off) + 1)] << 0));
        }

        /// <summary>
        /// Reads four bytes at off as a big-endian value, first byte most significant. The bytes
        /// 0x01, 0x02, 0x03 and 0x04 give 0x01020304. The shifts are done in int, and the cast to
        /// UInt32 keeps the bit pattern, so a first byte of 0x80 or more still yields the expected
        /// unsigned value.
        /// </summary>
        private static UInt32 Swap32(byte[] data, int off)
        {
            return (UInt32)((data[((off) + 0)] << 24) | (data[((off) + 1)] << 16) | (data[((off) + 2)] << 8) | (data[((off) + 3)] << 0));
        }

        /// <summary>
        /// Writes bin high byte first at position po and advances po by two, so that back-to-back
        /// calls fill the buffer in order. For 0x1234 it stores 0x12 and then 0x34, which Swap16 at
        /// the same offset reads back as 0x1234.
        /// </summary>
        private static void SetSwap16(UInt16 bin, ref byte[] data, ref int po)
        {
            data[po++] = (byte)((bin >> 8) & 0xff);
            data[po++] = (byte)(bin & 0xff);
        }

        /// <summary>
        /// Writes the four bytes of bin from most to least significant and advances po by four. It
        /// is the inverse of Swap32 at the same starting offset: writing 0x01020304 stores 0x01,
        /// 0x02, 0x03, 0x04.
        /// </summary>
        private static void SetSwap32(UInt32 bin, ref byte[] data, ref int po)
        {
            data[po++] = (byte)((bin >> 24) & 0xff);
            data[po++] = (byte)((bin >> 16) & 0xff);
            data[po++] = (byte)((bin >> 8) & 0xff);
            data[po++] = (byte)((bin >> 0) & 0xff);
        }

        /// <summary>
        /// The whole marshalled struct size is read in one call, and the number of bytes actually
        /// read is not checked. A short file leaves zero bytes in the tail of the header.
        /// </summary>
        private static  bool SopHeaderRead(string filePath, ref StructData.SOP_HEADER header)
        {
            int size;

            try
            {
                // FileShare.None asks for exclusive access, so the open can fail while another
                // handle holds the file. That exception, like any other here, is caught below and
                // reported as false.
                using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // The byte count comes from the marshalled layout of SOP_HEADER, so this read
                    // follows the layout attributes of that struct and not the field list that
                    // SopHeaderGet reads.
                    size = Marshal.SizeOf(header);
                    byte[] bytes = new byte[size];
                    stream.Read(bytes, 0, size);
                    // The buffer is pinned so that its address stays fixed while PtrToStructure
                    // copies from it. The handle must be freed afterwards to release the pin.
                    GCHandle gch = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                    // The bytes are copied into the struct in the machine's own byte order,
                    // without the conversion that the Swap helpers perform.
                    header = (StructData.SOP_HEADER)Marshal.PtrToStructure(gch.AddrOfPinnedObject(), typeof(StructData.SOP_HEADER));
                    gch.Free();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// After saving to the current file name, the edit flag is set.
        /// </summary>
        public void OverWrite(){
            // Writes to the file name held in EditInfo. FileSave chooses between Create and
            // Truncate itself, so the target file may be new or may already exist.
            FileSave(GlobalData.EditInfo.file_name);
            GlobalData.EditInfo.edit_flg = true;
        }

        /// <summary>
        /// Returns the file's length in bytes on success and -1 when ConvertFromSop reports a
        /// failure. Exceptions thrown while opening the file are not caught here and reach the
        /// caller.
        /// </summary>
        public int FileLoad(string file)
        {
            FileStream sop_src;
            int sop_size;

            // The stream is not wrapped in using. If ConvertFromSop throws, it stays open; a file
            // that it cannot read to the end gives -1.
            sop_src = new FileStream(file, FileMode.Open, FileAccess.Read);
            // The length is taken before any conversion runs and is cast to int. It is the value
            // returned on success.
            sop_size = (int)sop_src.Length;

            // ConvertFromSop clears and then refills GlobalData's object list. After a failure,
            // that list holds only the objects read before the bad record.
            bool ret = ConvertFromSop(sop_src);

            sop_src.Dispose();
            if (ret == false)
            {
                return -1;
            }

            // Plotting runs only after a conversion that succeeded.
            ViewData.PlotData(0);

            return sop_size;
        }


        /// <summary>
        /// Sop形式ファイルに保存
        /// </summary>
        public bool FileSave(string file)
        {
            FileStream sop_dst;

            try{
                // If Create fails, the code retries with Truncate. The result is that of
                // ConvertToSop.
                sop_dst = new FileStream(file, FileMode.Create, FileAccess.Write);

            }catch{
                // Truncate requires the file to exist already. An exception from this second
                // attempt is not caught and reaches the caller.
                sop_dst = new FileStream(file, FileMode.Truncate, FileAccess.Write);
            }

            // ConvertToSop writes through BinaryWriters that wrap this stream and are never
            // disposed, so the stream stays open. The Dispose below flushes whatever the
            // FileStream still holds in its buffer.
            bool ret = ConvertToSop(sop_dst);

            // Dispose runs whether ConvertToSop succeeded or not, so a save that failed partway
            // leaves behind whatever bytes were written before the failure.
            sop_dst.Dispose();

            return ret;
        }
        
        /// <summary>
        /// Fields are read in file order with BinaryReader, so they are little-endian, unlike the
        /// Swap helpers above. The order must match SopHeaderSet field for field.
        /// </summary>
        private static bool SopHeaderGet(ref StructData.SOP_HEADER header, FileStream fs)
        {
            // The BinaryReader is not disposed, so the FileStream stays open. It is left
            // positioned just after the 100 header bytes (25 fields of 4 bytes), ready for the
            // object records.
            var br = new BinaryReader(fs);
            try
            {
                // HeaderSize is read like any other field and is never used to skip bytes. The
                // object records therefore always start 100 bytes after the start of the header.
                header.HeaderSize = br.ReadUInt32();
                header.MagicNumber = br.ReadUInt32();
                header.MajorVersion = br.ReadUInt32();
                header.MinorVersion = br.ReadUInt32();
                header.Printer = br.ReadUInt32();
                header.Zoom = br.ReadUInt32();
                header.Grid = br.ReadUInt32();
                header.GridUnit = br.ReadUInt32();
                header.GridAlign = br.ReadUInt32();
                header.PageWidth = br.ReadUInt32();
                header.PageHeight = br.ReadUInt32();
                header.MarginTop = br.ReadUInt32();
                header.MarginBottom = br.ReadUInt32();
                header.MarginLeft = br.ReadUInt32();
                header.MarginRight = br.ReadUInt32();
                // ObjectNum is the count that ConvertFromSop loops on. The per-type counts that
                // follow it are read and stored in the header.
                header.ObjectNum = br.ReadUInt32();
                header.TextNum = br.ReadUInt32();
                header.PTextNum = br.ReadUInt32();
                header.RectNum = br.ReadUInt32();
                header.FillNum = br.ReadUInt32();
                header.LineNum = br.ReadUInt32();
                header.ImageNum = br.ReadUInt32();
                header.Bar1Num = br.ReadUInt32();
                header.Bar2Num = br.ReadUInt32();
                header.MacroNum = br.ReadUInt32();
            }
            catch
            {
                // A stream that ends before all 25 values are read throws EndOfStreamException,
                // which is caught here. The fields read before that point keep their new values in
                // header.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the same 25 UInt32 fields in little-endian order, 100 bytes in all, in the exact
        /// order that SopHeaderGet reads them.
        /// </summary>
        private static bool SopHeaderSet(StructData.SOP_HEADER header, FileStream fs)
        {
            // The writer is left undisposed, so the caller's stream stays open for the object
            // records that follow the header.
            var bw = new BinaryWriter(fs);

            try
            {
                bw.Write(header.HeaderSize);
                bw.Write(header.MagicNumber); 
                bw.Write(header.MajorVersion); 
                bw.Write(header.MinorVersion); 
                bw.Write(header.Printer); 
                bw.Write(header.Zoom); 
                bw.Write(header.Grid); 
                bw.Write(header.GridUnit); 
                bw.Write(header.GridAlign); 
                bw.Write(header.PageWidth); 
                bw.Write(header.PageHeight); 
                bw.Write(header.MarginTop); 
                bw.Write(header.MarginBottom); 
                bw.Write(header.MarginLeft); 
                bw.Write(header.MarginRight); 
                bw.Write(header.ObjectNum); 
                bw.Write(header.TextNum); 
                bw.Write(header.PTextNum); 
                bw.Write(header.RectNum); 
                bw.Write(header.FillNum); 
                bw.Write(header.LineNum); 
                bw.Write(header.ImageNum); 
                bw.Write(header.Bar1Num); 
                bw.Write(header.Bar2Num); 
                bw.Write(header.MacroNum);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The name is a 32-bit byte count followed by that many bytes. A negative count makes
        /// ReadBytes throw, and that is reported as false.
        /// </summary>
        private static bool ObjectHeaderGet(ref StructData.SOP_OBJECT_HEADER header, FileStream fs)
        {
            var br = new BinaryReader(fs);
            try
            {
                header.ObjectType = br.ReadUInt32();
                // The length is read as a signed int so that it can be passed straight to
                // ReadBytes. A length of zero gives an empty name.
                header.ObjectNameSize = br.ReadInt32();

                // At end of stream, ReadBytes returns fewer bytes instead of throwing. A truncated
                // name therefore decodes whatever bytes are present, and the next ReadUInt32 is
                // what throws.
                byte[] buf = br.ReadBytes(header.ObjectNameSize);
                header.ObjectName = Encoding.UTF8.GetString(buf);

                // ConvertFromSop looks at both the low and the high 16 bits of this value. It is
                // stored in the header exactly as read.
                header.OperationType = br.ReadUInt32();
                header.ObjectWidth = br.ReadUInt32();
                header.ObjectHeight = br.ReadUInt32();
                header.ObjectStartX = br.ReadUInt32();
                header.ObjectStartY = br.ReadUInt32();
                header.ObjectEndX = br.ReadUInt32();
                header.ObjectEndY = br.ReadUInt32();
                header.ObjectAngle = br.ReadUInt32();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes the fields in the order ObjectHeaderGet reads them. ObjectNameSize itself is
        /// never written; the length prefix is recomputed from the encoded name, so an out-of-date
        /// size field has no effect on the file.
        /// </summary>
        private static bool ObjectHeaderSet(StructData.SOP_OBJECT_HEADER header, FileStream fs)
        {
            int i;

            var bw = new BinaryWriter(fs);

            try
            {
                bw.Write(header.ObjectType);

                // The name is written as UTF-8, as it is read back.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(header.ObjectName);
                // A null ObjectName makes GetBytes throw, and the method then returns false after
                // the ObjectType bytes have already been written.
                i = bytes.Length;
                // i is an int, so the prefix takes four bytes and matches the ReadInt32 on load.
                // For the name "AB" this writes 2 followed by the two bytes.
                bw.Write(i);
                bw.Write(bytes);

                bw.Write(header.OperationType);
                bw.Write(header.ObjectWidth);
                bw.Write(header.ObjectHeight);
                bw.Write(header.ObjectStartX);
                bw.Write(header.ObjectStartY);
                bw.Write(header.ObjectEndX);
                bw.Write(header.ObjectEndY);
                bw.Write(header.ObjectAngle);
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Every variable-length string here is a 32-bit byte count followed by UTF-8 bytes. The
        /// field order must match ObjectTextSet exactly, or every later object will be misread.
        /// </summary>
        private static bool ObjectTextGet(ref StructData.SOP_OBJECT_TEXT text, FileStream fs)
        {
            var br = new BinaryReader(fs);
            try
            {
                // Text, FontName and SerialFormat each sit behind their own byte count. For a text
                // of "é" the count is 2, because UTF-8 uses two bytes for that character.
                text.TextSize = br.ReadInt32();

                byte[] buf = br.ReadBytes(text.TextSize);
                text.Text = Encoding.UTF8.GetString(buf);

                text.FontNameSize = br.ReadInt32();

                buf = br.ReadBytes(text.FontNameSize);
                text.FontName = Encoding.UTF8.GetString(buf);

                // The twenty values from FontSize through SerialCounter are fixed four-byte
                // fields, 80 bytes in all, between the font name and the serial format string.
                text.FontSize = br.ReadUInt32();
                text.FontItalic = br.ReadUInt32();
                text.FontUnderline = br.ReadUInt32();
                text.FontStrikeout = br.ReadUInt32();
                text.FontBold = br.ReadUInt32();
                text.CharSet = br.ReadUInt32();
                text.Align = br.ReadUInt32();
                text.AutoSize = br.ReadUInt32();
                // ConvertFromSop tests DateTime, DateTimeSelect and DateTimeType after loading,
                // and it may replace the Text read above.
                text.DateTime = br.ReadUInt32();
                text.DateTimeSelect = br.ReadUInt32();
                text.DateTimeType = br.ReadUInt32();
                text.DateTimeOffset1 = br.ReadUInt32();
                text.DateTimeOffset2 = br.ReadUInt32();
                text.PrinterClock = br.ReadUInt32();
                text.PrinterClockType = br.ReadUInt32();
                text.SerialNumber = br.ReadUInt32();
                text.SerialNumberType = br.ReadUInt32();
                text.SerialIncDec = br.ReadUInt32();
                text.ObjectIncDec = br.ReadUInt32();
                text.SerialCounter = br.ReadUInt32();
                // SerialFormatSize is the third length prefix in this record. The four counter
                // fields follow its bytes.
                text.SerialFormatSize = br.ReadInt32();
                
                buf = br.ReadBytes(text.SerialFormatSize);
                text.SerialFormat = Encoding.UTF8.GetString(buf);

                text.CounterInit = br.ReadUInt32();
                text.CounterMax = br.ReadUInt32();
                text.PrintSerial = br.ReadUInt32();
                text.PrintObject = br.ReadUInt32();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes the same sequence that ObjectTextGet reads. Each length prefix is recomputed from
        /// the UTF-8 bytes, so the stored TextSize, FontNameSize and SerialFormatSize are not
        /// written.
        /// </summary>
        private static bool ObjectTextSet(StructData.SOP_OBJECT_TEXT text, FileStream fs)
        {
            int i;

            var bw = new BinaryWriter(fs);

            try
            {
                // A null Text, FontName or SerialFormat makes GetBytes throw. The method then
                // returns false with part of the record already written to the stream.
                byte[] bytes = Encoding.UTF8.GetBytes(text.Text);
                i = bytes.Length;
                bw.Write(i);
                bw.Write(bytes);

                bytes = Encoding.UTF8.GetBytes(text.FontName);
                i = bytes.Length;
                bw.Write(i);
                bw.Write(bytes);

                bw.Write(text.FontSize);
                bw.Write(text.FontItalic);
                bw.Write(text.FontUnderline);
                bw.Write(text.FontStrikeout);
                bw.Write(text.FontBold);
                bw.Write(text.CharSet);
                bw.Write(text.Align);
                bw.Write(text.AutoSize);
                bw.Write(text.DateTime);
                bw.Write(text.DateTimeSelect);
                bw.Write(text.DateTimeType);
                bw.Write(text.DateTimeOffset1);
                bw.Write(text.DateTimeOffset2);
                bw.Write(text.PrinterClock);
                bw.Write(text.PrinterClockType);
                bw.Write(text.SerialNumber);
                bw.Write(text.SerialNumberType);
                bw.Write(text.SerialIncDec);
                bw.Write(text.ObjectIncDec);
                bw.Write(text.SerialCounter);

                bytes = Encoding.UTF8.GetBytes(text.SerialFormat);
                i = bytes.Length;
                bw.Write(i);
                bw.Write(bytes);

                bw.Write(text.CounterInit);
                bw.Write(text.CounterMax);
                bw.Write(text.PrintSerial);
                bw.Write(text.PrintObject);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This layout differs from ObjectTextGet: there is no font name, and there are printer
        /// font and zoom fields instead.
        /// </summary>
        private static bool ObjectPrinterTextGet(ref StructData.SOP_OBJECT_TEXT_PRINTER text, FileStream fs)
        {
            var br = new BinaryReader(fs);
            try
            {
                // Only Text and SerialFormat are length-prefixed in this record. PrinterFont and
                // the two zoom values are plain four-byte fields.
                text.TextSize = br.ReadInt32();

                byte[] buf = br.ReadBytes(text.TextSize);
                text.Text = Encoding.UTF8.GetString(buf);

                text.PrinterFont = br.ReadUInt32();
                text.FontBold = br.ReadUInt32();
                text.FontUnderline = br.ReadUInt32();
                text.FontItalic = br.ReadUInt32();
                text.HeightZoom = br.ReadUInt32();
                text.WidthZoom = br.ReadUInt32();
                // From DateTime to the end, the layout is the same as in ObjectTextGet, including
                // the serial format string and the four counter fields.
                text.DateTime = br.ReadUInt32();
                text.DateTimeSelect = br.ReadUInt32();
                text.DateTimeType = br.ReadUInt32();
                text.DateTimeOffset1 = br.ReadUInt32();
                text.DateTimeOffset2 = br.ReadUInt32();
                text.PrinterClock = br.ReadUInt32();
                text.PrinterClockType = br.ReadUInt32();
                text.SerialNumber = br.ReadUInt32();
                text.SerialNumberType = br.ReadUInt32();
                text.SerialIncDec = br.ReadUInt32();
                text.ObjectIncDec = br.ReadUInt32();
                text.SerialCounter = br.ReadUInt32();
                text.SerialFormatSize = br.ReadInt32();
                buf = br.ReadBytes(text.SerialFormatSize);
                text.SerialFormat = Encoding.UTF8.GetString(buf);

                text.CounterInit = br.ReadUInt32();
                text.CounterMax = br.ReadUInt32();
                text.PrintSerial = br.ReadUInt32();
                text.PrintObject = br.ReadUInt32();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Mirrors ObjectPrinterTextGet field for field. The two length prefixes are taken from the
        /// encoded strings, not from TextSize or SerialFormatSize.
        /// </summary>
        private static bool ObjectPrinterTextSet(StructData.SOP_OBJECT_TEXT_PRINTER text, FileStream fs)
        {
            int i;

            var bw = new BinaryWriter(fs);

            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text.Text);
                i = bytes.Length;
                bw.Write(i);
                bw.Write(bytes);

                bw.Write(text.PrinterFont);
                bw.Write(text.FontBold);
                bw.Write(text.FontUnderline);
                bw.Write(text.FontItalic);
                bw.Write(text.HeightZoom);
                bw.Write(text.WidthZoom);
                bw.Write(text.DateTime);
                bw.Write(text.DateTimeSelect);
                bw.Write(text.DateTimeType);
                bw.Write(text.DateTimeOffset1);
                bw.Write(text.DateTimeOffset2);
                bw.Write(text.PrinterClock);
                bw.Write(text.PrinterClockType);
                bw.Write(text.SerialNumber);
                bw.Write(text.SerialNumberType);
                bw.Write(text.SerialIncDec);
                bw.Write(text.ObjectIncDec);
                bw.Write(text.SerialCounter);

                bytes = Encoding.UTF8.GetBytes(text.SerialFormat);
                i = bytes.Length;
                bw.Write(i);
                bw.Write(bytes);

                bw.Write(text.CounterInit);
                bw.Write(text.CounterMax);
                bw.Write(text.PrintSerial);
                bw.Write(text.PrintObject);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads three four-byte fields, 12 bytes with no length prefix. The reader stays aligned
        /// with the next record only if ObjectRectangleSet writes exactly these three fields.
        /// </summary>
        private static bool ObjectRectangleGet(ref StructData.SOP_OBJECT_RECTANGLE rect, FileStream fs)
        {
            var br = new BinaryReader(fs);

            try
            {
                rect.LineType = br.ReadUInt32();
                rect.LineWidth = br.ReadUInt32();
                rect.CornerType = br.ReadUInt32();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes the 12 bytes that ObjectRectangleGet reads, in the same order.
        /// </summary>
        private static bool ObjectRectangleSet(StructData.SOP_OBJECT_RECTANGLE rect, FileStream fs)
        {
            var bw = new BinaryWriter(fs);

            try
            {
                bw.Write(rect.LineType);
                bw.Write(rect.LineWidth);
                bw.Write(rect.CornerType);
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads 8 bytes: the fill color first, then the corner type.
        /// </summary>
        private static bool ObjectFillGet(ref StructData.SOP_OBJECT_FILL fill, FileStream fs)
        {
            var br = new BinaryReader(fs);
            try
            {
                fill.FillColor = br.ReadUInt32();
                fill.CornerType = br.ReadUInt32();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes the fill color and then the corner type, 8 bytes, in the same order as
        /// ObjectFillGet.
        /// </summary>
        private static bool ObjectFillSet(StructData.SOP_OBJECT_FILL fill, FileStream fs)
        {
            var bw = new BinaryWriter(fs);
            try
            {
                bw.Write(fill.FillColor);
                bw.Write(fill.CornerType);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads 8 bytes: the line type and then the line width.
        /// </summary>
        private static bool ObjectLineGet(ref StructData.SOP_OBJECT_LINE line, FileStream fs)
        {
            var br = new BinaryReader(fs);
            try
            {
                line.LineType = br.ReadUInt32();
                line.LineWidth = br.ReadUInt32();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes the 8 bytes that ObjectLineGet reads.
        /// </summary>
        private static bool ObjectLineSet(StructData.SOP_OBJECT_LINE line, FileStream fs)
        {
            var bw = new BinaryWriter(fs);
            try
            {
                bw.Write(line.LineType);
                bw.Write(line.LineWidth);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The pixel data is stored as OriginalDataSize followed by that many bytes. The writer
        /// emits the stored size, not the array length, so the two must agree for the file to
        /// reload.
        /// </summary>
        private static bool ObjectImageGet(ref StructData.SOP_OBJECT_IMAGE image, FileStream fs)
        {
            var br = new BinaryReader(fs);
            try
            {
                // Width, height and line size are signed, while Aspect is unsigned; each takes
                // four bytes.
                image.OriginalWidth = br.ReadInt32();
                image.OriginalHeight = br.ReadInt32();
                image.OriginalLineSize = br.ReadInt32();

                image.Aspect = br.ReadUInt32();

                // A size of zero gives an empty array. A size larger than the bytes that remain
                // gives a shorter array instead of an exception, so the error appears at the next
                // record's read.
                image.OriginalDataSize = br.ReadInt32();

                image.OriginalData = br.ReadBytes(image.OriginalDataSize);
            }
            catch
            {
                return false;
            }
            return true;
        }
        private static bool ObjectImageSet(StructData.SOP_OBJECT_IMAGE image, FileStream fs)
        {
            var bw = new BinaryWriter(fs);
            try
            {
                bw.Write(image.OriginalWidth);
                bw.Write(image.OriginalHeight);
                bw.Write(image.OriginalLineSize);
                bw.Write(image.Aspect);
                bw.Write(image.OriginalDataSize);
                // Write(byte[]) writes the whole array with no prefix of its own; the prefix is
                // the OriginalDataSize written just before it. A null array makes this throw,
                // which returns false.
                bw.Write(image.OriginalData);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads four signed settings, then the barcode data string, then the serial fields in the
        /// same shape as the text records.
        /// </summary>
        private static bool ObjectBarcode1dGet(ref StructData.SOP_OBJECT_BARCODE_1D barcode, FileStream fs)
        {
            var br = new BinaryReader(fs);
            try
            {
                barcode.BarcodeType = br.ReadInt32();
                barcode.HriLocate = br.ReadInt32();
                barcode.HriSize = br.ReadInt32();
                barcode.BarWidth = br.ReadInt32();
                // BarcodeData is UTF-8 behind its own byte count. For "123" the count is 3.
                barcode.BarcodeDataSize = br.ReadInt32();

                byte[] buf = br.ReadBytes(barcode.BarcodeDataSize);
                barcode.BarcodeData = Encoding.UTF8.GetString(buf);

                barcode.SerialNumber = br.ReadUInt32();
                barcode.SerialNumberType = br.ReadUInt32();
                barcode.SerialIncDec = br.ReadUInt32();
                barcode.ObjectIncDec = br.ReadUInt32();
                barcode.SerialCounter = br.ReadUInt32();
                barcode.SerialFormatSize = br.ReadInt32();

                buf = br.ReadBytes(barcode.SerialFormatSize);
                barcode.SerialFormat = Encoding.UTF8.GetString(buf);

                barcode.CounterInit = br.ReadUInt32();
                barcode.CounterMax = br.ReadUInt32();
                barcode.PrintSerial = br.ReadUInt32();
                barcode.PrintObject = br.ReadUInt32();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Mirrors ObjectBarcode1dGet. The two string prefixes come from the encoded bytes, not
        /// from BarcodeDataSize or SerialFormatSize.
        /// </summary>
        private static bool ObjectBarcode1dSet(StructData.SOP_OBJECT_BARCODE_1D barcode, FileStream fs)
        {
            int i;

            var bw = new BinaryWriter(fs);

            try
            {
                bw.Write(barcode.BarcodeType);
                bw.Write(barcode.HriLocate);
                bw.Write(barcode.HriSize);
                bw.Write(barcode.BarWidth);

                byte[] bytes = Encoding.UTF8.GetBytes(barcode.BarcodeData);
                i = bytes.Length;
                bw.Write(i);
                bw.Write(bytes);

                bw.Write(barcode.SerialNumber);
                bw.Write(barcode.SerialNumberType);
                bw.Write(barcode.SerialIncDec);
                bw.Write(barcode.ObjectIncDec);
                bw.Write(barcode.SerialCounter);

                bytes = Encoding.UTF8.GetBytes(barcode.SerialFormat);
                i = bytes.Length;
                bw.Write(i);
                bw.Write(bytes);

                bw.Write(barcode.CounterInit);
                bw.Write(barcode.CounterMax);
                bw.Write(barcode.PrintSerial);
                bw.Write(barcode.PrintObject);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Has the same shape as the 1D reader, except that the three settings after the type are
        /// cell size, symbol size and error correction level.
        /// </summary>
        private static bool ObjectBarcode2dGet(ref StructData.SOP_OBJECT_BARCODE_2D barcode, FileStream fs)
        {
            var br = new BinaryReader(fs);
            try
            {
                barcode.BarcodeType = br.ReadInt32();
                barcode.CellSize = br.ReadInt32();
                barcode.SymbolSize = br.ReadInt32();
                barcode.EccLevel = br.ReadInt32();
                barcode.BarcodeDataSize = br.ReadInt32();

                byte[] buf = br.ReadBytes(barcode.BarcodeDataSize);
                barcode.BarcodeData = Encoding.UTF8.GetString(buf);

                barcode.SerialNumber = br.ReadUInt32();
                barcode.SerialNumberType = br.ReadUInt32();
                barcode.SerialIncDec = br.ReadUInt32();
                barcode.ObjectIncDec = br.ReadUInt32();
                barcode.SerialCounter = br.ReadUInt32();
                barcode.SerialFormatSize = br.ReadInt32();

                buf = br.ReadBytes(barcode.SerialFormatSize);
                barcode.SerialFormat = Encoding.UTF8.GetString(buf);

                barcode.CounterInit = br.ReadUInt32();
                barcode.CounterMax = br.ReadUInt32();
                barcode.PrintSerial = br.ReadUInt32();
                barcode.PrintObject = br.ReadUInt32();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Mirrors ObjectBarcode2dGet, with prefixes recomputed from the encoded strings.
        /// </summary>
        private static bool ObjectBarcode2dSet(StructData.SOP_OBJECT_BARCODE_2D barcode, FileStream fs)
        {
            int i;

            var bw = new BinaryWriter(fs);

            try
            {
                bw.Write(barcode.BarcodeType);
                bw.Write(barcode.CellSize);
                bw.Write(barcode.SymbolSize);
                bw.Write(barcode.EccLevel);

                byte[] bytes = Encoding.UTF8.GetBytes(barcode.BarcodeData);
                i = bytes.Length;
                bw.Write(i);
                bw.Write(bytes);

                bw.Write(barcode.SerialNumber);
                bw.Write(barcode.SerialNumberType);
                bw.Write(barcode.SerialIncDec);
                bw.Write(barcode.ObjectIncDec);
                bw.Write(barcode.SerialCounter);

                bytes = Encoding.UTF8.GetBytes(barcode.SerialFormat);
                i = bytes.Length;
                bw.Write(i);
                bw.Write(bytes);

                bw.Write(barcode.CounterInit);
                bw.Write(barcode.CounterMax);
                bw.Write(barcode.PrintSerial);
                bw.Write(barcode.PrintObject);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each command is stored as an ID, a 32-bit length and ASCII bytes. The start list and the
        /// end list each carry their own count.
        /// </summary>
        private static bool ObjectMacroGet(ref StructData.SOP_OBJECT_MACRO macro, FileStream fs)
        {
            var br = new BinaryReader(fs);
            try
            {
                macro.CommandType = br.ReadUInt32();
                // The count is unsigned while the loop index is an int, so the comparison in the
                // loop is done in long. The loop ends when j reaches the count or when a read
                // throws at the end of the stream.
                macro.StartCommandNumber = br.ReadUInt32();
                
                byte[] buf;
                // DocMacro is reused across iterations and boxed by ArrayList.Add. If it is a
                // struct, each entry is a copy.
                StructData.DocMacro doc_macro = new StructData.DocMacro();
                ArrayList s_cmd = new ArrayList();

                for (int j = 0; j < macro.StartCommandNumber; j++)
                {
                    doc_macro.CommandId = br.ReadUInt32();
                    doc_macro.CommandSize = br.ReadInt32();
                    // The command bytes are decoded as ASCII, so any byte above 127 becomes '?'.
                    buf = br.ReadBytes(doc_macro.CommandSize);
                    doc_macro.Command = Encoding.ASCII.GetString(buf);

                    s_cmd.Add(doc_macro);
                }
                // The list is assigned even when the count is zero, so StartCommand is then an
                // empty list, not null.
                macro.StartCommand = s_cmd;

                // The end-command count follows directly after the bytes of the last start
                // command.
                macro.EndCommandNumber = br.ReadUInt32();

                StructData.DocMacro doc_macro2 = new StructData.DocMacro();
                ArrayList e_cmd = new ArrayList();

                for (int j = 0; j < macro.EndCommandNumber; j++)
                {
                    doc_macro2.CommandId = br.ReadUInt32();
                    doc_macro2.CommandSize = br.ReadInt32();

                    buf = br.ReadBytes(doc_macro2.CommandSize);
                    doc_macro2.Command = Encoding.ASCII.GetString(buf);

                    e_cmd.Add(doc_macro2);
                }
                macro.EndCommand = e_cmd;
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes the counts from StartCommandNumber and EndCommandNumber, not from the sizes of
        /// the lists. Each command length is recomputed from its ASCII bytes, so CommandSize is
        /// never written.
        /// </summary>
        private static bool ObjectMacroSet(StructData.SOP_OBJECT_MACRO macro, FileStream fs)
        {
            var bw = new BinaryWriter(fs);
            try
            {
                bw.Write(macro.CommandType);
                bw.Write(macro.StartCommandNumber);

                byte[] bytes;
                int i, j;
                StructData.DocMacro doc_macro;
                ArrayList s_cmd = macro.StartCommand;

                // The loop runs to the stored count, not to the list length. A list shorter than
                // StartCommandNumber throws, and that is reported as false.
                for (i = 0; i < macro.StartCommandNumber; i++)
                {
                    // Each entry is unboxed as DocMacro. Any other element type throws
                    // InvalidCastException, and the method returns false.
                    doc_macro = (StructData.DocMacro)s_cmd[i];

                    bw.Write(doc_macro.CommandId);

                    // Characters outside ASCII are encoded as '?', one byte each, so the written
                    // length always equals the number of bytes that ObjectMacroGet will read back.
                    bytes = Encoding.ASCII.GetBytes(doc_macro.Command);
                    j = bytes.Length;
                    bw.Write(j);
                    bw.Write(bytes);
                }

                bw.Write(macro.EndCommandNumber);

                StructData.DocMacro doc_macro2;
                ArrayList e_cmd = macro.EndCommand;

                // The end loop follows the same rule as the start loop: the stored count drives
                // it, and a shorter list throws.
                for (i = 0; i < macro.EndCommandNumber; i++)
                {
                    doc_macro2 = (StructData.DocMacro)e_cmd[i];

                    bw.Write(doc_macro2.CommandId);
                    
                    bytes = Encoding.ASCII.GetBytes(doc_macro2.Command);
                    j = bytes.Length;
                    bw.Write(j);
                    bw.Write(bytes);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The list is cleared before reading. On a read error it keeps whatever entries were added
        /// up to that point.
        /// </summary>
        private static bool MouseMaskGet(FileStream fs)
        {
            var br = new BinaryReader(fs);

            // The clear happens outside the try block, so the old entries are gone even when the
            // very first read fails.
            GlobalData.MouseMaskList.Clear();

            try
            {
                byte[] buf;
                string str;
                // The count is signed, so a value of zero or below reads no entries.
                int count = br.ReadInt32();
                for (int j = 0; j < count; j++)
                {
                    int len = br.ReadInt32();
                    buf = br.ReadBytes(len);
                    // Each entry is a four-byte length followed by that many ASCII bytes.
                    str = Encoding.ASCII.GetString(buf);
                    GlobalData.MouseMaskList.Add(str);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes the list size, then each entry as a four-byte length and its ASCII bytes, which
        /// is the form MouseMaskGet reads.
        /// </summary>
        private static bool MouseMaskSet(FileStream fs)
        {
            var bw = new BinaryWriter(fs);

            byte[] strBuf;
            int i, strlen;
            int count = GlobalData.MouseMaskList.Count;

            try
            {
                bw.Write(count);
                for (i = 0; i < count; i++)
                {
                    // Each element is cast to string. A non-string entry throws, and the method
                    // returns false after a partial write.
                    string str = (string)GlobalData.MouseMaskList[i];
                    strBuf = Encoding.ASCII.GetBytes(str);
                    strlen = strBuf.Length;

                    bw.Write(strlen);
                    bw.Write(strBuf);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same form and rules as MouseMaskGet, but fills ViewMaskList.
        /// </summary>
        private static bool ViewMaskGet(FileStream fs)
        {
            var br = new BinaryReader(fs);

            GlobalData.ViewMaskList.Clear();

            try
            {
                byte[] buf;
                string str;
                int count = br.ReadInt32();
                for (int j = 0; j < count; j++)
                {
                    int len = br.ReadInt32();
                    buf = br.ReadBytes(len);
                    str = Encoding.ASCII.GetString(buf);
                    GlobalData.ViewMaskList.Add(str);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Uses the same form as MouseMaskSet, but writes ViewMaskList.
        /// </summary>
        private static bool ViewMaskSet(FileStream fs)
        {
            var bw = new BinaryWriter(fs);

            byte[] strBuf;
            int i, strlen;
            int count = GlobalData.ViewMaskList.Count;

            try
            {
                bw.Write(count);
                for (i = 0; i < count; i++)
                {
                    string str = (string)GlobalData.ViewMaskList[i];
                    strBuf = Encoding.ASCII.GetBytes(str);
                    strlen = strBuf.Length;

                    bw.Write(strlen);
                    bw.Write(strBuf);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>Sop形式ファイルからGlobalData形式へ変換します。
        /// </summary>
        /// <remarks>
        /// global_dataのsop_header,object_listを更新する
        /// </remarks>
        /// <history>
        /// v1.0.0 : 2013.09.05 新規作成
        /// </history>
        public static bool ConvertFromSop(FileStream fs)
        {
            int i, j;

            StructData.SOP_HEADER header = new StructData.SOP_HEADER();
            // StorageObj is a struct that is filled field by field. Each Add boxes a copy, so
            // reusing the variable for the next object does not change entries already in the
            // list.
            StructData.StorageObjectItem StorageObj;

            // unique_no stays 0 if no object carries one of the four multi operations, and
            // multi_unique_no then becomes 1.
            int unique_no = 0;

            // Both lists are cleared before the header is read, so any failure below leaves them
            // empty or only partly filled. ObjectViewList is emptied here and not refilled.
            GlobalData.ObjectAllList.Clear();
            GlobalData.ObjectViewList.Clear();

            if (!SopHeaderGet(ref header, fs))
            {
                return false;
            }
            // The header is stored in GlobalData before EditData2.HeaderGet runs, so that call
            // sees the new values.
            GlobalData.SopHeader = header;
            EditData2.HeaderGet();

            // The loop runs ObjectNum times, taken from the header. There is no end-of-stream
            // check between records, so a failed read inside a helper is what ends a short file.
            for (i = 0; i < GlobalData.SopHeader.ObjectNum; i++)
            {
                int op;

                // All ten record structs are created anew on each pass, so a record never inherits
                // fields from an earlier object of the same type.
                StructData.SOP_OBJECT_HEADER object_header = new StructData.SOP_OBJECT_HEADER();

                StructData.SOP_OBJECT_TEXT text = new StructData.SOP_OBJECT_TEXT();

                StructData.SOP_OBJECT_TEXT_PRINTER print_text = new StructData.SOP_OBJECT_TEXT_PRINTER();

                StructData.SOP_OBJECT_RECTANGLE rect = new StructData.SOP_OBJECT_RECTANGLE();

                StructData.SOP_OBJECT_FILL fill = new StructData.SOP_OBJECT_FILL();

                StructData.SOP_OBJECT_LINE line = new StructData.SOP_OBJECT_LINE();

                StructData.SOP_OBJECT_IMAGE image = new StructData.SOP_OBJECT_IMAGE();

                StructData.SOP_OBJECT_BARCODE_1D barcode1d = new StructData.SOP_OBJECT_BARCODE_1D();

                StructData.SOP_OBJECT_BARCODE_2D barcode2d = new StructData.SOP_OBJECT_BARCODE_2D();

                StructData.SOP_OBJECT_MACRO macro = new StructData.SOP_OBJECT_MACRO();

                if(!ObjectHeaderGet(ref object_header,fs)){
                    return false;
                }

                // The mask keeps only the operation kind for the comparison. OperationType itself
                // is stored unchanged in the object header.
                op = (int)object_header.OperationType & 0xffff;
                if (op == DefineData.OPERATION_MSET || op == DefineData.OPERATION_MMOD || op == DefineData.OPERATION_MMOV || op == DefineData.OPERATION_MDEL)
                {
                    // Only operation types 4 to 7 carry an ID in the upper 16 bits; the lower 16
                    // bits are the operation kind. For example 0x00030005 gives op 5 and unique_no
                    // 3. Each later matching object overwrites the value, so the last one read
                    // wins.
                    unique_no = (int)object_header.OperationType >> 16 & 0xffff;// 図形オブジェクトのオペレーション種別を上位16bitマスクしユニークIDを取得
                }

                // An object whose type matches none of the branches is not added, and no
                // type-specific bytes are read for it.
                if (object_header.ObjectType == DefineData.OBJECT_TYPE_NONE)
                {
                    // Only the header is stored for this type, so variable_data is null.
                    StorageObj.type = object_header.ObjectType;
                    StorageObj.name = object_header.ObjectName;
                    StorageObj.header_data = object_header;
                    StorageObj.variable_data = null;

                    GlobalData.ObjectAllList.Add(StorageObj);
                }
                else if (object_header.ObjectType == DefineData.OBJECT_TYPE_TEXT)
                {
                    if (!ObjectTextGet(ref text, fs))
                    {
                        return false;
                    }

                    //日本以外は日付と時刻の表示フォーマットを7までにする
                    if(GlobalData.SelectLang != "ja-JP" && text.DateTime == 1){
                        // A DateTimeSelect of 0 is checked against DateStyleConv; any other value
                        // goes to the time branch.
                        if (text.DateTimeSelect == 0) { //日付の場合
                            // A linear search for DateTimeType. On a match, j stops below Length
                            // and the record is left as it is.
                            for (j = 0; j < GlobalData.DateStyleConv.Length; j++){
                                if (GlobalData.DateStyleConv[j] == text.DateTimeType)
                                {
                                    break;
                                }
                            }
                            // j equals Length only when the search loop finished without finding a
                            // match.
                            if (j == GlobalData.DateStyleConv.Length)
                            {
                                // An unknown date format falls back to format 0, and Text is
                                // rebuilt from that format and the two stored offsets. For
                                // example, if DateStyleConv holds 0, 1 and 2 and the file has 9,
                                // DateTimeType becomes 0 and the saved string is replaced.
                                text.DateTimeType = 0;
                                text.Text = EditData2.DateString((int)text.DateTimeType, (int)text.DateTimeOffset1, (int)text.DateTimeOffset2);
                            }
                        }
                        else {//時刻の場合
                            // Uses the same search and fallback as the date branch, but with
                            // TimeStyleConv and TimeString.
                            for (j = 0; j < GlobalData.TimeStyleConv.Length; j++){
                                if (GlobalData.TimeStyleConv[j] == text.DateTimeType)
                                {
                                    break;
                                }
                            }
                            if (j == GlobalData.TimeStyleConv.Length)
                            {
                                text.DateTimeType = 0;
                                text.Text = EditData2.TimeString((int)text.DateTimeType, (int)text.DateTimeOffset1, (int)text.DateTimeOffset2);
                            }
                        }
                    }

                    StorageObj.type = object_header.ObjectType;
                    StorageObj.name = object_header.ObjectName;
                    StorageObj.header_data = object_header;
                    // The possibly adjusted text struct is the one stored, so the fallback stays
                    // in memory and is written on the next save.
                    StorageObj.variable_data = text;

                    GlobalData.ObjectAllList.Add(StorageObj);
                }
                else if (object_header.ObjectType == DefineData.OBJECT_TYPE_PTEXT)
                {
                    // Printer text gets the same date and time fallback as plain text, applied to
                    // print_text.
                    if (!ObjectPrinterTextGet(ref print_text, fs))
                    {
                        return false;
                    }
                    //日本以外は日付と時刻の表示フォーマットを7までにする
                    if (GlobalData.SelectLang != "ja-JP" && print_text.DateTime == 1)
                    {
                        if (print_text.DateTimeSelect == 0)
                        { //日付の場合
                            for (j = 0; j < GlobalData.DateStyleConv.Length; j++){
                                if (GlobalData.DateStyleConv[j] == print_text.DateTimeType){
                                    break;
                                }
                            }
                            if (j == GlobalData.DateStyleConv.Length)
                            {
                                print_text.DateTimeType = 0;
                                print_text.Text = EditData2.DateString((int)print_text.DateTimeType, (int)print_text.DateTimeOffset1, (int)print_text.DateTimeOffset2);
                            }
                        }
                        else{//時刻の場合
                            for (j = 0; j < GlobalData.TimeStyleConv.Length; j++){
                                if (GlobalData.TimeStyleConv[j] == print_text.DateTimeType){
                                    break;
                                }
                            }
                            if (j == GlobalData.TimeStyleConv.Length)
                            {
                                print_text.DateTimeType = 0;
                                print_text.Text = EditData2.TimeString((int)print_text.DateTimeType, (int)print_text.DateTimeOffset1, (int)print_text.DateTimeOffset2);
                            }
                        }
                    }

                    StorageObj.type = object_header.ObjectType;
                    StorageObj.name = object_header.ObjectName;
                    StorageObj.header_data = object_header;
                    StorageObj.variable_data = print_text;

                    GlobalData.ObjectAllList.Add(StorageObj);
                }
                else if (object_header.ObjectType == DefineData.OBJECT_TYPE_RECT)
                {
                    // The rectangle, fill, line and image records need no adjustment after
                    // reading; they are stored exactly as read.
                    if (!ObjectRectangleGet(ref rect, fs))
                    {
                        return false;
                    }
                    StorageObj.type = object_header.ObjectType;
                    StorageObj.name = object_header.ObjectName;
                    StorageObj.header_data = object_header;
                    StorageObj.variable_data = rect;

                    GlobalData.ObjectAllList.Add(StorageObj);
                }
                else if (object_header.ObjectType == DefineData.OBJECT_TYPE_FILL)
                {
                    if (!ObjectFillGet(ref fill, fs))
                    {
                        return false;
                    }
                    StorageObj.type = object_header.ObjectType;
                    StorageObj.name = object_header.ObjectName;
                    StorageObj.header_data = object_header;
                    StorageObj.variable_data = fill;

                    GlobalData.ObjectAllList.Add(StorageObj);
                }
                else if (object_header.ObjectType == DefineData.OBJECT_TYPE_LINE)
                {
                    if(!ObjectLineGet(ref line,fs)){
                        return false;
                    }
                    StorageObj.type = object_header.ObjectType;
                    StorageObj.name = object_header.ObjectName;
                    StorageObj.header_data = object_header;
                    StorageObj.variable_data = line;

                    GlobalData.ObjectAllList.Add(StorageObj);
                }
                else if (object_header.ObjectType == DefineData.OBJECT_TYPE_IMAGE)
                {
                    if(!ObjectImageGet(ref image,fs)){
                        return false;
                    }
                    StorageObj.type = object_header.ObjectType;
                    StorageObj.name = object_header.ObjectName;
                    StorageObj.header_data = object_header;
                    StorageObj.variable_data = image;

                    GlobalData.ObjectAllList.Add(StorageObj);
                }
                else if (object_header.ObjectType == DefineData.OBJECT_TYPE_BAR1)
                {
                    if (!ObjectBarcode1dGet(ref barcode1d, fs))
                    {
                        return false;
                    }

                    StorageObj.type = object_header.ObjectType;
                    StorageObj.name = object_header.ObjectName;
                    StorageObj.header_data = object_header;
                    StorageObj.variable_data = barcode1d;

                    GlobalData.ObjectAllList.Add(StorageObj);
                }
                else if (object_header.ObjectType == DefineData.OBJECT_TYPE_BAR2)
                {
                    if (!ObjectBarcode2dGet(ref barcode2d, fs))
                    {
                        return false;
                    }

                    StorageObj.type = object_header.ObjectType;
                    StorageObj.name = object_header.ObjectName;
                    StorageObj.header_data = object_header;
                    StorageObj.variable_data = barcode2d;

                    GlobalData.ObjectAllList.Add(StorageObj);
                }
                else if (object_header.ObjectType == DefineData.OBJECT_TYPE_MACRO)
                {
                    // A macro record stores its command lists as ArrayLists of boxed DocMacro
                    // values.
                    if (!ObjectMacroGet(ref macro, fs))
                    {
                        return false;
                    }
                    StorageObj.type = object_header.ObjectType;
                    StorageObj.name = object_header.ObjectName;
                    StorageObj.header_data = object_header;
                    StorageObj.variable_data = macro;

                    GlobalData.ObjectAllList.Add(StorageObj);
                }
            }

            // Loading always leaves multi-operation mode off.
            GlobalData.EditInfo.multi_operation_mode = false;
            // The next ID is one more than the ID read last, wrapped to 16 bits. For example
            // 0xFFFF becomes 0.
            GlobalData.EditInfo.multi_unique_no = (unique_no + 1) & 0xFFFF;

            // The mask lists come after every object record, so they must be read only once all
            // ObjectNum objects have been consumed. Their return values are ignored, so a file
            // that ends before the masks still loads.
            MouseMaskGet(fs);
            ViewMaskGet(fs);

            return true;
        }

        /*========================================*/
        /* GlobalDataをSopに変換します                 */
        /*========================================*/
        public static bool ConvertToSop(FileStream fs)
        {
            int i;

            // The header is declared once outside the loop and is overwritten from each stored
            // item in turn.
            StructData.SOP_OBJECT_HEADER object_header = new StructData.SOP_OBJECT_HEADER();


            // ObjectNum is refreshed from the live list before the header is written. The loader
            // reads exactly this many objects, so it must match the number of records that follow.
            GlobalData.SopHeader.ObjectNum = (UInt32)GlobalData.ObjectAllList.Count;
            // EditData2.HeaderSet runs after ObjectNum is set and before the header is written, so
            // any header values it changes are included in the file.
            EditData2.HeaderSet();

            // The header goes first and takes 100 bytes, which is what SopHeaderGet expects to
            // find.
            if(!SopHeaderSet(GlobalData.SopHeader,fs)){
                return false;
            }
            // Records are written in list order, which is the order in which they are read and
            // added back on load.
            for (i = 0; i < GlobalData.ObjectAllList.Count; i++)
            {
                StructData.StorageObjectItem StorageObj = (StructData.StorageObjectItem)GlobalData.ObjectAllList[i];
                // The branches below test the header's ObjectType, not StorageObj.type. The loader
                // sets both from the same value.
                object_header = (StructData.SOP_OBJECT_HEADER)StorageObj.header_data;

                if (!ObjectHeaderSet(object_header,fs)){
                    return false;
                }

                // Type 0 objects are written as a header only, matching the loader, which stores
                // null variable data for them. A type outside 0 to 9 also writes a header only,
                // and the loader would then treat the next bytes as a new header.
                if (object_header.ObjectType != DefineData.OBJECT_TYPE_NONE)
                {
                    if (object_header.ObjectType == DefineData.OBJECT_TYPE_TEXT)
                    {
                        // Each cast must match the stored variable_data type. A mismatch or a null
                        // value throws out of ConvertToSop, because this method has no try block
                        // of its own.
                        if (!ObjectTextSet((StructData.SOP_OBJECT_TEXT)StorageObj.variable_data,fs)){
                            return false;
                        }
                    }
                    else if (object_header.ObjectType == DefineData.OBJECT_TYPE_PTEXT)
                    {
                        if(!ObjectPrinterTextSet((StructData.SOP_OBJECT_TEXT_PRINTER)StorageObj.variable_data,fs)){
                            return false;
                        }
                    }
                    else if (object_header.ObjectType == DefineData.OBJECT_TYPE_RECT)
                    {
                        if(!ObjectRectangleSet((StructData.SOP_OBJECT_RECTANGLE)StorageObj.variable_data,fs)){
                            return false;
                        }
                    }
                    else if (object_header.ObjectType == DefineData.OBJECT_TYPE_FILL)
                    {
                        if(!ObjectFillSet((StructData.SOP_OBJECT_FILL)StorageObj.variable_data,fs)){
                            return false;
                        }
                    }
                    else if (object_header.ObjectType == DefineData.OBJECT_TYPE_LINE)
                    {
                        if(!ObjectLineSet((StructData.SOP_OBJECT_LINE)StorageObj.variable_data,fs)){
                            return false;
                        }
                    }
                    else if (object_header.ObjectType == DefineData.OBJECT_TYPE_IMAGE)
                    {
                        if(!ObjectImageSet((StructData.SOP_OBJECT_IMAGE)StorageObj.variable_data,fs)){
                            return false;
                        }
                    }
                    else if (object_header.ObjectType == DefineData.OBJECT_TYPE_BAR1) 
                    {
                        if(!ObjectBarcode1dSet((StructData.SOP_OBJECT_BARCODE_1D)StorageObj.variable_data,fs)){
                            return false;
                        }
                    }
                    else if (object_header.ObjectType == DefineData.OBJECT_TYPE_BAR2)
                    {
                        if (!ObjectBarcode2dSet((StructData.SOP_OBJECT_BARCODE_2D)StorageObj.variable_data, fs)){
                            return false;
                        }
                    }
                    else if (object_header.ObjectType == DefineData.OBJECT_TYPE_MACRO) 
                    {
                        if(!ObjectMacroSet((StructData.SOP_OBJECT_MACRO)StorageObj.variable_data,fs)){
                            return false;
                        }
                    }
                }
            }

            // These are written last to mirror the read order in ConvertFromSop. Their results are
            // ignored.
            MouseMaskSet(fs);
            ViewMaskSet(fs);

            return true;
        }

        /////////////////////////////////////////
        // ini_fileの読み込み
        public static int ini_file_load(string file)
        {
            FileStream src;
            // The settings file always lives in the user's Documents folder. The '/' check keeps
            // exactly one separator before the name.
            var path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            if (!path.EndsWith("/"))
            {
                path += "/";
            }
            path += file;

            int size, len;
            byte[] bin;

            // Defaults are applied first, so a missing file or a missing key leaves these values
            // in place.
            GlobalData.EditInfo.image_print = DefineData.IMAGE_PRINT_ON;
            GlobalData.EditInfo.auto_save = DefineData.AUTO_SAVE_OFF;
            GlobalData.EditInfo.compress_print = DefineData.COMPRESS_PRINT_OFF;

            try
            {
                src = new FileStream(path, FileMode.Open, FileAccess.Read);
                // The whole file is read into one buffer sized from its length.
                size = (int)src.Length;
                bin = new byte[size];
            }
            catch (Exception )
            {
                return -1;
            }

            // A short read returns -1 before Dispose is called.
            len = src.Read(bin, 0, size);
            if (size != len)
            {
                return -1;
            }
            // size equals len at this point; the value is returned as the byte count.
            len = size;
            src.Dispose();

            // The text is decoded as Shift_JIS and split on '\n' only, so a '\r' from CRLF line
            // endings stays at the end of each value. Int32.Parse accepts it as trailing white
            // space.
            var fileLines = Portable.Text.Encoding.GetEncoding("Shift_JIS").GetString(bin).Split('\n');
            foreach (var line in fileLines)
            {
                var lineData = line.Split('=');
                // The first line without exactly one '=' stops parsing, including a blank line.
                // The trailing empty element after the final '\n' ends the loop.
                if (lineData.Length != 2)
                {
                    // Values that fail to parse become 0, not the defaults set above.
                    break;
                }
                // Keys are matched with CompareTo, which is case-sensitive. A line with an unknown
                // key is ignored, and parsing moves on to the next line.
                if (lineData[0].CompareTo(DefineData.INIFILE_IMP) == 0)
                {
                    try
                    {
                        // For a line made of INIFILE_IMP, '=' and "2", image_print becomes 2.
                        int data = Int32.Parse(lineData[1]);
                        GlobalData.EditInfo.image_print = data;
                    }
                    catch (Exception )
                    {
                        GlobalData.EditInfo.image_print = 0;
                    }
                }
                // The three key checks are separate ifs, not else-ifs, so each line is tested
                // against all three keys.
                if (lineData[0].CompareTo(DefineData.INIFILE_ATS) == 0)
                {
                    try
                    {
                        int data = Int32.Parse(lineData[1]);
                        GlobalData.EditInfo.auto_save = data;
                    }
                    catch (Exception )
                    {
                        GlobalData.EditInfo.auto_save = 0;
                    }
                }
                if (lineData[0].CompareTo(DefineData.INIFILE_CMP) == 0)
                {
                    try
                    {
                        int data = Int32.Parse(lineData[1]);
                        GlobalData.EditInfo.compress_print = data;
                    }
                    catch (Exception )
                    {
                        GlobalData.EditInfo.compress_print = 0;
                    }
                }
        }

            // Returns the file size in bytes on success, even when parsing stopped early.
            return len;
        }

        /////////////////////////////////////////
        // ini_fileの保存
        public static bool ini_file_save(string file)
        {
            FileStream dst;
            var path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            if (!path.EndsWith("/"))
            {
                path += "/";
            }
            path += file;

            try
            {
                // CreateNew fails if the file already exists, so the fallback truncates the
                // existing file instead.
                dst = new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None);
            }
            catch
            {
                // If Truncate also fails, nothing is written and false is returned.
                try
                {
                    dst = new FileStream(path, FileMode.Truncate, FileAccess.Write, FileShare.None);
                }
                catch 
                {
                    return false;
                }
            }

            // Lines end with '\n' only, which is the separator that ini_file_load splits on.
            byte[] crfBuffer = Portable.Text.Encoding.GetEncoding("Shift_JIS").GetBytes("\n");

            // Each setting is written as the key, '=', the decimal value and a '\n', in the order
            // INIFILE_IMP, INIFILE_ATS, INIFILE_CMP.
            byte[] binImagePrintData = Portable.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(DefineData.INIFILE_IMP + "=" + GlobalData.EditInfo.image_print.ToString());
            dst.Write(binImagePrintData, 0, binImagePrintData.Length);
            dst.Write(crfBuffer, 0, crfBuffer.Length);

            byte[] binAutoSaveData = Portable.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(DefineData.INIFILE_ATS + "=" + GlobalData.EditInfo.auto_save.ToString());
            dst.Write(binAutoSaveData, 0, binAutoSaveData.Length);
            dst.Write(crfBuffer, 0, crfBuffer.Length);

            byte[] binCompPrintData = Portable.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(DefineData.INIFILE_CMP + "=" + GlobalData.EditInfo.compress_print.ToString());
            dst.Write(binCompPrintData, 0, binCompPrintData.Length);
            dst.Write(crfBuffer, 0, crfBuffer.Length);

            // Write exceptions are not caught here. True is returned only after all three lines
            // have been written and the stream has been disposed.
            dst.Dispose();

            return true;
        }

        /// <summary>
        /// Encodes the image as PNG and writes it to name exactly as given. Only the bool from Save
        /// is returned; the NSError it fills is dropped.
        /// </summary>
        public static bool SaveImage(string name, UIKit.UIImage img)
        {
            var path = name;

            Foundation.NSError error;
            // The NSData from AsPNG is disposed by the using block once Save returns.
            using (var pngData = img.AsPNG() )
                return pngData.Save(path, false, out error);
        }

        /// <summary>
        /// Does the same as SaveImage, but name is resolved inside the Documents folder, using the
        /// same separator rule as the settings file.
        /// </summary>
        public static bool SaveImage2(string name, UIKit.UIImage img)
        {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            if (!path.EndsWith("/"))
            {
                path += "/";
            }
            path += name;

            Foundation.NSError error;
            using (var pngData = img.AsPNG() )
                return pngData.Save(path, false, out error);
        }

        /*========================================*/
        /* Standaloneマクロのファイル読み込み                        */
        /*========================================*/
        /// <summary>
        /// マクロファイル情報取得
        /// </summary>
        private static bool StandaloneMacroGet(ref ArrayList[] sort_list, ref string[] text, ref string init, FileStream fs)
        {
            var br = new BinaryReader(fs);

            byte[] buf;
            int i, j, len;
            int sz;
            byte[] init_name;
            byte[] tmp_name;
            // A 128-byte scratch buffer for item names. It doubles in size whenever a name reaches
            // its end.
            tmp_name = new byte[128]; // 仮データバッファ確保

            try
            {
                // The start number is stored with a one-byte length, so it can be at most 255
                // bytes.
                sz = br.ReadByte();
                // For example, a length byte of 3 followed by "100" sets init to "100".
                init_name = br.ReadBytes(sz);
                init = Encoding.ASCII.GetString(init_name); //初期開始Noを取得

                // The three sort lists must already be allocated by the caller. They are cleared
                // before any entries are read.
                for (j = 0; j < 3; j++)
                {
                    // Clearing needs three lists that are not null. A missing one throws, and the
                    // method returns false.
                    sort_list[j].Clear();
                }
                for (j = 0; j < 3; j++)// ソートキー数 
                { 
                    StructData._StdDocMacroDestList data;
                    int n;

                    // Each key label is a fixed 16-byte field padded with NUL. It is cut at the
                    // first NUL and decoded as Shift_JIS.
                    buf = br.ReadBytes(16);

                    // n stops at the first NUL, or at 16 when the field is full. ReadBytes may
                    // also return fewer than 16 bytes at the end of the stream.
                    for (n = 0; n < buf.Length; n++)
                    {
                        if (buf[n] == '\0')
                            break;
                    }
                    // Copies the n bytes before the NUL. For example, "ABC" followed by 13 NULs
                    // gives a three-byte label.
                    byte[] str = new byte[n];
                    for (n = 0; n < str.Length; n++)
                    {
                        str[n] = buf[n];
                    }

                    text[j] = Portable.Text.Encoding.GetEncoding("Shift_JIS").GetString(str);

                    // A count of zero or below reads no items for this key.
                    len = br.ReadInt32();     // 商品数
                    for (n = 0; n < len; n++)
                    {
                        data = new StructData._StdDocMacroDestList();
                        // Each item gets its own six-int parameter array, so entries never share
                        // one.
                        data.parameter = new int[6];

                        // Each item is two ints and six parameters (32 bytes), then a
                        // NUL-terminated name, then a four-byte quantity.
                        data.src = br.ReadInt32();
                        data.num = br.ReadInt32();

                        data.parameter[0] = br.ReadInt32();
                        data.parameter[1] = br.ReadInt32();
                        data.parameter[2] = br.ReadInt32();
                        data.parameter[3] = br.ReadInt32();
                        data.parameter[4] = br.ReadInt32();
                        data.parameter[5] = br.ReadInt32();

                        // The name is read up to its NUL; the buffer grows past 128 bytes for a
                        // longer name.
                        for (i = 0; ; i++)
                        {
                            byte data2 = br.ReadByte();
                            // The buffer grows just before a write past its end: at i == 128 it
                            // becomes 256 bytes.
                            if (i == tmp_name.Length)
                            {
                                Array.Resize(ref tmp_name, i * 2);
                            }
                            tmp_name[i] = data2;
                            if (data2 == '\0')
                            {
                                break;
                            }

                        }
                        // i indexes the NUL, so it equals the name length and the NUL is left out.
                        // A name "AB" gives i == 2.
                        data.str = Encoding.GetEncoding("utf-8").GetString(tmp_name, 0, i);

                        data.quant = br.ReadInt32();
                        // Items are boxed into the list for this key in file order.
                        sort_list[j].Add(data);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /*========================================*/
        /* Standaloneマクロのファイル書き込み                        */
        /*========================================*/
        /// <summary>
        /// マクロファイル情報設定
        /// </summary>
        private static bool StandaloneMacroSet(ArrayList[] sort_list, string[] text, string init, Stream fs)
        {
            StructData._StdDocMacroDestList data;
            var bw = new BinaryWriter(fs);

            // One 16-byte buffer is reused for each key label and zeroed before each use.
            byte[] buf = new byte[16];

            byte[] str;
            int i, j, len;
            byte[] init_name;

            try
            {
                // An empty start number is saved as "1". A null value passes this check and makes
                // GetBytes throw, which returns false.
                if (init != "")
                {
                    init_name = Encoding.ASCII.GetBytes(init);
                }
                else
                {
                    init_name = Encoding.ASCII.GetBytes("1");
                }

                // The length is cast to a byte, so names longer than 255 bytes wrap. For example,
                // 300 bytes is saved with a length of 44.
                var sz = (byte)init_name.Length;
                // The single length byte comes before the name, as StandaloneMacroGet expects.
                bw.Write(sz);
                bw.Write(init_name); //初期開始Noを書き込み

                for (j = 0; j < 3; j++)// ソートキー数 
                {
                    len = sort_list[j].Count;       // 商品数
                    for (i = 0; i < buf.Length; i++)
                    {
                        buf[i] = 0; 
                    }
                    str = Portable.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(text[j]);

                    // At least one NUL byte must remain in the 16-byte field, so a label can hold
                    // at most 15 Shift_JIS bytes. A failure here returns after earlier keys have
                    // already been written.
                    if(buf.Length <= str.Length){
                        //文字数オーバー
                        return false;
                    }

                    // For example, a three-byte label fills buf[0] to buf[2] and leaves 13 zero
                    // bytes as padding.
                    for (i = 0; i < str.Length; i++)
                    {
                        buf[i] = str[i];
                    }

                    bw.Write(buf);

                    // The item count follows the 16-byte label, as StandaloneMacroGet expects.
                    bw.Write(len);
                    for (i = 0; i < len; i++)
                    {
                        //マクロ先設定取得
                        data = (StructData._StdDocMacroDestList)sort_list[j][i];

                        // Each entry must be a _StdDocMacroDestList whose parameter array holds at
                        // least six ints; otherwise the access throws and false is returned.
                        bw.Write(data.src);
                        bw.Write(data.num);

                        bw.Write(data.parameter[0]);
                        bw.Write(data.parameter[1]);
                        bw.Write(data.parameter[2]);
                        bw.Write(data.parameter[3]);
                        bw.Write(data.parameter[4]);
                        bw.Write(data.parameter[5]);

                        if (data.str != null && data.str != "")
                        {
                            // Names are written as UTF-8, as they are read.
                            byte[] b = Encoding.UTF8.GetBytes(data.str);
                            // Write(byte[]) adds no length prefix. The NUL written after it is
                            // what ends the name for the reader.
                            bw.Write(b);
                        }
                        // The NUL terminator is always written, so a null or empty name is stored
                        // as a lone NUL.
                        bw.Write((byte)'\0');
                        // The quantity comes after the NUL, matching the read order.
                        bw.Write(data.quant);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the file, reads it with StandaloneMacroGet and returns that result; a failure to
        /// open returns false. The lists and strings are filled in place through the ref
        /// parameters, so a false result can leave them partly filled.
        /// </summary>
        public static bool StandaloneMacroFileLoad(string file, ref ArrayList[] sort_list, ref string[] text, ref string init)
        {
            FileStream fs;
            bool retVal = false;

            try
            {
                fs = new FileStream(file, FileMode.Open, FileAccess.Read);

                retVal = StandaloneMacroGet(ref sort_list,ref text,ref init,fs);

                // The stream is disposed only when StandaloneMacroGet returns. That method catches
                // its own read errors, so this is the normal path.
                fs.Dispose();
            }
            catch
            {
                return false;
            }
            return retVal;
        }

        /// <summary>
        /// Returns false when encoding fails or the file cannot be opened. Otherwise the encoded
        /// bytes are copied into the file and true is returned.
        /// </summary>
        public static bool StandaloneMacroFileSave(string file, ArrayList[] sort_list, string[] text, string init)
        {
            FileStream fs = null;

            // The macro is written to memory first, so a failure leaves the file as it was.
            MemoryStream ms = new MemoryStream();
            if (!StandaloneMacroSet(sort_list, text, init, ms))
            {
                return false;
            }
            try
            {
                // The open mode is chosen by whether the file exists.
                if (System.IO.File.Exists(file))
                {
                    fs = new FileStream(file, FileMode.Truncate, FileAccess.Write);
                }
                else
                {
                    fs = new FileStream(file, FileMode.CreateNew, FileAccess.Write);
                }
            }
            catch
            {
                return false;
            }

            // WriteTo copies the entire contents of the MemoryStream whatever its position.
            // Exceptions from this write are not caught here.
            ms.WriteTo(fs);

            fs.Dispose();

            return true;

        }
    }
}
