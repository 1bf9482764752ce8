/*
 * Keeps the label layout in two lists in shared GlobalData state, the log and the live objects.
 * ItemAdd, ItemChg and ItemDel look names up with ObjectNameCheck and build records with ItemMake
 * from MouseUI and the per-kind settings (TextInfo, RectInfo, BarcodeInfo and so on). They then
 * append to the log and update the live list. HeaderSet and HeaderGet copy the page settings
 * between HeaderInfo and the SopHeader kept with the file. The serial helpers advance or reset
 * serial numbers and store the new values in both lists.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace LayoutDesignerSDK
{
    /// <summary>
    /// The layout as objects. Every add, change and delete is appended to ObjectAllList, the
    /// operation log a .sop file holds, and applied to ObjectViewList, the layout now.
    /// </summary>
    public static class EditData2
    {
        /// <summary>
        /// Sets the page header to the defaults of DefineData.
        /// </summary>
        public static void HeaderInit()
        {
            // Only the printer and page geometry are reset; HeaderSet later copies these same
            // fields into SopHeader.
            GlobalData.HeaderInfo.Printer = DefineData.DEFAULT_PRINTER;
            GlobalData.HeaderInfo.PageWidth = DefineData.DEFAULT_PAPER_WIDTH;
            GlobalData.HeaderInfo.PageHeight = DefineData.DEFAULT_PAPER_HEIGHT;
            GlobalData.HeaderInfo.MarginTop = DefineData.DEFAULT_PAPER_UPPER_MARGIN;
            GlobalData.HeaderInfo.MarginBottom = DefineData.DEFAULT_PAPER_LOWER_MARGIN;
            GlobalData.HeaderInfo.MarginLeft = DefineData.DEFAULT_PAPER_LEFT_MARGIN;
            GlobalData.HeaderInfo.MarginRight = DefineData.DEFAULT_PAPER_RIGHT_MARGIN;
        }

        /// <summary>
        /// Fills SopHeader from HeaderInfo, with the file's identity and the object counts: the
        /// records of the log, then the objects of each kind in the layout.
        /// </summary>
        public static void HeaderSet()
        {
            // This is a ref local, so every assignment below writes into GlobalData.SopHeader
            // itself.
            ref StructData.SOP_HEADER header = ref GlobalData.SopHeader;

            // HeaderSize is the struct's marshalled, unmanaged size from Marshal.SizeOf.
            header.HeaderSize = (uint)Marshal.SizeOf<StructData.SOP_HEADER>();
            header.MagicNumber = DefineData.MAGIC_NUMBER;
            header.MajorVersion = DefineData.VERSION_MAJOR;
            header.MinorVersion = DefineData.VERSION_MINOR;
            header.Printer = GlobalData.HeaderInfo.Printer;
            // Zoom, grid and the grid flags are always the DefineData defaults here, and HeaderGet
            // does not read them back from a loaded file.
            header.Zoom = DefineData.DEFAULT_ZOOM;
            header.Grid = DefineData.DEFAULT_GRID;
            // The two bool defaults are stored as 1 or 0 in uint fields.
            header.GridUnit = DefineData.DEFAULT_GRID_VIEW ? 1u : 0u;
            header.GridAlign = DefineData.DEFAULT_MAGNET ? 1u : 0u;
            header.PageWidth = GlobalData.HeaderInfo.PageWidth;
            header.PageHeight = GlobalData.HeaderInfo.PageHeight;
            header.MarginTop = GlobalData.HeaderInfo.MarginTop;
            header.MarginBottom = GlobalData.HeaderInfo.MarginBottom;
            header.MarginLeft = GlobalData.HeaderInfo.MarginLeft;
            header.MarginRight = GlobalData.HeaderInfo.MarginRight;
            // ObjectNum counts log records, changes and deletes included, so it can exceed the sum
            // of the kind counts below. For example, one text added and then changed twice gives
            // ObjectNum 3 and TextNum 1.
            header.ObjectNum = (uint)GlobalData.ObjectAllList.Count;
            header.TextNum = KindCount(DefineData.OBJECT_TYPE_TEXT);
            header.PTextNum = KindCount(DefineData.OBJECT_TYPE_PTEXT);
            header.RectNum = KindCount(DefineData.OBJECT_TYPE_RECT);
            header.FillNum = KindCount(DefineData.OBJECT_TYPE_FILL);
            header.LineNum = KindCount(DefineData.OBJECT_TYPE_LINE);
            header.ImageNum = KindCount(DefineData.OBJECT_TYPE_IMAGE);
            header.Bar1Num = KindCount(DefineData.OBJECT_TYPE_BAR1);
            header.Bar2Num = KindCount(DefineData.OBJECT_TYPE_BAR2);
            header.MacroNum = KindCount(DefineData.OBJECT_TYPE_MACRO);
        }

        /// <summary>
        /// Counts only live objects of the kind, in one pass over ObjectViewList; the result is 0
        /// when there are none.
        /// </summary>
        static uint KindCount(uint kind)
        {
            uint count = 0;
            foreach (StructData.StorageObjectItem item in GlobalData.ObjectViewList)
            {
                if (item.type == kind)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Takes the page header from a loaded SopHeader; a file without the magic number is not
        /// a layout file and throws.
        /// </summary>
        public static void HeaderGet()
        {
            // The magic number is checked before anything is copied, so on a bad file HeaderInfo
            // keeps its earlier values.
            if (GlobalData.SopHeader.MagicNumber != DefineData.MAGIC_NUMBER)
            {
                throw new InvalidDataException("not a layout file");
            }
            GlobalData.HeaderInfo.Printer = GlobalData.SopHeader.Printer;
            GlobalData.HeaderInfo.PageWidth = GlobalData.SopHeader.PageWidth;
            GlobalData.HeaderInfo.PageHeight = GlobalData.SopHeader.PageHeight;
            GlobalData.HeaderInfo.MarginTop = GlobalData.SopHeader.MarginTop;
            GlobalData.HeaderInfo.MarginBottom = GlobalData.SopHeader.MarginBottom;
            GlobalData.HeaderInfo.MarginLeft = GlobalData.SopHeader.MarginLeft;
            GlobalData.HeaderInfo.MarginRight = GlobalData.SopHeader.MarginRight;
        }

        /// <summary>
        /// Starts an empty layout: no objects, no log, no masks and no document macro.
        /// </summary>
        public static void NewEdit()
        {
            GlobalData.ObjectAllList.Clear();
            GlobalData.ObjectViewList.Clear();
            GlobalData.MouseMaskList.Clear();
            GlobalData.ViewMaskList.Clear();
            // The document macro text lives in EditInfo, apart from the lists, so it is cleared on
            // its own.
            GlobalData.EditInfo.doc_macro = "";
            // UndoLimitCount goes back to 0 along with the emptied log.
            GlobalData.UndoLimitCount = 0;
        }

        //------------------------------------------------------------------------------
        // 名前の発行: 種類の識別名に、使われていない一番小さい番号を付ける (TEXT1, TEXT2, ...)
        //------------------------------------------------------------------------------
        static void NameIssu(string top_name, ref string name)
        {
            // Numbers are tried from 1 upward, so gaps are reused: with TEXT1 and TEXT3 present
            // the result is TEXT2. Only ObjectViewList is searched, so a deleted object's name
            // counts as free again.
            int no = 1;
            while (ObjectNameCheck(top_name + no.ToString()) != -1)
            {
                no++;
            }
            name = top_name + no.ToString();
        }

        /// <summary>
        /// Each kind has one wrapper, which passes that kind's prefix from DefineData to NameIssu.
        /// </summary>
        public static void TextNameIssu(ref string name) { NameIssu(DefineData.TEXT_TOP_NAME, ref name); }
        public static void PTextNameIssu(ref string name) { NameIssu(DefineData.PTEXT_TOP_NAME, ref name); }
        public static void RectNameIssu(ref string name) { NameIssu(DefineData.RECT_TOP_NAME, ref name); }
        public static void FillNameIssu(ref string name) { NameIssu(DefineData.FILL_TOP_NAME, ref name); }
        public static void LineNameIssu(ref string name) { NameIssu(DefineData.LINE_TOP_NAME, ref name); }
        public static void ImageNameIssu(ref string name) { NameIssu(DefineData.IMAGE_TOP_NAME, ref name); }
        public static void Bar1NameIssu(ref string name) { NameIssu(DefineData.BAR1_TOP_NAME, ref name); }
        public static void Bar2NameIssu(ref string name) { NameIssu(DefineData.BAR2_TOP_NAME, ref name); }
        public static void MacroNameIssu(ref string name) { NameIssu(DefineData.MACRO_TOP_NAME, ref name); }

        /// <summary>
        /// Adds an object of the kind (DefineData.OBJECT_TYPE_*) built from MouseUI and the kind's
        /// settings. Returns its index in ObjectViewList, or -1 when the name is taken or the kind
        /// unknown.
        /// </summary>
        public static int ItemAdd(uint kind, string name)
        {
            StructData.StorageObjectItem item;

            // The name is checked before the record is built, so a taken name or an unknown kind
            // leaves both lists untouched.
            if (ObjectNameCheck(name) != -1 || !ItemMake(kind, name, DefineData.OPERATION_SET, out item))
            {
                return -1;
            }
            // The same item goes to both lists: the log records the add and the view holds the
            // object.
            GlobalData.ObjectAllList.Add(item);
            GlobalData.ObjectViewList.Add(item);
            // The new object is last in the view, so its index is Count - 1.
            return GlobalData.ObjectViewList.Count - 1;
        }

        /// <summary>
        /// Rebuilds the named object from MouseUI and the kind's settings; false when there is no
        /// such object.
        /// </summary>
        public static bool ItemChg(uint kind, string name)
        {
            StructData.StorageObjectItem item;
            int index = ObjectNameCheck(name);

            // Both conditions are checked before either list changes.
            if (index == -1 || !ItemMake(kind, name, DefineData.OPERATION_MOD, out item))
            {
                return false;
            }
            // The change is logged as a new OPERATION_MOD record, while the view entry is replaced
            // at the same index, so the object keeps its position in ObjectViewList.
            GlobalData.ObjectAllList.Add(item);
            GlobalData.ObjectViewList[index] = item;
            return true;
        }

        /// <summary>
        /// Deletes the named object; throws when there is none.
        /// </summary>
        public static void ItemDel(string name)
        {
            int index = ObjectNameCheck(name);
            if (index == -1)
            {
                throw new ArgumentException("no object named " + name);
            }
            // The delete record is the object's last state with only OperationType switched to
            // OPERATION_DEL. The header is taken out of header_data, changed and stored back into
            // the item.
            StructData.StorageObjectItem item = (StructData.StorageObjectItem)GlobalData.ObjectViewList[index];
            StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER)item.header_data;
            header.OperationType = DefineData.OPERATION_DEL;
            item.header_data = header;
            GlobalData.ObjectAllList.Add(item);
            // Removal shifts later objects down by one, so earlier indexes from ItemAdd for
            // objects after this one no longer point at them.
            GlobalData.ObjectViewList.RemoveAt(index);
        }

        /// <summary>
        /// Builds a log record of the kind: the header from MouseUI (a line from its start and end
        /// points, a document macro without geometry, an auto-sized text as large as its text) and
        /// the data from the kind's settings.
        /// </summary>
        static bool ItemMake(uint kind, string name, uint operation, out StructData.StorageObjectItem item)
        {
            StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
            // The rectangle held in MouseUI is the starting geometry; the text and macro cases
            // below may resize or zero it.
            Rectangle rect = GlobalData.MouseUI.rect;
            // The macro case sets no angle, so only a macro keeps this default.
            int angle = DefineData.OBJECT_ANGLE0;
            object data;

            item = new StructData.StorageObjectItem();
            switch (kind)
            {
                case DefineData.OBJECT_TYPE_TEXT:
                    data = TextMake();
                    angle = GlobalData.TextInfo.compo_angle;
                    // For example, if TextSize gives 120 by 30 and compo_angle is 1, an odd angle,
                    // the rectangle becomes 30 wide and 120 high. An even angle keeps 120 by 30.
                    // Only the size changes; the top-left corner stays.
                    if (GlobalData.TextInfo.auto_size == 1u)
                    {
                        // 自動サイズ: 矩形を文字列の大きさにする
                        Size size = ViewData.TextSize((StructData.SOP_OBJECT_TEXT)data);
                        rect.Size = ((angle & 1) != 0) ? new Size(size.Height, size.Width) : size;
                    }
                    break;
                case DefineData.OBJECT_TYPE_PTEXT:
                    data = PTextMake();
                    angle = GlobalData.TextInfo.compo_angle;
                    break;
                case DefineData.OBJECT_TYPE_RECT:
                    StructData.SOP_OBJECT_RECTANGLE rectangle = new StructData.SOP_OBJECT_RECTANGLE();
                    rectangle.LineType = GlobalData.RectInfo.line_type;
                    rectangle.LineWidth = GlobalData.RectInfo.line_width;
                    data = rectangle;
                    angle = GlobalData.RectInfo.compo_angle;
                    break;
                case DefineData.OBJECT_TYPE_FILL:
                    StructData.SOP_OBJECT_FILL fill = new StructData.SOP_OBJECT_FILL();
                    fill.FillColor = GlobalData.FillInfo.color;
                    data = fill;
                    angle = GlobalData.FillInfo.compo_angle;
                    break;
                case DefineData.OBJECT_TYPE_LINE:
                    StructData.SOP_OBJECT_LINE line = new StructData.SOP_OBJECT_LINE();
                    line.LineType = GlobalData.LineInfo.line_type;
                    line.LineWidth = GlobalData.LineInfo.line_width;
                    data = line;
                    angle = GlobalData.LineInfo.compo_angle;
                    break;
                case DefineData.OBJECT_TYPE_IMAGE:
                    StructData.SOP_OBJECT_IMAGE image = new StructData.SOP_OBJECT_IMAGE();
                    image.OriginalWidth = GlobalData.ImageInfo.original_width;
                    image.OriginalHeight = GlobalData.ImageInfo.original_height;
                    image.OriginalLineSize = GlobalData.ImageInfo.original_line_size;
                    image.Aspect = GlobalData.ImageInfo.aspect;
                    image.OriginalDataSize = GlobalData.ImageInfo.original_total_size;
                    image.OriginalData = GlobalData.ImageInfo.original_data;
                    data = image;
                    angle = GlobalData.ImageInfo.compo_angle;
                    break;
                case DefineData.OBJECT_TYPE_BAR1:
                    data = Bar1Make();
                    angle = GlobalData.BarcodeInfo.compo_angle;
                    break;
                case DefineData.OBJECT_TYPE_BAR2:
                    data = Bar2Make();
                    angle = GlobalData.BarcodeInfo.compo_angle;
                    break;
                case DefineData.OBJECT_TYPE_MACRO:
                    StructData.SOP_OBJECT_MACRO macro = new StructData.SOP_OBJECT_MACRO();
                    // new ArrayList copies the command lists, so later edits to CommandInfo don't
                    // reach this record; each count is taken from its copy.
                    macro.StartCommand = new System.Collections.ArrayList(GlobalData.CommandInfo.command_start);
                    macro.StartCommandNumber = (uint)macro.StartCommand.Count;
                    macro.EndCommand = new System.Collections.ArrayList(GlobalData.CommandInfo.command_end);
                    macro.EndCommandNumber = (uint)macro.EndCommand.Count;
                    data = macro;
                    // A document macro's geometry is all zeros, whatever MouseUI holds.
                    rect = new Rectangle(0, 0, 0, 0);
                    break;
                default:
                    // An unknown kind returns false, and ItemAdd and ItemChg then change nothing.
                    return false;
            }

            header.ObjectType = kind;
            header.ObjectName = name;
            header.ObjectNameSize = name.Length;
            header.OperationType = operation;
            header.ObjectAngle = (uint)angle;
            // A line keeps its own start and end points in the order given, and its width and
            // height are the absolute spans. For example, from (50,20) to (10,40) gives width 40
            // and height 20.
            if (kind == DefineData.OBJECT_TYPE_LINE)
            {
                Point st = GlobalData.MouseUI.start_point;
                Point ed = GlobalData.MouseUI.end_point;
                header.ObjectStartX = (uint)st.X;
                header.ObjectStartY = (uint)st.Y;
                header.ObjectEndX = (uint)ed.X;
                header.ObjectEndY = (uint)ed.Y;
                header.ObjectWidth = (uint)Math.Abs(ed.X - st.X);
                header.ObjectHeight = (uint)Math.Abs(ed.Y - st.Y);
            }
            else
            {
                // Every other kind stores its rectangle's corners, with the end at start plus
                // size: X 10 and Width 30 give EndX 40.
                header.ObjectStartX = (uint)rect.X;
                header.ObjectStartY = (uint)rect.Y;
                header.ObjectEndX = (uint)(rect.X + rect.Width);
                header.ObjectEndY = (uint)(rect.Y + rect.Height);
                header.ObjectWidth = (uint)rect.Width;
                header.ObjectHeight = (uint)rect.Height;
            }

            item.type = kind;
            item.name = name;
            item.header_data = header;
            item.variable_data = data;
            return true;
        }

        /// <summary>
        /// Copies TextInfo field by field. Each string's size field is its UTF-8 byte count, not
        /// its character count; for example, three Japanese characters give TextSize 9.
        /// </summary>
        static StructData.SOP_OBJECT_TEXT TextMake()
        {
            GlobalData.TEXT_INFO info = GlobalData.TextInfo;
            StructData.SOP_OBJECT_TEXT text = new StructData.SOP_OBJECT_TEXT();

            text.Text = info.text;
            text.TextSize = Encoding.UTF8.GetByteCount(info.text);
            text.FontName = info.font_name;
            text.FontNameSize = Encoding.UTF8.GetByteCount(info.font_name);
            text.FontSize = info.font_point;
            text.FontItalic = info.font_italic;
            text.FontUnderline = info.font_underline;
            text.FontStrikeout = info.font_strikeout;
            text.FontBold = info.font_bold;
            text.CharSet = info.font_charset;
            text.Align = info.align;
            text.AutoSize = info.auto_size;
            text.DateTime = info.date_time;
            text.DateTimeSelect = info.date_time_select;
            text.DateTimeType = info.date_time_type;
            text.DateTimeOffset1 = info.date_time_offset1;
            text.DateTimeOffset2 = info.date_time_offset2;
            text.PrinterClock = info.printer_clock;
            text.PrinterClockType = info.printer_clock_type;
            text.SerialNumber = info.serial_number;
            text.SerialNumberType = info.serial_number_type;
            text.SerialIncDec = info.serial_incdec;
            text.ObjectIncDec = info.object_incdec;
            text.SerialCounter = info.counter;
            text.SerialFormat = info.serial_format;
            text.SerialFormatSize = Encoding.UTF8.GetByteCount(info.serial_format);
            text.CounterInit = info.count_init;
            text.CounterMax = info.count_max;
            text.PrintSerial = info.print_serial;
            text.PrintObject = info.print_object;
            return text;
        }

        /// <summary>
        /// Holds the same text, date, time and serial fields as TextMake, but the font settings
        /// come from the printer_font fields of TextInfo, and the zoom factors replace font name
        /// and point size.
        /// </summary>
        static StructData.SOP_OBJECT_TEXT_PRINTER PTextMake()
        {
            GlobalData.TEXT_INFO info = GlobalData.TextInfo;
            StructData.SOP_OBJECT_TEXT_PRINTER text = new StructData.SOP_OBJECT_TEXT_PRINTER();

            text.Text = info.text;
            text.TextSize = Encoding.UTF8.GetByteCount(info.text);
            text.PrinterFont = info.printer_font;
            text.FontBold = info.printer_font_bold;
            text.FontUnderline = info.printer_font_underline;
            text.FontItalic = info.printer_font_italic;
            text.HeightZoom = info.printer_font_height_zoom;
            text.WidthZoom = info.printer_font_width_zoom;
            text.DateTime = info.date_time;
            text.DateTimeSelect = info.date_time_select;
            text.DateTimeType = info.date_time_type;
            text.DateTimeOffset1 = info.date_time_offset1;
            text.DateTimeOffset2 = info.date_time_offset2;
            text.PrinterClock = info.printer_clock;
            text.PrinterClockType = info.printer_clock_type;
            text.SerialNumber = info.serial_number;
            text.SerialNumberType = info.serial_number_type;
            text.SerialIncDec = info.serial_incdec;
            text.ObjectIncDec = info.object_incdec;
            text.SerialCounter = info.counter;
            text.SerialFormat = info.serial_format;
            text.SerialFormatSize = Encoding.UTF8.GetByteCount(info.serial_format);
            text.CounterInit = info.count_init;
            text.CounterMax = info.count_max;
            text.PrintSerial = info.print_serial;
            text.PrintObject = info.print_object;
            return text;
        }

        /// <summary>
        /// Copies BarcodeInfo for a 1D barcode; the data and serial format sizes are UTF-8 byte
        /// counts.
        /// </summary>
        static StructData.SOP_OBJECT_BARCODE_1D Bar1Make()
        {
            GlobalData.BARCODE_INFO info = GlobalData.BarcodeInfo;
            StructData.SOP_OBJECT_BARCODE_1D barcode = new StructData.SOP_OBJECT_BARCODE_1D();

            barcode.BarcodeType = info.barcode_type;
            barcode.HriLocate = info.hri_locate;
            barcode.HriSize = info.hri_size;
            barcode.BarWidth = info.bar_width;
            barcode.BarcodeData = info.barcode_data;
            barcode.BarcodeDataSize = Encoding.UTF8.GetByteCount(info.barcode_data);
            barcode.SerialNumber = info.serial_number;
            barcode.SerialNumberType = info.serial_number_type;
            barcode.SerialIncDec = info.serial_incdec;
            barcode.ObjectIncDec = info.object_incdec;
            barcode.SerialCounter = info.counter;
            barcode.SerialFormat = info.serial_format;
            barcode.SerialFormatSize = Encoding.UTF8.GetByteCount(info.serial_format);
            barcode.CounterInit = info.count_init;
            barcode.CounterMax = info.count_max;
            barcode.PrintSerial = info.print_serial;
            barcode.PrintObject = info.print_object;
            return barcode;
        }

        /// <summary>
        /// The cell size is stored as its index in QRCodeCellSizeName, and a Micro PDF417 keeps
        /// its column count in SymbolSize.
        /// </summary>
        static StructData.SOP_OBJECT_BARCODE_2D Bar2Make()
        {
            GlobalData.BARCODE_INFO info = GlobalData.BarcodeInfo;
            StructData.SOP_OBJECT_BARCODE_2D barcode = new StructData.SOP_OBJECT_BARCODE_2D();

            barcode.BarcodeType = info.barcode_type;
            // For example, cell_size 3 is stored as 2.
            barcode.CellSize = info.cell_size - 1;
            // For Micro PDF417, SymbolSize takes columns_num and symbol_size is not stored; other
            // types store symbol_size and ignore columns_num.
            if (info.barcode_type == DefineData.BARCODE2D_TYPE_MICRO_PDF417)
            {
                barcode.SymbolSize = info.columns_num;
            }
            else
            {
                barcode.SymbolSize = info.symbol_size;
            }
            barcode.EccLevel = info.ecc_level;
            barcode.BarcodeData = info.barcode_data;
            barcode.BarcodeDataSize = Encoding.UTF8.GetByteCount(info.barcode_data);
            barcode.SerialNumber = info.serial_number;
            barcode.SerialNumberType = info.serial_number_type;
            barcode.SerialIncDec = info.serial_incdec;
            barcode.ObjectIncDec = info.object_incdec;
            barcode.SerialCounter = info.counter;
            barcode.SerialFormat = info.serial_format;
            barcode.SerialFormatSize = Encoding.UTF8.GetByteCount(info.serial_format);
            barcode.CounterInit = info.count_init;
            barcode.CounterMax = info.count_max;
            barcode.PrintSerial = info.print_serial;
            barcode.PrintObject = info.print_object;
            return barcode;
        }

        /// <summary>
        /// The index of the named object in ObjectViewList, or -1.
        /// </summary>
        public static int ObjectNameCheck(string name)
        {
            // A linear search in list order with ordinal, case-sensitive string equality; the
            // first match is returned.
            for (int i = 0; i < GlobalData.ObjectViewList.Count; i++)
            {
                if (((StructData.StorageObjectItem)GlobalData.ObjectViewList[i]).name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The named object as a StorageObjectItem; "" names the object added last. False when
        /// there is none.
        /// </summary>
        public static bool get_item_object(string name, ref object edit_object)
        {
            // On an empty list the last index is -1, so the check below returns false.
            int index = (name == "") ? GlobalData.ObjectViewList.Count - 1 : ObjectNameCheck(name);
            if (index < 0)
            {
                return false;
            }
            // edit_object is set only on success; on false it keeps what the caller passed.
            edit_object = GlobalData.ObjectViewList[index];
            return true;
        }

        public static bool get_item_name(int index, ref string name)
        {
            // An out-of-range index gives false and leaves name as passed.
            if (index < 0 || index >= GlobalData.ObjectViewList.Count)
            {
                return false;
            }
            name = ((StructData.StorageObjectItem)GlobalData.ObjectViewList[index]).name;
            return true;
        }

        /// <summary>
        /// The name of the layout's document macro, "" when it has none.
        /// </summary>
        public static string MacroNameGet()
        {
            // The first macro in list order is the one returned.
            foreach (StructData.StorageObjectItem item in GlobalData.ObjectViewList)
            {
                if (item.type == DefineData.OBJECT_TYPE_MACRO)
                {
                    return item.name;
                }
            }
            return "";
        }

        /// <summary>
        /// Re-orients a rectangle for a change of angle: an odd number of quarter turns swaps its
        /// width and height.
        /// </summary>
        public static void RectRotateCheck(ref Rectangle rect, int old_angle, int new_angle)
        {
            // Only the parity of the difference matters: 0 to 1 or 1 to 0 swaps, while 1 to 3 is a
            // half turn and keeps the size. A negative difference works too, since -1 & 1 is 1 in
            // two's complement.
            if (((new_angle - old_angle) & 1) != 0)
            {
                int width = rect.Width;
                rect.Width = rect.Height;
                rect.Height = width;
            }
        }

        /// <summary>
        /// Turns the end of a line about its start by the change of angle, a quarter turn
        /// clockwise on the page for each step.
        /// </summary>
        public static void LineRotateCheck(ref Point st, ref Point ed, int old_angle, int new_angle)
        {
            // Brings the change into 0..3 even when it is negative. Old 3 and new 0 give (-3 % 4 +
            // 4) % 4 = 1 turn, and old 0 and new 3 give 3 turns.
            int turns = ((new_angle - old_angle) % 4 + 4) % 4;
            for (int i = 0; i < turns; i++)
            {
                int dx = ed.X - st.X;
                int dy = ed.Y - st.Y;
                // One step maps the offset (dx, dy) to (-dy, dx), with the start fixed. For
                // example, start (10,10) and end (20,10) give end (10,20), down the page, which is
                // clockwise with y growing downward.
                ed = new Point(st.X - dy, st.Y + dx);
            }
        }

        /// <summary>
        /// Advances every serial-numbered object to its next value after a print.
        /// </summary>
        public static void TextSerialUpdate()
        {
            for (int i = 0; i < GlobalData.ObjectViewList.Count; i++)
            {
                StructData.StorageObjectItem item = (StructData.StorageObjectItem)GlobalData.ObjectViewList[i];
                // Only items whose data has SerialNumber 1 are touched. SerialUpdate gets the item
                // by ref, and the changed item is then stored through SerialWrite.
                if (SerialOn(item))
                {
                    SerialNumber.SerialUpdate(ref item);
                    SerialWrite(i, item);
                }
            }
        }

        /// <summary>
        /// Puts every serial-numbered object back to its first value.
        /// </summary>
        public static void TextSerialInit()
        {
            for (int i = 0; i < GlobalData.ObjectViewList.Count; i++)
            {
                StructData.StorageObjectItem item = (StructData.StorageObjectItem)GlobalData.ObjectViewList[i];
                if (SerialOn(item))
                {
                    // Uses the same selection and storing as TextSerialUpdate, with SerialInit in
                    // place of SerialUpdate.
                    SerialNumber.SerialInit(ref item);
                    SerialWrite(i, item);
                }
            }
        }

        static bool SerialOn(StructData.StorageObjectItem item)
        {
            // Switches on the runtime type of the data. Rectangles, fills, lines, images and
            // macros carry no serial fields and give false.
            switch (item.variable_data)
            {
                case StructData.SOP_OBJECT_TEXT text:
                    return text.SerialNumber == 1u;
                case StructData.SOP_OBJECT_TEXT_PRINTER ptext:
                    return ptext.SerialNumber == 1u;
                case StructData.SOP_OBJECT_BARCODE_1D bar1:
                    return bar1.SerialNumber == 1u;
                case StructData.SOP_OBJECT_BARCODE_2D bar2:
                    return bar2.SerialNumber == 1u;
            }
            return false;
        }

        /// <summary>
        /// Stores the new serial values in the view object and in the log record it was last
        /// built from, so that a save keeps them.
        /// </summary>
        static void SerialWrite(int index, StructData.StorageObjectItem item)
        {
            // The view is updated first, then the log is searched from the end, so only the newest
            // record with this name gets the values. If TEXT1 was added, deleted and added again,
            // the search stops at the newest record and the older ones keep theirs. Only
            // variable_data is copied; the record's header and operation stay as they were.
            GlobalData.ObjectViewList[index] = item;
            for (int i = GlobalData.ObjectAllList.Count - 1; i >= 0; i--)
            {
                StructData.StorageObjectItem record = (StructData.StorageObjectItem)GlobalData.ObjectAllList[i];
                if (record.name == item.name)
                {
                    record.variable_data = item.variable_data;
                    GlobalData.ObjectAllList[i] = record;
                    break;
                }
            }
        }

        /// <summary>
        /// Today moved by the offset (offset1 the amount, offset2 the unit: day, month or year),
        /// in the stored date format type.
        /// </summary>
        public static string DateString(int type, int offset1, int offset2)
        {
            DateTime date = DateTime.Now;
            // Any offset2 other than month or year counts as days. AddMonths clamps to the month's
            // last day, so on March 31 an offset1 of -1 month gives the last day of February.
            if (offset2 == LibApi.OFFSET_TYPE_MONTH)
            {
                date = date.AddMonths(offset1);
            }
            else if (offset2 == LibApi.OFFSET_TYPE_YEAR)
            {
                date = date.AddYears(offset1);
            }
            else
            {
                date = date.AddDays(offset1);
            }
            // DateStyle[type] picks a format string by index, and the invariant culture keeps the
            // output the same whatever the device's culture.
            return date.ToString(GlobalData.DateStyle[type], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Now moved by offset1 hours and offset2 minutes, in the stored time format type.
        /// </summary>
        public static string TimeString(int type, int offset1, int offset2)
        {
            // Both offsets apply together and may be negative: 1 and -30 give 30 minutes from now.
            DateTime time = DateTime.Now.AddHours(offset1).AddMinutes(offset2);
            return time.ToString(GlobalData.TimeStyle[type], CultureInfo.InvariantCulture);
        }
    }
}
