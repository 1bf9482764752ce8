/*
 * Defines the plain records that carry a .sop document between the file code and the layout lists.
 * There is a fixed-size header of 25 unsigned values, one record per object kind, and small
 * records for document and standalone macro commands. Apart from two constructors these types have
 * no behaviour. Object records travel boxed in the object fields of StorageObjectItem, and macro
 * commands travel boxed in ArrayLists, so reading one back takes an unboxing cast that yields a
 * copy.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace LayoutDesignerSDK
{
    /// <summary>
    /// The records of a .sop file and of the layout lists. Each SOP_OBJECT_* holds the fields
    /// FileData reads and writes for one object kind, in the types it reads them as.
    /// </summary>
    public static class StructData
    {
        /// <summary>
        /// The file header; FileData.SopHeaderRead marshals it, so the layout is sequential.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SOP_HEADER
        {
            /// <summary>
            /// The 25 uint fields marshal to exactly 100 bytes with no padding, in declaration
            /// order. Adding, removing or reordering a field shifts every later value and changes
            /// the size the marshaller expects.
            /// </summary>
            public uint HeaderSize;
            public uint MagicNumber;
            public uint MajorVersion;
            public uint MinorVersion;
            public uint Printer;
            public uint Zoom;
            public uint Grid;
            public uint GridUnit;
            public uint GridAlign;
            public uint PageWidth;
            public uint PageHeight;
            public uint MarginTop;
            public uint MarginBottom;
            public uint MarginLeft;
            public uint MarginRight;
            public uint ObjectNum;
            public uint TextNum;
            public uint PTextNum;
            public uint RectNum;
            public uint FillNum;
            public uint LineNum;
            public uint ImageNum;
            public uint Bar1Num;
            public uint Bar2Num;
            public uint MacroNum;
        }

        public struct SOP_OBJECT_HEADER
        {
            public uint ObjectType;
            /// <summary>
            /// The length is a field of its own rather than taken from ObjectName. The same pairing
            /// recurs for every string and byte array below, and nothing in these structs checks
            /// that the two agree.
            /// </summary>
            public int ObjectNameSize;
            public string ObjectName;
            public uint OperationType;
            public uint ObjectWidth;
            public uint ObjectHeight;
            public uint ObjectStartX;
            public uint ObjectStartY;
            public uint ObjectEndX;
            public uint ObjectEndY;
            public uint ObjectAngle;
        }

        /// <summary>
        /// Compared with SOP_OBJECT_TEXT_PRINTER, this record has FontName, FontSize,
        /// FontStrikeout, CharSet, Align and AutoSize where that one has PrinterFont and two zoom
        /// factors. Its style flags also come in another order, and both records end with the same
        /// date-time and serial-number fields.
        /// </summary>
        public struct SOP_OBJECT_TEXT
        {
            public int TextSize;
            public string Text;
            public int FontNameSize;
            public string FontName;
            public uint FontSize;
            public uint FontItalic;
            public uint FontUnderline;
            public uint FontStrikeout;
            public uint FontBold;
            public uint CharSet;
            public uint Align;
            public uint AutoSize;
            public uint DateTime;
            public uint DateTimeSelect;
            public uint DateTimeType;
            public uint DateTimeOffset1;
            public uint DateTimeOffset2;
            public uint PrinterClock;
            public uint PrinterClockType;
            public uint SerialNumber;
            public uint SerialNumberType;
            public uint SerialIncDec;
            public uint ObjectIncDec;
            public uint SerialCounter;
            public int SerialFormatSize;
            public string SerialFormat;
            public uint CounterInit;
            public uint CounterMax;
            public uint PrintSerial;
            public uint PrintObject;
        }

        public struct SOP_OBJECT_TEXT_PRINTER
        {
            public int TextSize;
            public string Text;
            public uint PrinterFont;
            public uint FontBold;
            public uint FontUnderline;
            public uint FontItalic;
            public uint HeightZoom;
            public uint WidthZoom;
            public uint DateTime;
            public uint DateTimeSelect;
            public uint DateTimeType;
            public uint DateTimeOffset1;
            public uint DateTimeOffset2;
            public uint PrinterClock;
            public uint PrinterClockType;
            public uint SerialNumber;
            public uint SerialNumberType;
            public uint SerialIncDec;
            public uint ObjectIncDec;
            public uint SerialCounter;
            public int SerialFormatSize;
            public string SerialFormat;
            public uint CounterInit;
            public uint CounterMax;
            public uint PrintSerial;
            public uint PrintObject;
        }

        public struct SOP_OBJECT_RECTANGLE
        {
            public uint LineType;
            public uint LineWidth;
            public uint CornerType;
        }

        public struct SOP_OBJECT_FILL
        {
            public uint FillColor;
            public uint CornerType;
        }

        public struct SOP_OBJECT_LINE
        {
            public uint LineType;
            public uint LineWidth;
        }

        public struct SOP_OBJECT_IMAGE
        {
            public int OriginalWidth;
            public int OriginalHeight;
            public int OriginalLineSize;
            public uint Aspect;
            public int OriginalDataSize;
            /// <summary>
            /// A byte array is a reference, so copying this struct copies only the reference, and
            /// both copies see any change to the same bytes.
            /// </summary>
            public byte[] OriginalData;
        }

        /// <summary>
        /// The fields from SerialNumber to PrintObject match those of the two text records and
        /// SOP_OBJECT_BARCODE_2D in name, type and order; only the leading barcode settings differ.
        /// </summary>
        public struct SOP_OBJECT_BARCODE_1D
        {
            public int BarcodeType;
            public int HriLocate;
            public int HriSize;
            public int BarWidth;
            public int BarcodeDataSize;
            public string BarcodeData;
            public uint SerialNumber;
            public uint SerialNumberType;
            public uint SerialIncDec;
            public uint ObjectIncDec;
            public uint SerialCounter;
            public int SerialFormatSize;
            public string SerialFormat;
            public uint CounterInit;
            public uint CounterMax;
            public uint PrintSerial;
            public uint PrintObject;
        }

        public struct SOP_OBJECT_BARCODE_2D
        {
            public int BarcodeType;
            public int CellSize;
            public int SymbolSize;
            public int EccLevel;
            public int BarcodeDataSize;
            public string BarcodeData;
            public uint SerialNumber;
            public uint SerialNumberType;
            public uint SerialIncDec;
            public uint ObjectIncDec;
            public uint SerialCounter;
            public int SerialFormatSize;
            public string SerialFormat;
            public uint CounterInit;
            public uint CounterMax;
            public uint PrintSerial;
            public uint PrintObject;
        }

        /// <summary>
        /// The document macro: StartCommand and EndCommand hold ArrayLists of DocMacro.
        /// </summary>
        public struct SOP_OBJECT_MACRO
        {
            public uint CommandType;
            public uint StartCommandNumber;
            /// <summary>
            /// ArrayList is untyped, so each DocMacro is stored boxed. (DocMacro)StartCommand[i]
            /// yields a copy, and an edited copy must be stored back at that index to change the
            /// list.
            /// </summary>
            public ArrayList StartCommand;
            public uint EndCommandNumber;
            public ArrayList EndCommand;
        }

        /// <summary>
        /// One entry of ObjectAllList or ObjectViewList: header_data is a SOP_OBJECT_HEADER and
        /// variable_data the SOP_OBJECT_* of the kind (null for type 0).
        /// </summary>
        public struct StorageObjectItem
        {
            public uint type;
            public string name;
            /// <summary>
            /// Reading this back needs a cast to the exact struct type. Any other type throws
            /// InvalidCastException, and a null value, as for type 0, throws
            /// NullReferenceException. The cast yields a copy, so edits must be assigned back to
            /// this field.
            /// </summary>
            public object header_data;
            public object variable_data;
        }

        /// <summary>
        /// One printer command of the document macro; Command is its code as a hex string.
        /// </summary>
        public struct DocMacro
        {
            public uint CommandId;
            public int CommandSize;
            public string Command;
        }

        /// <summary>
        /// A document macro command as SetMacroData builds it: the MACRO_CMD index, the table's
        /// parameter count and the parameter.
        /// </summary>
        public struct _DocMacroDestList
        {
            public int src;
            public int num;
            public int[] parameter;

            /// <summary>
            /// Only src, param_num and par reach the fields: num takes param_num, and parameter is
            /// always a one-element array. For example, (4, 1, 9, 0, 0, 0, 0, 0) gives src 4, num 1
            /// and parameter {9}.
            /// </summary>
            public _DocMacroDestList(int src, int param_num, int par, int num, int len, int index, int quant, int para)
            {
                this.src = src;
                this.num = param_num;
                this.parameter = new int[] { par };
            }
        }

        /// <summary>
        /// A standalone macro command: the STAND_MACRO_CMD index, its parameter count, six byte
        /// parameters, its text and its repeat count.
        /// </summary>
        public struct _StdDocMacroDestList
        {
            public int src;
            public int num;
            /// <summary>
            /// This field is null after default(_StdDocMacroDestList) or new
            /// _StdDocMacroDestList(). The ten-argument constructor always makes it six elements
            /// long, whatever num says.
            /// </summary>
            public int[] parameter;
            public string str;
            public int quant;

            /// <summary>
            /// For example, (2, 3, 10, 20, 30, 0, 0, 0, "A", 1) gives src 2, num 3, parameter {10,
            /// 20, 30, 0, 0, 0}, str "A" and quant 1.
            /// </summary>
            public _StdDocMacroDestList(int src, int num, int p0, int p1, int p2, int p3, int p4, int p5, string str, int quant)
            {
                this.src = src;
                this.num = num;
                this.parameter = new int[] { p0, p1, p2, p3, p4, p5 };
                this.str = str;
                this.quant = quant;
            }
        }
    }
}
