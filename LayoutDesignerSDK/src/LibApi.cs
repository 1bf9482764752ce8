/*
 * Exposes a flat, integer-coded API over a label-layout editor. Callers create or load a layout;
 * add, read, change and delete its lines, rectangles, fills, images, 1D and 2D barcodes, drawn
 * text, printer-font text and document macro; then save it, render it to an image file, or send it
 * to a printer over WLAN or BLE. Three standalone macros are managed separately. The object Set
 * methods check their integer codes against the public constants, stage the object's properties in
 * shared GlobalData structures such as TextInfo, BarcodeInfo and MouseUI, and only then ask
 * EditData2 to add or change the object by type and name. The matching Get methods read the stored
 * header and type-specific record back. Because the staging area is shared, SetSerialNumber and
 * SetDateTime prepare content that a later text or barcode Set call picks up, and results come
 * back as bool with the reason left in ResultErrorCode.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using BarcodeLibrary;
using System.Threading.Tasks;
using UIKit;

namespace LayoutDesignerSDK
{
	/// <summary>
	/// Apart from the form built by InitSdk and the last error code, this class holds no data of
	/// its own. The layout, the staging structures and the standalone macros all live in static
	/// GlobalData, EditData2, ViewData and StandaloneModeMacro state. As a result, two LibApi
	/// instances read and write the same layout and the same staging fields.
	/// </summary>
	public class LibApi
	{
		/// <summary>
		/// Does no setup of its own; InitSdk is where the form is created and the text and barcode
		/// serial settings are reset.
		/// </summary>
		public LibApi()
		{}
		#region Public Member Variable

		/// <summary>
		/// NORMAL Terminater.
		/// </summary>
		public const int ERROR_CODE_OK = 0;

		/// <summary>
		/// C#Library's version could not get.
		/// </summary>
		public const int ERROR_CODE_VER_GET = 1;

		/// <summary>
		/// C#Library's initialize error.
		/// </summary>
		public const int ERROR_CODE_SDK_INIT = 2;

		/// <summary>
		/// create new edit information.
		/// </summary>
		public const int ERROR_CODE_FILE_NEW = 3;

		/// <summary>
		/// Paper setting error.
		/// </summary>
		public const int ERROR_CODE_PAPER_SETTING = 4;

		/// <summary>
		/// File Read error.
		/// </summary>
		public const int ERROR_CODE_FILE_READ = 5;

		/// <summary>
		/// File Write error.
		/// </summary>
		public const int ERROR_CODE_FILE_WRITE = 6;

		/// <summary>
		/// File Print error.
		/// </summary>
		public const int ERROR_CODE_FILE_PRINT = 7;

		/// <summary>
		/// Preview error.
		/// </summary>
		public const int ERROR_CODE_FILE_PREVIEW = 8;

		/// <summary>
		/// get object name error.
		/// </summary>
		public const int ERROR_CODE_OBJECT_LIST_GET = 9;

		/// <summary>
		/// get object data error.
		/// </summary>
		public const int ERROR_CODE_OBJECT_DATA_GET = 10;

		/// <summary>
		/// set object data error.
		/// </summary>
		public const int ERROR_CODE_OBJECT_DATA_SET = 11;

		/// <summary>
		/// delete object name error.
		/// </summary>
		public const int ERROR_CODE_OBJECT_DATA_DEL = 12;

		/// <summary>
		/// serial numbers set error.
		/// </summary>
		public const int ERROR_CODE_SERIAL_INIT = 13;

		/// <summary>
		/// serial numbers set error.
		/// </summary>
		public const int ERROR_CODE_SERIAL_SET = 14;

		/// <summary>
		/// date time set error.
		/// </summary>
		public const int ERROR_CODE_DATE_TIME_SET = 15;

		/// <summary>
		/// TEXT object get error.
		/// </summary>
		public const int ERROR_CODE_TEXT_OBJECT_GET = 16;

		/// <summary>
		/// TEXT object set error.
		/// </summary>
		public const int ERROR_CODE_TEXT_OBJECT_SET = 17;

		/// <summary>
		/// PTEXT object get error.
		/// </summary>
		public const int ERROR_CODE_PTEXT_OBJECT_GET = 18;

		/// <summary>
		/// PTEXT object set error.
		/// </summary>
		public const int ERROR_CODE_PTEXT_OBJECT_SET = 19;

		/// <summary>
		/// image object get error.
		/// </summary>
		public const int ERROR_CODE_IMAGE_OBJECT_GET = 20;

		/// <summary>
		/// image object set error.
		/// </summary>
		public const int ERROR_CODE_IMAGE_OBJECT_SET = 21;

		/// <summary>
		/// line object get error.
		/// </summary>
		public const int ERROR_CODE_LINE_OBJECT_GET = 22;

		/// <summary>
		/// line object set error.
		/// </summary>
		public const int ERROR_CODE_LINE_OBJECT_SET = 23;

		/// <summary>
		/// rectangle object get error.
		/// </summary>
		public const int ERROR_CODE_RECT_OBJECT_GET = 24;

		/// <summary>
		/// rectangle object set error.
		/// </summary>
		public const int ERROR_CODE_RECT_OBJECT_SET = 25;

		/// <summary>
		/// fill object get error.
		/// </summary>
		public const int ERROR_CODE_FILL_OBJECT_GET = 26;

		/// <summary>
		/// fill object set error.
		/// </summary>
		public const int ERROR_CODE_FILL_OBJECT_SET = 27;

		/// <summary>
		/// barcode 1d object get error.
		/// </summary>
		public const int ERROR_CODE_BARCODE_1D_OBJECT_GET = 28;

		/// <summary>
		/// barcode 1d object set error.
		/// </summary>
		public const int ERROR_CODE_BARCODE_1D_OBJECT_SET = 29;

		/// <summary>
		/// barcode 2d object get error.
		/// </summary>
		public const int ERROR_CODE_BARCODE_2D_OBJECT_GET = 30;

		/// <summary>
		/// barcode 2d object set error.
		/// </summary>
		public const int ERROR_CODE_BARCODE_2D_OBJECT_SET = 31;

		/// <summary>
		/// macro command object get error.
		/// </summary>
		public const int ERROR_CODE_MACRO_OBJECT_GET = 32;

		/// <summary>
		/// macro command object set error.
		/// </summary>
		public const int ERROR_CODE_MACRO_OBJECT_SET = 33;

		/// <summary>
		/// standalone macro command get error.
		/// </summary>
		public const int ERROR_CODE_STANDALONE_MACRO_GET = 34;

		/// <summary>
		/// standalone macro command set error.
		/// </summary>
		public const int ERROR_CODE_STANDALONE_MACRO_SET = 35;

		/// <summary>
		/// standalone macro command load error.
		/// </summary>
		public const int ERROR_CODE_STANDALONE_MACRO_LOAD = 36;

		/// <summary>
		/// standalone macro command save error.
		/// </summary>
		public const int ERROR_CODE_STANDALONE_MACRO_SAVE = 37;

		/// <summary>
		/// standalone macro command regist error.
		/// </summary>
		public const int ERROR_CODE_STANDALONE_MACRO_REGIST = 38;

		/// <summary>
		/// SYBEDOR VELNERIX Printers
		/// </summary>
		public const int PRINTER_SK1_21 = 1;
		/// <summary>
		/// Printer model codes run from 1 to 15 in this list. NewSopFile accepts only the first
		/// fourteen and rejects PRINTER_SK5_31 (15) with ERROR_CODE_PAPER_SETTING.
		/// </summary>
		public const int PRINTER_SK1_31 = 2;
		public const int PRINTER_SK1_41 = 3;
		public const int PRINTER_SK4_21 = 4;
		public const int PRINTER_SK4_31 = 5;
		public const int PRINTER_BL2_58 = 6;
		public const int PRINTER_SD3_21 = 7;
		public const int PRINTER_SD3_22 = 8;
		public const int PRINTER_SM1_21 = 9;
		public const int PRINTER_BLM_80 = 10;
		public const int PRINTER_SM2_41 = 11;
		public const int PRINTER_SM3_21 = 12;
		public const int PRINTER_SM4_21 = 13;
		public const int PRINTER_SM4_31 = 14;
		public const int PRINTER_SK5_31 = 15;

		/// <summary>
		/// Angles.
		/// </summary>
		public const int OBJECT_ANGLE0 = 0;
		/// <summary>
		/// Angles are codes 0 to 3 rather than degrees, and every object Set method rejects any
		/// other value. The stored ObjectAngle that the Get methods return uses the same codes.
		/// This is why the Set methods can compare it against OBJECT_ANGLE0 and OBJECT_ANGLE180
		/// when they decide whether to swap width and height.
		/// </summary>
		public const int OBJECT_ANGLE90 = 1;
		public const int OBJECT_ANGLE180 = 2;
		public const int OBJECT_ANGLE270 = 3;

		/// <summary>
		/// text objects
		/// </summary>
		public const int TEXT_SOURCE_TEXT = 0;
		/// <summary>
		/// TEXT_SOURCE_* chooses where SetTextData and SetPTextData take their content from: the
		/// caller's string, the date settings or the serial settings. The enable and disable pairs
		/// below are plain 1 and 0 flags, stored as uint.
		/// </summary>
		public const int TEXT_SOURCE_DATE = 1;
		public const int TEXT_SOURCE_SERIAL = 2;
		public const int TEXT_BOLD_ENABLE = 1;
		public const int TEXT_BOLD_DISABLE = 0;
		public const int TEXT_ITALIC_ENABLE = 1;
		public const int TEXT_ITALIC_DISABLE = 0;
		public const int TEXT_UNDERLINE_ENABLE = 1;
		public const int TEXT_UNDERLINE_DISABLE = 0;
		public const int TEXT_STRIKEOUT_ENABLE = 1;
		public const int TEXT_STRIKEOUT_DISABLE = 0;
		/// <summary>
		/// These two values are the only charsets SetTextData accepts, and the chosen one is stored
		/// unchanged in TextInfo.font_charset.
		/// </summary>
		public const int CHARACTER_SET_JAPAN = 128;
		public const int CHARACTER_SET_EURO = 0;
		public const int TEXT_ALIGN_LEFT = 0;
		public const int TEXT_ALIGN_CENTER = 1;
		public const int TEXT_ALIGN_RIGHT = 2;
		/// <summary>
		/// AutoSize is a bool, so these two constants cover every value it can hold.
		/// </summary>
		public const bool TEXT_AUTO_SIZE_ENABLE = true;
		public const bool TEXT_AUTO_SIZE_DISABLE = false;

		/// <summary>
		/// printer text objects
		/// </summary>
		public const int PTEXT_FONTA = 0;
		/// <summary>
		/// PTEXT_FONTA and PTEXT_FONTB choose the printer font and, with it, the base pixel size
		/// that SetPTextData uses to measure the text. Zoom factors 1 to 8 apply separately to
		/// width and height.
		/// </summary>
		public const int PTEXT_FONTB = 1;
		public const int PTEXT_ZOOM_SIZE1 = 1;
		public const int PTEXT_ZOOM_SIZE2 = 2;
		public const int PTEXT_ZOOM_SIZE3 = 3;
		public const int PTEXT_ZOOM_SIZE4 = 4;
		public const int PTEXT_ZOOM_SIZE5 = 5;
		public const int PTEXT_ZOOM_SIZE6 = 6;
		public const int PTEXT_ZOOM_SIZE7 = 7;
		public const int PTEXT_ZOOM_SIZE8 = 8;

		/// <summary>
		/// line objects
		/// </summary>
		public const int LINE_TYPE_SOLID = 0;
		/// <summary>
		/// Line types 0 to 4 and widths of 1 to 10 dots are the only values that SetLineData and
		/// SetRectData accept, and both methods run the same two checks.
		/// </summary>
		public const int LINE_TYPE_DASH = 1;
		public const int LINE_TYPE_DOT = 2;
		public const int LINE_TYPE_1DOT_CHAIN = 3;
		public const int LINE_TYPE_2DOT_CHAIN = 4;
		public const int LINE_WIDTH_1DOT = 1;
		public const int LINE_WIDTH_2DOT = 2;
		public const int LINE_WIDTH_3DOT = 3;
		public const int LINE_WIDTH_4DOT = 4;
		public const int LINE_WIDTH_5DOT = 5;
		public const int LINE_WIDTH_6DOT = 6;
		public const int LINE_WIDTH_7DOT = 7;
		public const int LINE_WIDTH_8DOT = 8;
		public const int LINE_WIDTH_9DOT = 9;
		public const int LINE_WIDTH_10DOT = 10;

		/// <summary>
		/// fill(rectangle, image) objects
		/// </summary>
		public const int FILL_COLOR_BLACK = 0;
		/// <summary>
		/// SetFillData accepts fill colours 0 to 2 and stores them unchanged in FillInfo.color.
		/// </summary>
		public const int FILL_COLOR_WHITE = 1;
		public const int FILL_COLOR_INVERSION = 2;

		/// <summary>
		/// image objects
		/// </summary>
		public const int IMAGE_CONVERT_SIMPLE = 0;
		/// <summary>
		/// IMAGE_CONVERT_* selects which ViewData monochrome conversion preview runs. The threshold
		/// is accepted from IMAGE_THRESHOLD_MIN to IMAGE_THRESHOLD_MAX inclusive, so both 0 and 256
		/// pass.
		/// </summary>
		public const int IMAGE_CONVERT_DITHER = 1;
		public const int IMAGE_CONVERT_ERROR_DIFFUSION = 2;
		public const int IMAGE_THRESHOLD_MIN = 0;
		public const int IMAGE_THRESHOLD_MAX = 256;
		public const bool ASPECT_RATIO_NON_KEEP = false;
		public const bool ASPECT_RATIO_KEEP = true;

		/// <summary>
		/// barcode objects
		/// </summary>
		public const int BARCODE1D_TYPE_UPCA = 1;
		/// <summary>
		/// Each of the 1D type codes 1 to 9 maps to exactly one BarcodeLibrary drawing call in
		/// SetBarcode1dData. Any code outside this list is rejected before any state is touched.
		/// </summary>
		public const int BARCODE1D_TYPE_UPCE = 2;
		public const int BARCODE1D_TYPE_JAN13 = 3;
		public const int BARCODE1D_TYPE_JAN8 = 4;
		public const int BARCODE1D_TYPE_CODE39 = 5;
		public const int BARCODE1D_TYPE_ITF = 6;
		public const int BARCODE1D_TYPE_CODABAR = 7;
		public const int BARCODE1D_TYPE_CODE128 = 8;
		public const int BARCODE1D_TYPE_CODE93 = 9;
		/// <summary>
		/// 2D type codes 1 to 6 decide which cell-size, error-correction, symbol-size and column
		/// checks SetBarcode2dData applies, and which drawing call it makes.
		/// </summary>
		public const int BARCODE2D_TYPE_QRCODE = 1;
		public const int BARCODE2D_TYPE_MICRO_QRCODE = 2;
		public const int BARCODE2D_TYPE_PDF417 = 3;
		public const int BARCODE2D_TYPE_MICRO_PDF417 = 4;
		public const int BARCODE2D_TYPE_DATA_MATRIX = 5;
		public const int BARCODE2D_TYPE_MAXI_CODE = 6;
		public const int BARCODE_SOURCE_TEXT = 0;
		public const int BARCODE_SOURCE_SERIAL = 1;
		/// <summary>
		/// The HRI codes are checked against these four values and stored unchanged in
		/// BarcodeInfo.hri_locate.
		/// </summary>
		public const int HRI_LOCATE_NONE = 0;
		public const int HRI_LOCATE_UPPER = 1;
		public const int HRI_LOCATE_BOTTOM = 2;
		public const int HRI_LOCATE_BOTH = 3;
		/// <summary>
		/// BAR_WIDTH1 to BAR_WIDTH4 are API codes 0 to 3. SetBarcode1dData shifts them into the
		/// printer's own range, adding 2 on the isDATECS path or 1 otherwise, and GetBarcode1dData
		/// subtracts the same amount to get the code back.
		/// </summary>
		public const int BAR_WIDTH1 = 0;
		public const int BAR_WIDTH2 = 1;
		public const int BAR_WIDTH3 = 2;
		public const int BAR_WIDTH4 = 3;
		/// <summary>
		/// QR codes must use one of these eight cell sizes. Every other 2D type only has to pass a
		/// cell size of at least 1.
		/// </summary>
		public const int QRCODE_CELL_SIZE1 = 1;
		public const int QRCODE_CELL_SIZE2 = 2;
		public const int QRCODE_CELL_SIZE3 = 3;
		public const int QRCODE_CELL_SIZE4 = 4;
		public const int QRCODE_CELL_SIZE5 = 5;
		public const int QRCODE_CELL_SIZE6 = 6;
		public const int QRCODE_CELL_SIZE7 = 7;
		public const int QRCODE_CELL_SIZE8 = 8;
		/// <summary>
		/// These are inclusive range checks: QR symbol size 0 to 40 and micro QR 0 to 4. For micro
		/// QR, a size of 0 also forces the stored error-correction level to 0 in SetBarcode2dData.
		/// </summary>
		public const int QRCODE_SYMBOL_MIN_SIZE = 0;
		public const int QRCODE_SYMBOL_MAX_SIZE = 40;
		public const int MICRO_QRCODE_SYMBOL_MIN_SIZE = 0;
		public const int MICRO_QRCODE_SYMBOL_MAX_SIZE = 4;
		/// <summary>
		/// For Data Matrix, only these seven symbol sizes are accepted. The chosen size is passed
		/// to BarcodeLibrary through its own Data Matrix setter.
		/// </summary>
		public const int DATAMATRIX_SYMBOL_SIZE10 = 10;
		public const int DATAMATRIX_SYMBOL_SIZE18 = 18;
		public const int DATAMATRIX_SYMBOL_SIZE22 = 22;
		public const int DATAMATRIX_SYMBOL_SIZE26 = 26;
		public const int DATAMATRIX_SYMBOL_SIZE32 = 32;
		public const int DATAMATRIX_SYMBOL_SIZE40 = 40;
		public const int DATAMATRIX_SYMBOL_SIZE48 = 48;
		/// <summary>
		/// The QR error-correction levels are checked for QR codes only. SetBarcode2dData replaces
		/// whatever level is given for PDF417 with PDF417_ECC_0, so the other PDF417 levels are
		/// never stored through this API.
		/// </summary>
		public const int QRCODE_ECC_L = 1;
		public const int QRCODE_ECC_M = 2;
		public const int QRCODE_ECC_Q = 3;
		public const int QRCODE_ECC_H = 4;
		public const int PDF417_ECC_0 = 0;
		public const int PDF417_ECC_1 = 1;
		public const int PDF417_ECC_2 = 2;
		public const int PDF417_ECC_3 = 3;
		public const int PDF417_ECC_4 = 4;
		public const int PDF417_ECC_5 = 5;
		public const int PDF417_ECC_6 = 6;
		public const int PDF417_ECC_7 = 7;
		public const int PDF417_ECC_8 = 8;
		/// <summary>
		/// Micro PDF417 column codes 0 to 3 are stored as columns_num and passed to DrawMicroPdf417
		/// plus one. For example, MICRO_PDF417_COLUMNS_SIZE1 (0) is drawn with an argument of 1.
		/// </summary>
		public const int MICRO_PDF417_COLUMNS_SIZE1 = 0;
		public const int MICRO_PDF417_COLUMNS_SIZE2 = 1;
		public const int MICRO_PDF417_COLUMNS_SIZE3 = 2;
		public const int MICRO_PDF417_COLUMNS_SIZE4 = 3;

		/// <summary>
		/// Serial Number
		/// </summary>
		public const int OBJECT_TYPE_TEXT = 0;
		/// <summary>
		/// OBJECT_TYPE_* only decides whether SetSerialNumber writes TextInfo or BarcodeInfo.
		/// SERIAL_TYPE_DECIMAL is the only serial type accepted, and the increment and decrement
		/// codes are the only two directions.
		/// </summary>
		public const int OBJECT_TYPE_BARCODE = 1;
		public const int SERIAL_TYPE_DECIMAL = 0;
		public const int SERIAL_NUMBER_INC = 0;
		public const int SERIAL_NUMBER_DEC = 1;

		/// <summary>
		/// Date Time
		/// </summary>
		public const int SELECT_TYPE_DATE = 0;
		/// <summary>
		/// There are 25 date formats (0 to 24) and 20 time formats (0 to 19). Outside ja-JP,
		/// SetDateTime translates them through DateStyleConv or TimeStyleConv before storing them,
		/// so the stored type can differ from the code passed in.
		/// </summary>
		public const int SELECT_TYPE_TIME = 1;
		public const int DATE_FORMAT_TYPE01 = 0;
		public const int DATE_FORMAT_TYPE02 = 1;
		public const int DATE_FORMAT_TYPE03 = 2;
		public const int DATE_FORMAT_TYPE04 = 3;
		public const int DATE_FORMAT_TYPE05 = 4;
		public const int DATE_FORMAT_TYPE06 = 5;
		public const int DATE_FORMAT_TYPE07 = 6;
		public const int DATE_FORMAT_TYPE08 = 7;
		public const int DATE_FORMAT_TYPE09 = 8;
		public const int DATE_FORMAT_TYPE10 = 9;
		public const int DATE_FORMAT_TYPE11 = 10;
		public const int DATE_FORMAT_TYPE12 = 11;
		public const int DATE_FORMAT_TYPE13 = 12;
		public const int DATE_FORMAT_TYPE14 = 13;
		public const int DATE_FORMAT_TYPE15 = 14;
		public const int DATE_FORMAT_TYPE16 = 15;
		public const int DATE_FORMAT_TYPE17 = 16;
		public const int DATE_FORMAT_TYPE18 = 17;
		public const int DATE_FORMAT_TYPE19 = 18;
		public const int DATE_FORMAT_TYPE20 = 19;
		public const int DATE_FORMAT_TYPE21 = 20;
		public const int DATE_FORMAT_TYPE22 = 21;
		public const int DATE_FORMAT_TYPE23 = 22;
		public const int DATE_FORMAT_TYPE24 = 23;
		public const int DATE_FORMAT_TYPE25 = 24;
		public const int TIME_FORMAT_TYPE01 = 0;
		public const int TIME_FORMAT_TYPE02 = 1;
		public const int TIME_FORMAT_TYPE03 = 2;
		public const int TIME_FORMAT_TYPE04 = 3;
		public const int TIME_FORMAT_TYPE05 = 4;
		public const int TIME_FORMAT_TYPE06 = 5;
		public const int TIME_FORMAT_TYPE07 = 6;
		public const int TIME_FORMAT_TYPE08 = 7;
		public const int TIME_FORMAT_TYPE09 = 8;
		public const int TIME_FORMAT_TYPE10 = 9;
		public const int TIME_FORMAT_TYPE11 = 10;
		public const int TIME_FORMAT_TYPE12 = 11;
		public const int TIME_FORMAT_TYPE13 = 12;
		public const int TIME_FORMAT_TYPE14 = 13;
		public const int TIME_FORMAT_TYPE15 = 14;
		public const int TIME_FORMAT_TYPE16 = 15;
		public const int TIME_FORMAT_TYPE17 = 16;
		public const int TIME_FORMAT_TYPE18 = 17;
		public const int TIME_FORMAT_TYPE19 = 18;
		public const int TIME_FORMAT_TYPE20 = 19;
		/// <summary>
		/// For dates, Offset1 must be one of these units, and Offset2 must lie within that unit's
		/// MIN..MAX range. For example, OFFSET_TYPE_MONTH with 11 passes, with 12 fails, and
		/// OFFSET_TYPE_YEAR allows up to 98.
		/// </summary>
		public const int OFFSET_TYPE_DAY = 0;
		public const int OFFSET_TYPE_MONTH = 1;
		public const int OFFSET_TYPE_YEAR = 2;
		public const int OFFSET_DAY_MIN = 0;
		public const int OFFSET_DAY_MAX = 30;
		public const int OFFSET_MONTH_MIN = 0;
		public const int OFFSET_MONTH_MAX = 11;
		public const int OFFSET_YEAR_MIN = 0;
		public const int OFFSET_YEAR_MAX = 98;

		/// <summary>
		/// for macro command id
		/// </summary>
		public static string[] MACRO_CMD = { "FEED", "BACK_FEED", "FULL_CUT", "PARTIAL_CUT", "PRT_INIT", "PRT_DENSITY", "MARK_DETECTION", "RE-MARK_DETECTION", "REG BEGINNING", "REG END" };

		/// <summary>
		/// for macro command number permit
		/// </summary>
		public static int[] MACRO_PARA = { 1, 1, 0, 0, 0, 1, 0, 0, 1, 1 };

		/// <summary>
		/// for standalone macro command id
		/// </summary>
		public static string[] STAND_MACRO_CMD = { "FEED", "BACK_FEED", "PRT_INIT", "PRT_DENSITY", "CR", "SPACE", "ALIGNMENT", "FONT_SIZE", "TIME_PRINT", "TIME_READ", "OFFSET_TIME_PRINT", "COUNTER_PRINT", "ZERO_SUPPRESS", "INCDEC_SETTING", "KANJI_SELECT", "QR_CODE", "FULL_CUT", "PARTIAL_CUT", "MARK_DETECTION", "BATCH_PRINT", "STRVAL_SET", "CELL_SET" };

		/// <summary>
		/// for macro command number permit
		/// </summary>
		public static int[] STAND_MACRO_PARA = { 1, 1, 0, 1, 0, 0, 1, 1, 1, 0, 3, 0, 2, 4, 1, 2, 0, 0, 0, 0, 1, 1 };
		#endregion

		#region Public Member Variable
		/// <summary>
		/// Error code.
		/// </summary>
		public int ResultErrorCode;
		#endregion

		#region Private Member Variable
		/// <summary>
		/// Holds the MainForm that InitSdk creates and loads; calling InitSdk again replaces it
		/// with a fresh instance.
		/// </summary>
		MainForm form;
		#endregion

		#region Public Member Function

		/// <summary>
        /// Get C#Library's version. (API_001)
		/// </summary>
        /// <param name="sdk_ver">C#Library's SDK version. ex) 1.00.00</param>
        /// <param name="eng_ver">C#Library's ENGINE version. ex) 1.02.00</param>
		public bool GetApiVersion(ref string sdk_ver, ref string eng_ver)
		{
			// Starts false so that an exception while reading the version constants leaves the
			// method reporting failure with ERROR_CODE_VER_GET.
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;

			try
			{
                // Both strings are copied from DefineData constants. If an exception occurred
                // before an assignment, the caller's corresponding ref string would keep its old
                // value.
                sdk_ver = DefineData.SDK_VERSION_NUMBER;
                eng_ver = DefineData.VERSION_NUMBER;

				ret = true;
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_VER_GET;
			}

			return ret;
		}
		
		/// <summary>
		/// Initialize. (API_002)
		/// </summary>
		public bool InitSdk()
		{
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;

			try
			{
                // Any exception while building or loading the form skips the serial reset below
                // and reports ERROR_CODE_SDK_INIT.
                form = new MainForm();
                form.form_load();

				//initialize serial numbers.
                SetSerialNumber(OBJECT_TYPE_TEXT,SERIAL_TYPE_DECIMAL,0,0,0,"",0,0);
				// Both serial channels are reset to the decimal type, increment, counter 0, an
				// empty format and a maximum of 0. This way, text and barcode objects created
				// afterwards start without serial settings left over from earlier use of the
				// shared structures.
				SetSerialNumber(OBJECT_TYPE_BARCODE,SERIAL_TYPE_DECIMAL,0,0,0,"",0,0);

				ret = true;
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_SDK_INIT;
			}

			return ret;
		}

        /// <summary>
        /// Create a new sop file in memory. (API_003)
        /// </summary>
        /// <param name="printer">"printer TYPE_NUM" in {PRINTER_SK1_21, PRINTER_SK1_31, PRINTER_SK1_41, PRINTER_SK4_21, PRINTER_SK4_31, PRINTER_BL2_58,PRINTER_SD3_21, PRINTER_SD3_22, PRINTER_SM1_21, PRINTER_BLM_80, PRINTER_SM2_41, PRINTER_SM3_21, PRINTER_SM4_21, PRINTER_SM4_31}</param>
        /// <param name="width">width width of page. px. width:8 ~ 832</param>
        /// <param name="height">height height of page including top margin.</param>
        /// <param name="top">top height of top margin.</param>
        /// <param name="left">left width of left margin.</param>
        public bool NewSopFile(int printer,int width,int height,int top,int left)
		{
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;

			//Clear.
			try
			{
				// NewEdit runs before any parameter is validated. A call rejected later has
				// therefore already reset the edit state, and any header field assigned before the
				// failing check keeps its new value.
				EditData2.NewEdit();
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_FILE_NEW;
				return ret;
			}

			//printer.
			if( printer != PRINTER_SK1_21 &&
				printer != PRINTER_SK1_31 &&
				printer != PRINTER_SK1_41 &&
				printer != PRINTER_SK4_21 &&
				printer != PRINTER_SK4_31 &&
				printer != PRINTER_BL2_58 &&
				printer != PRINTER_SD3_21 &&
				printer != PRINTER_SD3_22 &&
				printer != PRINTER_SM1_21 &&
				printer != PRINTER_BLM_80 &&
				printer != PRINTER_SM2_41 &&
				printer != PRINTER_SM3_21 &&
				printer != PRINTER_SM4_21 &&
				printer != PRINTER_SM4_31 )
			{
				ResultErrorCode = ERROR_CODE_PAPER_SETTING;
				return ret;
			}
			// The printer code is stored before width and height are checked, so a call rejected
			// for its page size still changes HeaderInfo.Printer.
			GlobalData.HeaderInfo.Printer = (uint)printer;

			//width
			if( width<8 )
			{
				ResultErrorCode = ERROR_CODE_PAPER_SETTING;
				return ret;
			}
			else if( width>832 )
			{
				ResultErrorCode = ERROR_CODE_PAPER_SETTING;
				return false;
			}
			// Reached only when the width is between 8 and 832 inclusive. For example, 384 passes,
			// while 7 and 833 both return ERROR_CODE_PAPER_SETTING.
			GlobalData.HeaderInfo.PageWidth = (uint)width; //8~832

			//height
			if( height<8 )
			{
				ResultErrorCode = ERROR_CODE_PAPER_SETTING;
				return ret;
			}
			else if( height>2000 )
			{
				ResultErrorCode = ERROR_CODE_PAPER_SETTING;
				return ret;
			}
			// Reached only when the height is between 8 and 2000 inclusive. The top-margin check
			// below compares against this stored value, so the height has to be validated first.
			GlobalData.HeaderInfo.PageHeight = (uint)height; //8~2000

			//top
			if( GlobalData.HeaderInfo.PageHeight < top )
			{
				ResultErrorCode = ERROR_CODE_PAPER_SETTING;
				return ret;
			}
			// The top margin may equal the page height but not exceed it. With a page height of
			// 600, a top margin of 600 passes and 601 fails.
			GlobalData.HeaderInfo.MarginTop = (uint)top;

			//bottom
			GlobalData.HeaderInfo.MarginBottom = 0;

			//left
			if( GlobalData.HeaderInfo.PageWidth < left )
			{
				ResultErrorCode = ERROR_CODE_PAPER_SETTING;
				return ret;
			}
			// The left margin may equal the page width but not exceed it. The bottom and right
			// margins are always 0, because this API has no parameters for them.
			GlobalData.HeaderInfo.MarginLeft = (uint)left;

			//right
			GlobalData.HeaderInfo.MarginRight = 0;

			//header.
			EditData2.HeaderSet();

			//create screen & menu.
			try
			{
				// The header is written from the validated HeaderInfo fields before the screen is
				// sized to the page. An exception here reports ERROR_CODE_FILE_NEW even though the
				// header has already been set.
				ViewData.ScreenSet((int)GlobalData.HeaderInfo.PageWidth,(int)GlobalData.HeaderInfo.PageHeight);

				ret = true;
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_FILE_NEW;
			}

			return ret;
		}

        /// <summary>
        /// Load a sop file into memory. (API_004)
        /// </summary>
        /// <param name="file">sop file name</param>
        /// <param name="size">sop file size. size==0 if Read error</param>
        public bool LoadSopFile(string file, ref int size)
		{
			// Stays false unless FileLoad returns a size other than -1.
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;

			// Read file.
			try
			{
				FileData fd = new FileData();
                // FileLoad returns the loaded size, or -1 on failure. On -1, the size reported to
                // the caller is 0.
                size = fd.FileLoad(file);
                if (size != -1)
                {
                    // The file name is recorded only on success, so a failed load leaves
                    // EditInfo.file_name pointing at the layout that was there before.
                    GlobalData.EditInfo.file_name = file;
                    ret = true;
                }
				else
				{
                    size = 0;
                    ResultErrorCode = ERROR_CODE_FILE_READ;
				}
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_FILE_READ;
			}

			return ret;
		}

        /// <summary>
        /// Save the sop file in the memory. (API_005)
        /// </summary>
        /// <param name="file">sop file name</param>
        public bool SaveSopFile(string file)
		{
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;

			// Save file.
			try
			{
				FileData fd = new FileData();
                // A false result from FileSave and an exception both map to ERROR_CODE_FILE_WRITE;
                // the method returns FileSave's own result.
                ret = fd.FileSave(file);
				if( ret == false )
				{
					ResultErrorCode = ERROR_CODE_FILE_WRITE;
				}
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_FILE_WRITE;
			}

			return ret;
		}

        /// <summary>
        /// Print the sop file in the memory. WLAN (API_006)
        /// </summary>
        /// <param name="ipaddress">when ipadress is "255.255.255.255" or "", WLAN Print.</param>
        /// <param name="port">printer's port</param>
        /// <param name="num">number of print.</param>
		public bool WLANPrintSopFile(string ipaddress,int port,int num)
		{
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;

			// print file.
			try
			{
				// The address, port and copy count go straight to SendImageToWLAN, and its result
				// becomes the return value. A false result or an exception sets
				// ERROR_CODE_FILE_PRINT.
				ret = PrintData.SendImageToWLAN( ipaddress, port, num );
				if( ret == false )
				{
					ResultErrorCode = ERROR_CODE_FILE_PRINT;
				}
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_FILE_PRINT;
			}

			return ret;
		}

        /// <summary>
        /// Print the sop file in the memory. BLE (API_006)
        /// </summary>
        /// <param name="blename">Peripheral name is "" , BLE Print.</param>
        /// <param name="num">number of print.</param>
		public async Task<bool> BLEPrintSopFileAsync(string blename, int num)
		{
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;

			// print file.
			try
			{
				// Success here means only that SendImageToBLEAsync completed without throwing, and
				// any value it produces is not used. ResultErrorCode is set to OK before the send
				// and changed only if it throws, so read it only after awaiting this task.
				await PrintData.SendImageToBLEAsync( blename, num );
				ret = true;
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_FILE_PRINT;
			}

			return ret;
		}

        /// <summary>
        /// Output sop file as png image file. (API_007)
        /// </summary>
        /// <param name="file">image file name png,gif,bmp,jpg only.</param>
		public bool PreviewSopFile(string file)
		{
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;

			// Preview file.
			try
			{
				// Rendering has to happen before the save, because SaveImage is given
				// GlobalData.EditInfo.edit_image rather than anything PlotData returns.
				ViewData.PlotData(0);
                ret = FileData.SaveImage(file, GlobalData.EditInfo.edit_image);
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_FILE_PREVIEW;
			}

			return ret;
		}

        /// <summary>
        /// Initialize serial numbers. (API_012)
        /// </summary>
		public bool InitSerial()
		{
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;

			//initialize serial numbers.
			try
			{
				// Only the text serial state is reinitialised here. Barcode serial settings are
				// changed through SetSerialNumber with OBJECT_TYPE_BARCODE.
				EditData2.TextSerialInit();

				ret = true;
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_SERIAL_INIT;
			}

			return ret;
		}

        /// <summary>
        /// Get list of object names created in the memory. (API_008)
        /// </summary>
        /// <param name="object_list">array of object names.</param>
        /// <param name="object_count">array size of ObjectList. size is 0 if ERROR</param>
		public bool GetObjectList(ref string[] object_list, ref int object_count)
		{
			StructData.SOP_OBJECT_HEADER oh = new StructData.SOP_OBJECT_HEADER();
			int li;
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;
			// object_count is set to 0 before anything else, so every failure path reports a count
			// of 0.
			object_count = 0;
	
			try
			{
                // A layout with no objects counts as an error. object_list must already hold at
                // least ObjectViewList.Count slots. A shorter array throws inside the loop, and
                // the catch reports ERROR_CODE_OBJECT_LIST_GET with count 0, although the names
                // that fitted have already been written.
                if (GlobalData.ObjectViewList.Count > 0)
				{
                    for (li = 0; li < GlobalData.ObjectViewList.Count; li++)
					{
                        // Each list entry is a StorageObjectItem whose header carries the object
                        // name. Names are returned in ObjectViewList order, the same order
                        // DelObjectData and the Get methods can then be called with.
                        oh = (StructData.SOP_OBJECT_HEADER)((StructData.StorageObjectItem)GlobalData.ObjectViewList[li]).header_data;
						object_list[li] = oh.ObjectName;
					}
					ret = true;
                    object_count = GlobalData.ObjectViewList.Count;
				}
				else
				{
					ResultErrorCode = ERROR_CODE_OBJECT_LIST_GET;
				}
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_OBJECT_LIST_GET;
			}

			return ret;
		}

        /// <summary>
        /// Get a line object created in the memory. (API_009)
        /// </summary>
        /// <param name="item">target object name. if "" , get add object.</param>
        /// <param name="st">object data</param>
        /// <param name="ed">object data</param>
        /// <param name="width">object data</param>
        /// <param name="type">object data</param>
        /// <param name="angle">object data</param>
        public bool GetLineData(string item,ref System.Drawing.Point st,ref System.Drawing.Point ed,ref int width,ref int type,ref int angle)
		{
            bool ret;
            StructData.SOP_OBJECT_HEADER oh;
            StructData.SOP_OBJECT_LINE ol;
            // This placeholder exists only to satisfy the ref parameter. get_item_object replaces
            // it with the stored item for the name, and its return value is used as the success
            // flag.
            object edit_object = new object();

            ResultErrorCode = ERROR_CODE_OK;

            //create edit_object.
            ret = EditData2.get_item_object(item, ref edit_object);
            if (!ret)
            {
                ResultErrorCode = ERROR_CODE_LINE_OBJECT_GET;
                return ret;
            }

			//get line object.
            try
            {
                // If item names an object of another kind, the cast of variable_data to
                // SOP_OBJECT_LINE throws, and the catch reports ERROR_CODE_LINE_OBJECT_GET. This
                // cast is the only type check on the name.
                StructData.StorageObjectItem soi = (StructData.StorageObjectItem)edit_object;
                oh = (StructData.SOP_OBJECT_HEADER)soi.header_data;
                ol = (StructData.SOP_OBJECT_LINE)soi.variable_data;
                // Width, type and angle come back as the same integer codes SetLineData accepts.
                // The start and end points are taken from the header's start and end coordinates,
                // not from a bounding rectangle.
                width = (int)ol.LineWidth;
                type = (int)ol.LineType;
                angle = (int)oh.ObjectAngle;
                st.X = (int)oh.ObjectStartX;
                st.Y = (int)oh.ObjectStartY;
                ed.X = (int)oh.ObjectEndX;
                ed.Y = (int)oh.ObjectEndY;
                // Returns the true result of get_item_object; the catch below is reached only if
                // one of the casts throws.
                return ret;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_LINE_OBJECT_GET;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Set a line object created in the memory. (API_010)
        /// </summary>
        /// <param name="item">target object name. if "" , set add object. (when new set name "")</param>
        /// <param name="st">start point. (approximate)</param>
        /// <param name="ed">end point. (approximate)</param>
        /// <param name="width">use constant</param>
        /// <param name="type">use constant</param>
        /// <param name="angle">use constant</param>
        public bool SetLineData(ref string item, System.Drawing.Point st, System.Drawing.Point ed, int width, int type, int angle)
        {
            // om holds the object's stored angle code. It stays at 0 for a new object, and also
            // when a non-empty name cannot be found; in that case ItemChg is still attempted
            // below.
            int om = OBJECT_ANGLE0;
            bool ret = false;
            bool add = false;
            // si receives the object index from ItemAdd or ObjectNameCheck. It stays at -1 when
            // ItemChg fails, which sends the method to its error branch.
            int si = -1;

            ResultErrorCode = ERROR_CODE_OK;

            // All three checks run before a name is issued or any shared state is written, so a
            // rejected call leaves LineInfo, MouseUI and the layout untouched.
            if (width != LINE_WIDTH_1DOT && width != LINE_WIDTH_2DOT && width != LINE_WIDTH_3DOT && width != LINE_WIDTH_4DOT && width != LINE_WIDTH_5DOT &&
                width != LINE_WIDTH_6DOT && width != LINE_WIDTH_7DOT && width != LINE_WIDTH_8DOT && width != LINE_WIDTH_9DOT && width != LINE_WIDTH_10DOT)
            {
                ResultErrorCode = ERROR_CODE_LINE_OBJECT_SET;
                return ret;
            }

            if (type != LINE_TYPE_SOLID && type != LINE_TYPE_DASH && type != LINE_TYPE_DOT && type != LINE_TYPE_1DOT_CHAIN && type != LINE_TYPE_2DOT_CHAIN)
            {
                ResultErrorCode = ERROR_CODE_LINE_OBJECT_SET;
                return ret;
            }

			if (angle != OBJECT_ANGLE0 && angle != OBJECT_ANGLE90 && angle != OBJECT_ANGLE180 && angle != OBJECT_ANGLE270)
			{
				ResultErrorCode = ERROR_CODE_LINE_OBJECT_SET;
				return ret;
			}

			// An empty name means a new object, and a fresh name is issued into item. Otherwise
			// the current angle is read from the object named item so the new points can be
			// rotated relative to it.
			if (item == "")
			{
				EditData2.LineNameIssu(ref item);
				add = true;
			}
			else
			{
                object edit_object = new object();
                if (EditData2.get_item_object(item, ref edit_object))
                    om = (int)((StructData.SOP_OBJECT_HEADER)((StructData.StorageObjectItem)edit_object).header_data).ObjectAngle;
			}
			// Name, angle and points are staged in LineInfo and MouseUI because ItemAdd and
			// ItemChg receive only the object type and name. These fields must therefore be
			// complete before the add or change call.
			GlobalData.LineInfo.compo_name = item;
            GlobalData.LineInfo.compo_angle = angle;
            // LineRotateCheck adjusts st and ed in place, from the stored angle om to the
            // requested angle. The adjusted points, not the caller's originals, are what MouseUI
            // receives.
            EditData2.LineRotateCheck(ref st, ref ed, om, angle);
			GlobalData.MouseUI.start_point.X = st.X;
			GlobalData.MouseUI.start_point.Y = st.Y;
			GlobalData.MouseUI.end_point.X = ed.X;
			GlobalData.MouseUI.end_point.Y = ed.Y;

			//line add/chg.
            GlobalData.LineInfo.line_width = (uint)width;
            GlobalData.LineInfo.line_type = (uint)type;

			if (add)
			{
				// ItemAdd and ObjectNameCheck return the object's index, and -1 means failure.
				si = EditData2.ItemAdd(DefineData.OBJECT_TYPE_LINE, item);
			}
			else if (EditData2.ItemChg(DefineData.OBJECT_TYPE_LINE, item))
			{
				// ItemChg only reports success as a bool, so the name is looked up again to get
				// the index in the same form that ItemAdd returns.
				si = EditData2.ObjectNameCheck(item);
			}

			if (si > -1)
			{
				ret = true;
			}
			else
			{
				ResultErrorCode = ERROR_CODE_LINE_OBJECT_SET;
			}

			return ret;
        }
	
        /// <summary>
        /// Get a rectangle object created in the memory. (API_011)
        /// </summary>
        /// <param name="item">target object name. if "" , get add object.</param>
        /// <param name="orect">object data</param>
        /// <param name="width">object data</param>
        /// <param name="type">object data</param>
        /// <param name="angle">object data</param>
        public bool GetRectData(string item, ref System.Drawing.Rectangle orect, ref int width, ref int type, ref int angle)
        {
            bool ret = false;
            StructData.SOP_OBJECT_HEADER oh;
            StructData.SOP_OBJECT_RECTANGLE or;
            // get_item_object fills this with the stored item; a false result is reported as
            // ERROR_CODE_RECT_OBJECT_GET before any cast is attempted.
            object edit_object = new object();

            ResultErrorCode = ERROR_CODE_OK;

            //create edit_object.
            ret = EditData2.get_item_object(item, ref edit_object);
            if (!ret)
            {
                ResultErrorCode = ERROR_CODE_RECT_OBJECT_GET;
                return ret;
            }

			//get rectangle object.
            try
            {
                // A name that belongs to a non-rectangle object fails the cast to
                // SOP_OBJECT_RECTANGLE and is reported by the catch. The rectangle's position and
                // size come from the header, and its line width and type from the rectangle
                // record.
                StructData.StorageObjectItem soi = (StructData.StorageObjectItem)edit_object;
                oh = (StructData.SOP_OBJECT_HEADER)soi.header_data;
                or = (StructData.SOP_OBJECT_RECTANGLE)soi.variable_data;
                width = (int)or.LineWidth;
                type = (int)or.LineType;
                angle = (int)oh.ObjectAngle;
                orect.X = (int)oh.ObjectStartX;
                orect.Y = (int)oh.ObjectStartY;
                orect.Width = (int)oh.ObjectWidth;
                orect.Height = (int)oh.ObjectHeight;
                return ret;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_RECT_OBJECT_GET;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Set a rectangle object created in the memory. (API_012)
        /// </summary>
        /// <param name="item">target object name. if "" , set add object. (when new set name "")</param>
        /// <param name="rect">top,left point, size. (approximate)</param>
        /// <param name="width">use constant</param>
        /// <param name="type">use constant</param>
        /// <param name="angle">use constant</param>
        public bool SetRectData(ref string item, System.Drawing.Rectangle rect, int width, int type, int angle)
        {
        	// om keeps the stored angle of an existing rectangle so that RectRotateCheck can
        	// convert between orientations. A new or unknown name leaves it at 0.
        	int om = OBJECT_ANGLE0;
        	bool ret = false;
			bool add = false;
            int si = -1;

			ResultErrorCode = ERROR_CODE_OK;

			// The same width and type checks as SetLineData, but reported as
			// ERROR_CODE_RECT_OBJECT_SET. All checks finish before any name is issued.
			if (width != LINE_WIDTH_1DOT && width != LINE_WIDTH_2DOT && width != LINE_WIDTH_3DOT && width != LINE_WIDTH_4DOT && width != LINE_WIDTH_5DOT &&
				width != LINE_WIDTH_6DOT && width != LINE_WIDTH_7DOT && width != LINE_WIDTH_8DOT && width != LINE_WIDTH_9DOT && width != LINE_WIDTH_10DOT)
			{
				ResultErrorCode = ERROR_CODE_RECT_OBJECT_SET;
				return ret;
			}

			if (type != LINE_TYPE_SOLID && type != LINE_TYPE_DASH && type != LINE_TYPE_DOT && type != LINE_TYPE_1DOT_CHAIN && type != LINE_TYPE_2DOT_CHAIN)
			{
				ResultErrorCode = ERROR_CODE_RECT_OBJECT_SET;
				return ret;
			}

			if (angle != OBJECT_ANGLE0 && angle != OBJECT_ANGLE90 && angle != OBJECT_ANGLE180 && angle != OBJECT_ANGLE270)
			{
				ResultErrorCode = ERROR_CODE_RECT_OBJECT_SET;
				return ret;
			}

			if (item == "")
			{
				EditData2.RectNameIssu(ref item);
				add = true;
			}
        	else
			{
                object edit_object = new object();
                if (EditData2.get_item_object(item, ref edit_object))
                    om = (int)((StructData.SOP_OBJECT_HEADER)((StructData.StorageObjectItem)edit_object).header_data).ObjectAngle;
			}
			// The name and angle are staged in RectInfo before rotation, because ItemAdd and
			// ItemChg take only the type and name.
			GlobalData.RectInfo.compo_name = item;
            GlobalData.RectInfo.compo_angle = angle;
            // RectRotateCheck adjusts rect in place from angle om to the requested angle, and the
            // adjusted rectangle becomes MouseUI.rect.
            EditData2.RectRotateCheck(ref rect, om, GlobalData.RectInfo.compo_angle);
			GlobalData.MouseUI.rect = rect;

			//rectangle add/chg.
			GlobalData.RectInfo.line_width = (uint)width;
			GlobalData.RectInfo.line_type = (uint)type;

			if (add)
			{
				si = EditData2.ItemAdd(DefineData.OBJECT_TYPE_RECT, item);
			}
            else if (EditData2.ItemChg(DefineData.OBJECT_TYPE_RECT, item))
			{
				si = EditData2.ObjectNameCheck(item);
			}

			if (si > -1)
			{
				ret = true;
			}
			else
			{
				ResultErrorCode = ERROR_CODE_RECT_OBJECT_SET;
			}

			return ret;
        }

        /// <summary>
        /// Get a fill object created in the memory. (API_013)
        /// </summary>
        /// <param name="item">target object name. if "" , get add object.</param>
        /// <param name="rect">object data</param>
        /// <param name="color">object data</param>
        /// <param name="angle">object data</param>
        public bool GetFillData(string item, ref System.Drawing.Rectangle rect, ref int color, ref int angle)
        {
            bool ret = false;
			StructData.SOP_OBJECT_HEADER oh;
			StructData.SOP_OBJECT_FILL of;
            object edit_object = new object();

            ResultErrorCode = ERROR_CODE_OK;

			//create edit_object.
            ret = EditData2.get_item_object(item, ref edit_object);
            if (ret == false)
            {
                ResultErrorCode = ERROR_CODE_FILL_OBJECT_GET;
                return ret;
            }

			//get fill object.
			try
			{
                // A non-fill object fails the cast to SOP_OBJECT_FILL and is reported by the
                // catch. The colour comes back as the FILL_COLOR_* code that was stored.
                StructData.StorageObjectItem soi = (StructData.StorageObjectItem)edit_object;
				oh = (StructData.SOP_OBJECT_HEADER)soi.header_data;
                of = (StructData.SOP_OBJECT_FILL)soi.variable_data;
				color = (int)of.FillColor;
				angle = (int) oh.ObjectAngle;
				rect.X = (int)oh.ObjectStartX;
				rect.Y = (int)oh.ObjectStartY;
                rect.Width = (int)oh.ObjectWidth;
                rect.Height = (int)oh.ObjectHeight;
				return ret;
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_FILL_OBJECT_GET;
				ret = false;
			}

            return ret;
        }
		
        /// <summary>
        /// Set a fill object created in the memory. (API_015)
        /// </summary>
        /// <param name="item">target object name. if "" , set add object. (when new set name "")</param>
        /// <param name="rect">top,left point, size. (approximate)</param>
        /// <param name="color">use constant</param>
        /// <param name="angle">use constant</param>
		public bool SetFillData(ref string item, System.Drawing.Rectangle rect, int color, int angle)
        {
        	int om = OBJECT_ANGLE0;
        	bool ret = false;
			bool add = false;
            int si = -1;

			ResultErrorCode = ERROR_CODE_OK;

			// Only black, white and inversion are accepted. The colour is the only property
			// besides the rectangle and angle that a fill carries.
			if (color != FILL_COLOR_BLACK && color != FILL_COLOR_WHITE && color != FILL_COLOR_INVERSION)
			{
				ResultErrorCode = ERROR_CODE_FILL_OBJECT_SET;
				return ret;
			}

			if (angle != OBJECT_ANGLE0 && angle != OBJECT_ANGLE90 && angle != OBJECT_ANGLE180 && angle != OBJECT_ANGLE270)
			{
				ResultErrorCode = ERROR_CODE_FILL_OBJECT_SET;
				return ret;
			}

			if (item == "")
			{
				EditData2.FillNameIssu(ref item);
				add = true;
			}
        	else
			{
                object edit_object = new object();
                if (EditData2.get_item_object(item, ref edit_object))
                    om = (int)((StructData.SOP_OBJECT_HEADER)((StructData.StorageObjectItem)edit_object).header_data).ObjectAngle;
			}
			// Staging mirrors SetRectData, but uses FillInfo. The rotated rectangle goes to
			// MouseUI.rect, and the colour is stored just before the add or change.
			GlobalData.FillInfo.compo_name = item;
            GlobalData.FillInfo.compo_angle = angle;
            EditData2.RectRotateCheck(ref rect, om, GlobalData.FillInfo.compo_angle);
			GlobalData.MouseUI.rect = rect;

			//fill add/chg.
            GlobalData.FillInfo.color = (uint)color;

			if (add)
			{
				si = EditData2.ItemAdd(DefineData.OBJECT_TYPE_FILL, item);
			}
            else if (EditData2.ItemChg(DefineData.OBJECT_TYPE_FILL, item))
			{
				si = EditData2.ObjectNameCheck(item);
			}

			if (si > -1)
			{
				ret = true;
			}
			else
			{
				ResultErrorCode = ERROR_CODE_FILL_OBJECT_SET;
			}

			return ret;
        }

        /// <summary>
        /// Get a image object created in the memory. (API_014)
        /// If false GetImageData, Error and ResultErrorCode=ERROR_CODE_IMAGE_OBJECT_GET are returned.
        /// </summary>
        /// <param name="item">target object name. if "" , get add object.</param>
        /// <param name="rect">object data</param>
        /// <param name="bmp">original image data. single color(monochrome).</param>
        /// <param name="aspect">object data</param>
        /// <param name="angle">object data</param>
        public bool GetImageData(string item, ref System.Drawing.Rectangle rect, ref UIImage bmp, ref bool aspect, ref int angle)
        {
            //return value
            bool ret = false;
			//temporary storage
            StructData.SOP_OBJECT_HEADER oh;
            StructData.SOP_OBJECT_IMAGE oi;
            // get_item_object fills this with the stored item; a false result is reported as
            // ERROR_CODE_IMAGE_OBJECT_GET.
            object edit_object = new object();
            //result code init
            ResultErrorCode = ERROR_CODE_OK;

            //create edit_object.
            ret = EditData2.get_item_object(item, ref edit_object);
            if (ret == false)
            {
                ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_GET;
                return ret;
            }

			//get image object.
            try
            {
                // The placement comes from the header. The stored Aspect flag is 0 for a free
                // aspect ratio and treated as kept for any other value.
                StructData.StorageObjectItem soi = (StructData.StorageObjectItem)edit_object;
                oh = (StructData.SOP_OBJECT_HEADER)soi.header_data;
                oi = (StructData.SOP_OBJECT_IMAGE)soi.variable_data;
                angle = (int)oh.ObjectAngle;
                rect.X = (int)oh.ObjectStartX;
                rect.Y = (int)oh.ObjectStartY;
                rect.Width = (int)oh.ObjectWidth;
                rect.Height = (int)oh.ObjectHeight;
                if (oi.Aspect == 0)
                {
                    aspect = false;
                }
                else
                {
                    aspect = true;
                }
                // The returned image is rebuilt from the stored monochrome source, not from the
                // scaled placement. A white canvas of OriginalWidth by OriginalHeight is created,
                // and SetBitmap paints OriginalData into it at OriginalLineSize bytes per row.
                bmp = ViewData.CreateUIImage(UIColor.White, oi.OriginalWidth, oi.OriginalHeight);
                byte[] data = oi.OriginalData;
                ViewData.SetBitmap(ref bmp, oi.OriginalLineSize, data);
                return ret;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_GET;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Set a image object created in the memory. (API_016)
        /// </summary>
        /// <param name="item">target object name. if "" , set add object. (when new set name "")</param>
        /// <param name="rect">top,left point, size. (approximate)</param>
        /// <param name="name">create editable image.</param>
        /// <param name="type">use constant</param>
        /// <param name="threshold">use constant</param>
        /// <param name="aspect">use constant</param>
        /// <param name="angle">use constant</param>
        public bool SetImageData(ref string item, System.Drawing.Rectangle rect, string name, int type, int threshold, bool aspect, int angle)
        {
			// om keeps the stored angle of an existing image for RectRotateCheck; a new or unknown
			// name leaves it at 0.
			int om = OBJECT_ANGLE0;
            //return value
            bool ret = false;
            //flag
            bool add = false;
            int si = -1;
            //temporary storage
            int im_width, im_size;
			UIImage image;
            byte[] data;
            
			ResultErrorCode = ERROR_CODE_OK;

			// could not monochromatic.
			if (type != IMAGE_CONVERT_SIMPLE && type != IMAGE_CONVERT_DITHER && type != IMAGE_CONVERT_ERROR_DIFFUSION)
			{
				ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
				return ret;
			}

			// Both ends of the range are inclusive, so thresholds of 0 and 256 are both accepted
			// and passed to the chosen conversion.
			if (threshold < IMAGE_THRESHOLD_MIN || threshold > IMAGE_THRESHOLD_MAX)
			{
				ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
				return ret;
			}

			if (aspect != ASPECT_RATIO_NON_KEEP && aspect != ASPECT_RATIO_KEEP)
			{
				ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
				return ret;
			}

			if (angle != OBJECT_ANGLE0 && angle != OBJECT_ANGLE90 && angle != OBJECT_ANGLE180 && angle != OBJECT_ANGLE270)
			{
				ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
				return ret;
			}

            //preview
            image = this.preview(name, type, threshold);
            // The file is loaded and converted before any name is issued or any shared state is
            // written. An unreadable file or a failed conversion therefore returns
            // ERROR_CODE_IMAGE_OBJECT_SET with ImageInfo and the layout untouched.
            if (image == null)
			{
				ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
				return ret;
			}

			//set new name.
			if (item == "")
			{
				EditData2.ImageNameIssu(ref item);
				add = true;
			}
			else
			{
				//chg image.
                object edit_object = new object();
                if (EditData2.get_item_object(item, ref edit_object))
                    om = (int)((StructData.SOP_OBJECT_HEADER)((StructData.StorageObjectItem)edit_object).header_data).ObjectAngle;
			}
			// From here on, ImageInfo is filled in a fixed order: name, angle, source size, packed
			// pixel data, then the aspect flag. ItemAdd and ItemChg receive only the type and
			// name.
			GlobalData.ImageInfo.compo_name = item;

			//draw position.
			GlobalData.ImageInfo.compo_angle = angle;
            EditData2.RectRotateCheck(ref rect, om,GlobalData.ImageInfo.compo_angle);

			//image size.
			GlobalData.ImageInfo.original_width = (int)image.Size.Width;
			GlobalData.ImageInfo.original_height = (int)image.Size.Height;
			// Rows are packed 8 pixels per byte and rounded up. For example, a 100-pixel-wide
			// image gives 100 / 8 = 12 with 4 pixels left over, so 13 bytes per row.
			im_width = (int)image.Size.Width / 8;
			if ((image.Size.Width % 8) != 0)
			{
                im_width++;
            }
			GlobalData.ImageInfo.original_line_size = im_width;
			// The total size is bytes per row times height. Continuing the example, 13 bytes by 50
			// rows gives an original_total_size of 650.
			im_size = im_width * (int)image.Size.Height;
			GlobalData.ImageInfo.original_total_size = im_size;

			//image copy.
			data = new byte[im_size];
            // GetBitmap fills the buffer row by row, using im_width as the stride. The same figure
            // is stored as original_line_size, which GetImageData passes to SetBitmap.
            ViewData.GetBitmap(image, im_width, ref data);
			GlobalData.ImageInfo.original_data = data;

			//image type
			if (aspect == ASPECT_RATIO_KEEP)
			{
      			//aspect rate.
				double aspectw, aspecth;
				// The aspect fit uses the rectangle after rotation. The longer side of that
				// rectangle is kept, and the other side is derived from the source image's
				// proportions.
				int w = rect.Width;
				int h = rect.Height;
				GlobalData.ImageInfo.aspect = DefineData.ASPECT_RATIO_KEEP;
				// Example for the wide case: a 200x100 source placed in a 100x80 rectangle gives
				// aspectw = 2, so the height becomes 100 / 2 = 50 and the placement is 100x50.
				if (w > h)
				{
					aspectw = (double)GlobalData.ImageInfo.original_width / (double)w;
					rect.Width = w;
					rect.Height = (int)((double)GlobalData.ImageInfo.original_height / aspectw);
				}
				else
				{
					// Example for the tall or square case: a 200x100 source placed in a 60x90
					// rectangle gives aspecth = 100 / 90, about 1.11, so the width becomes 180 and
					// the height stays 90, wider than the rectangle asked for.
					aspecth = (double)GlobalData.ImageInfo.original_height / (double)h;
					rect.Width = (int)((double)GlobalData.ImageInfo.original_width / aspecth);
					rect.Height = h;
				}
			}
			else
			{
				GlobalData.ImageInfo.aspect = DefineData.ASPECT_RATIO_NON_KEEP;
			}
			// MouseUI.rect carries the final placement, rotated first and then refitted if the
			// aspect is kept. This holds for new and changed images alike.
			GlobalData.MouseUI.rect = rect;

			//image add/chg.
			if (add)
			{
				// ItemAdd returns the new index, or -1. For a change, ItemChg must succeed before
				// ObjectNameCheck supplies the index.
				si = EditData2.ItemAdd(DefineData.OBJECT_TYPE_IMAGE, item);
			}
			else if (EditData2.ItemChg(DefineData.OBJECT_TYPE_IMAGE, item))
			{
				si = EditData2.ObjectNameCheck(item);
			}

			if (si > -1)
			{
				ret = true;
			}
			else
			{
				ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
			}
 
			return ret;
        }

        /// <summary>
        /// Set SerialNumber. (API_017)
        /// </summary>
        /// <param name="ObjectType">use constant. text or barcode</param>
        /// <param name="SerialNumberType">use constant.</param>
        /// <param name="SerialIncDec">use constant.</param>
        /// <param name="ObjectIncDec">multi object inc/dec.1,2,3...0-65,534</param>
        /// <param name="Counter">initial count. 0-65,534</param>
        /// <param name="SerialFormat">serial format. ex) "%05d"</param>
        /// <param name="CounterInit">initial count. 0-65,534</param>
        /// <param name="CounterMax">max count. 0-65,535</param>
		public bool SetSerialNumber(int ObjectType,
                                    int SerialNumberType,
                                    int SerialIncDec,
                                    int ObjectIncDec,
                                    int Counter,
                                    string SerialFormat,
                                    int CounterInit,
                                    int CounterMax)
		{
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;

			// The object type, serial type and direction are checked first. The counter, format
			// and limits are stored without range checks.
			if (ObjectType != OBJECT_TYPE_TEXT && ObjectType != OBJECT_TYPE_BARCODE)
			{
				ResultErrorCode = ERROR_CODE_SERIAL_SET;
				return ret;
			}

			if (SerialNumberType != SERIAL_TYPE_DECIMAL)
			{
				ResultErrorCode = ERROR_CODE_SERIAL_SET;
				return ret;
			}

			if (SerialIncDec != SERIAL_NUMBER_INC && SerialIncDec != SERIAL_NUMBER_DEC)
			{
				ResultErrorCode = ERROR_CODE_SERIAL_SET;
				return ret;
			}

			//serial  parameter set.
			try
			{
				// Only the channel named by ObjectType is written, and the other channel keeps its
				// settings. This is why SetTextData and the barcode Set methods can each reset
				// their own channel without disturbing the other.
				if (ObjectType == OBJECT_TYPE_TEXT)
				{
					//Text
                    GlobalData.TextInfo.serial_number_type = (uint)SerialNumberType;
                    GlobalData.TextInfo.serial_incdec = (uint)SerialIncDec;
                    GlobalData.TextInfo.object_incdec = (uint)ObjectIncDec;
                    GlobalData.TextInfo.counter = (uint)Counter;
					GlobalData.TextInfo.serial_format = SerialFormat;
                    GlobalData.TextInfo.count_init = (uint)CounterInit;
                    GlobalData.TextInfo.count_max = (uint)CounterMax;
                    // print_serial and print_object restart at 0 whatever Counter says, and the
                    // preview text is formatted from print_serial, not from Counter.
                    GlobalData.TextInfo.print_serial = 0;
					GlobalData.TextInfo.print_object = 0;
                    // This overwrites TextInfo.text. A later SetTextData with a plain-text source
                    // must therefore assign its own text after calling this, which it does.
                    GlobalData.TextInfo.text = SerialNumber.SerialString((int)GlobalData.TextInfo.print_serial, GlobalData.TextInfo.serial_format);
				}
				else
				{
					//Barcode
                    GlobalData.BarcodeInfo.serial_number_type = (uint)SerialNumberType;
                    GlobalData.BarcodeInfo.serial_incdec = (uint)SerialIncDec;
                    GlobalData.BarcodeInfo.object_incdec = (uint)ObjectIncDec;
                    GlobalData.BarcodeInfo.counter = (uint)Counter;
					GlobalData.BarcodeInfo.serial_format = SerialFormat;
                    GlobalData.BarcodeInfo.count_init = (uint)CounterInit;
                    GlobalData.BarcodeInfo.count_max = (uint)CounterMax;
                    GlobalData.BarcodeInfo.print_serial = 0;
					GlobalData.BarcodeInfo.print_object = 0;
                    // The barcode data is overwritten in the same way. SetBarcode1dData and
                    // SetBarcode2dData, when given a serial source, format it again from the
                    // current print_serial and serial_format.
                    GlobalData.BarcodeInfo.barcode_data = SerialNumber.SerialString((int)GlobalData.BarcodeInfo.print_serial, GlobalData.BarcodeInfo.serial_format);
				}
				ret = true;
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_SERIAL_SET;
			}
				
			return ret;
		}

		/// <summary>
        /// Set DateTime. (API_018)
		/// </summary>
        /// <param name="DateTimeSelect">use constant("DATE" or "TIME")</param>
        /// <param name="FormatType">use constant("form001" ~ "form025","form101" ~ "form119")</param>
		/// <param name="Offset1">"Day:(0 ~ 30) / Month:(0 ~ 11) / Year:(0 ~ 98)"</param>
		/// <param name="Offset2">"Day:(0 ~ 30) / Month:(0 ~ 11) / Year:(0 ~ 98)"</param>
		public bool SetDateTime(int DateTimeSelect, 
								int FormatType, 
								int Offset1, 
								int Offset2)
		{
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;			
			
			// type check(date,time)
			if (DateTimeSelect != SELECT_TYPE_DATE && DateTimeSelect != SELECT_TYPE_TIME)
			{
				ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
				return ret;
			}

			// The date path checks the format code and then the offset unit and amount. Every
			// check runs before any TextInfo field is changed.
			if (DateTimeSelect == SELECT_TYPE_DATE)
			{
				//error check.
				if (FormatType != DATE_FORMAT_TYPE01 &&
					FormatType != DATE_FORMAT_TYPE02 &&
					FormatType != DATE_FORMAT_TYPE03 &&
					FormatType != DATE_FORMAT_TYPE04 &&
					FormatType != DATE_FORMAT_TYPE05 &&
					FormatType != DATE_FORMAT_TYPE06 &&
					FormatType != DATE_FORMAT_TYPE07 &&
					FormatType != DATE_FORMAT_TYPE08 &&
					FormatType != DATE_FORMAT_TYPE09 &&
					FormatType != DATE_FORMAT_TYPE10 &&
					FormatType != DATE_FORMAT_TYPE11 &&
					FormatType != DATE_FORMAT_TYPE12 &&
					FormatType != DATE_FORMAT_TYPE13 &&
					FormatType != DATE_FORMAT_TYPE14 &&
					FormatType != DATE_FORMAT_TYPE15 &&
					FormatType != DATE_FORMAT_TYPE16 &&
					FormatType != DATE_FORMAT_TYPE17 &&
					FormatType != DATE_FORMAT_TYPE18 &&
					FormatType != DATE_FORMAT_TYPE19 &&
					FormatType != DATE_FORMAT_TYPE20 &&
					FormatType != DATE_FORMAT_TYPE21 &&
					FormatType != DATE_FORMAT_TYPE22 &&
					FormatType != DATE_FORMAT_TYPE23 &&
					FormatType != DATE_FORMAT_TYPE24 &&
					FormatType != DATE_FORMAT_TYPE25  )
				{
					ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
					return ret;
				}

				//error check.
				if (Offset1 == OFFSET_TYPE_DAY)
				{
					// Example: OFFSET_TYPE_DAY accepts amounts 0 to 30, so 30 passes and 31 fails.
					// An Offset1 that is none of the three units is rejected in the final else.
					if (Offset2 < OFFSET_DAY_MIN || Offset2 > OFFSET_DAY_MAX)
					{
						ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
						return ret;
					}
				}
				else if (Offset1 == OFFSET_TYPE_MONTH)
				{
					if (Offset2 < OFFSET_MONTH_MIN || Offset2 > OFFSET_MONTH_MAX)
					{
						ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
						return ret;
					}
				}
				else if (Offset1 == OFFSET_TYPE_YEAR)
				{
					if (Offset2 < OFFSET_YEAR_MIN || Offset2 > OFFSET_YEAR_MAX)
					{
						ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
						return ret;
					}
				}
				else
				{
					ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
					return ret;
				}
			}
			else if (DateTimeSelect == SELECT_TYPE_TIME)
			{
				//error check.
				if (FormatType != TIME_FORMAT_TYPE01 &&
					FormatType != TIME_FORMAT_TYPE02 &&
					FormatType != TIME_FORMAT_TYPE03 &&
					FormatType != TIME_FORMAT_TYPE04 &&
					FormatType != TIME_FORMAT_TYPE05 &&
					FormatType != TIME_FORMAT_TYPE06 &&
					FormatType != TIME_FORMAT_TYPE07 &&
					FormatType != TIME_FORMAT_TYPE08 &&
					FormatType != TIME_FORMAT_TYPE09 &&
					FormatType != TIME_FORMAT_TYPE10 &&
					FormatType != TIME_FORMAT_TYPE11 &&
					FormatType != TIME_FORMAT_TYPE12 &&
					FormatType != TIME_FORMAT_TYPE13 &&
					FormatType != TIME_FORMAT_TYPE14 &&
					FormatType != TIME_FORMAT_TYPE15 &&
					FormatType != TIME_FORMAT_TYPE16 &&
					FormatType != TIME_FORMAT_TYPE17 &&
					FormatType != TIME_FORMAT_TYPE18 &&
					FormatType != TIME_FORMAT_TYPE19 &&
					FormatType != TIME_FORMAT_TYPE20      )
				{
					ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
					return ret;
				}
			}
			else
			{
				ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
				return ret;
			}

			//select language.
			bool comment_hide;
			// The English comment tables are consulted only when Debug_Language is ENGLISH. In
			// that case, a format whose comment entry is empty rejects the call.
			if (GlobalData.Debug_Language == "ENGLISH")
			{
				comment_hide = false;
			}
			else
			{
				comment_hide = true;
			}

			//Date setting.
			if (DateTimeSelect == SELECT_TYPE_DATE)
			{
				if (comment_hide == false)
				{
					// This is the last place the date path can fail; every assignment below this
					// point is unconditional.
					if (GlobalData.DateStyleComment_eng[FormatType].Length == 0)
					{
						ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
						return ret;
					}
				}

				//date configure.
                GlobalData.TextInfo.date_time_select = (uint)SELECT_TYPE_DATE;
                // Under ja-JP, the API format code is stored as it is. Any other language maps it
                // through DateStyleConv, so the stored date_time_type can differ from FormatType.
                if (GlobalData.SelectLang == "ja-JP")
				{
                    GlobalData.TextInfo.date_time_type = (uint)FormatType;
				}
				else
				{
                    GlobalData.TextInfo.date_time_type = GlobalData.DateStyleConv[FormatType];
				}

                // Date offsets are stored in the opposite order to the arguments. The amount
                // (Offset2) goes to date_time_offset1 and the unit (Offset1) to date_time_offset2,
                // and DateString receives them in that stored order.
                GlobalData.TextInfo.date_time_offset1 = (uint)Offset2;
                GlobalData.TextInfo.date_time_offset2 = (uint)Offset1;
				// Formatting the date here overwrites TextInfo.text. A text object later set with
				// TEXT_SOURCE_DATE formats it again from these same stored fields.
				GlobalData.TextInfo.text = EditData2.DateString(
                    (int)GlobalData.TextInfo.date_time_type, 
                    (int)GlobalData.TextInfo.date_time_offset1,
					(int)GlobalData.TextInfo.date_time_offset2);
			}
			else
			{
				if (comment_hide == false)
				{
					if (GlobalData.TimeStyleComment_eng[FormatType].Length == 0)
					{
						ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
						return ret;
					}
				}
				
				//time configure.
                GlobalData.TextInfo.date_time_select = (uint)SELECT_TYPE_TIME;
                if (GlobalData.SelectLang == "ja-JP")
				{
                    GlobalData.TextInfo.date_time_type = (uint)FormatType;
				}
				else
				{
                    GlobalData.TextInfo.date_time_type = GlobalData.TimeStyleConv[FormatType];
				}

                // Time offsets are stored in argument order and are not range-checked; only the
                // time format code is validated. TimeString receives them in that order.
                GlobalData.TextInfo.date_time_offset1 = (uint)Offset1;
                GlobalData.TextInfo.date_time_offset2 = (uint)Offset2;
				GlobalData.TextInfo.text = EditData2.TimeString(
                    (int)GlobalData.TextInfo.date_time_type, 
                    (int)GlobalData.TextInfo.date_time_offset1,
					(int)GlobalData.TextInfo.date_time_offset2);
			}

			// Both paths clear the printer-clock fields, so text built from these settings is
			// rendered as a formatted string rather than left to the printer clock.
			GlobalData.TextInfo.printer_clock = 0;
			GlobalData.TextInfo.printer_clock_type = 0;

			ret = true;
				
			return ret;		
		}

        /// <summary>
        /// Get a Barcode1d object created in the memory. (API_020)
        /// </summary>
        /// <param name="item">target object name. if "" , get add object.</param>
        /// <param name="rect">object data</param>
        /// <param name="TextData">object data</param>
        /// <param name="BarcodeSource">string other than serial</param>
        /// <param name="BarcodeType">object data</param>
        /// <param name="HriPos">object data</param>
        /// <param name="BarcodeWidth">object data</param>
        /// <param name="angle">object data</param>
        public bool GetBarcode1dData(string item, 
										ref System.Drawing.Rectangle rect, 
                                        ref string TextData,
                                        ref int BarcodeSource, 
                                        ref int BarcodeType,  
                                        ref int HriPos, 
                                        ref int BarcodeWidth, 
                                        ref int angle)
		{
            bool ret = false;
			StructData.SOP_OBJECT_HEADER oh;
			StructData.SOP_OBJECT_BARCODE_1D ob;
            object edit_object = new object();

            // wide_max is the length of the bar-width name table for the current printer family
            // and language. It caps the API width returned below.
            int wide_max = 0;

            ResultErrorCode = ERROR_CODE_OK;

            //create edit_object.
            ret = EditData2.get_item_object(item, ref edit_object);
            if (ret == false)
            {
                ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_GET;
                return ret;
            }

			//get barcode1d object.
            try
            {
                StructData.StorageObjectItem soi = (StructData.StorageObjectItem)edit_object;
                oh = (StructData.SOP_OBJECT_HEADER)soi.header_data;
                ob = (StructData.SOP_OBJECT_BARCODE_1D)soi.variable_data;
                angle = (int)oh.ObjectAngle;
                rect.X = (int)oh.ObjectStartX;
                rect.Y = (int)oh.ObjectStartY;
                rect.Width = (int)oh.ObjectWidth;
                rect.Height = (int)oh.ObjectHeight;

				// The type is returned as stored. The stored bar width is in the printer's range,
				// so subtracting BAR_WIDTH3 (2) on the isDATECS path, or BAR_WIDTH2 (1) otherwise,
				// turns it back into an API code; for example, a stored 3 on the isDATECS path
				// gives BAR_WIDTH2 (1).
				BarcodeType = ob.BarcodeType;

				//wide set.
				if (PrintData.isDATECS() == true)
				{
					//wide max set.
                    if (GlobalData.SelectLang == "ja-JP")
					{
                        wide_max = GlobalData.BarcodeWidthName2_sybedor.Length;
					}
					else
					{
                        wide_max = GlobalData.BarcodeWidthName2_sybedor_eng.Length;
					}
					
					//API setting.
                    BarcodeWidth = ob.BarWidth - LibApi.BAR_WIDTH3;
				}
				else
				{
					//wide max set.
                    if (GlobalData.SelectLang == "ja-JP")
					{
                        wide_max = GlobalData.BarcodeWidthName2_velnerix.Length;
					}
					else
					{
                        wide_max = GlobalData.BarcodeWidthName2_velnerix_eng.Length;
					}
					
					//API setting.
                    BarcodeWidth = ob.BarWidth - LibApi.BAR_WIDTH2;
				}

				//wide max check.
				if (BarcodeWidth < 0)
				{
                    // A stored width below the printer's minimum comes back as code 0. At the
                    // other end, the value is capped at wide_max.
                    BarcodeWidth = 0;
				}
				else
				{
                    if (BarcodeWidth > wide_max)
                    {
                        BarcodeWidth = wide_max;
                    }
                }
				//API setting.
                HriPos = ob.HriLocate;
                // A serial barcode returns its current PrintSerial formatted with its stored
                // format, rather than stored text, and reports BARCODE_SOURCE_SERIAL.
                if (ob.SerialNumber == 1u)
                {
                    TextData = SerialNumber.SerialString((int)ob.PrintSerial, ob.SerialFormat);
                    BarcodeSource = BARCODE_SOURCE_SERIAL;
                }
                else
                {
                    TextData = ob.BarcodeData;
                    BarcodeSource = BARCODE_SOURCE_TEXT;
                }

                return ret;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_GET;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Set a barcode1d object created in the memory. (API_020)
        /// </summary>
        /// <param name="item">target object name. if "" , set add object. (when new set name "")</param>
        /// <param name="rect">top,left point, size. (approximate)</param>
        /// <param name="TextData">string other than serial</param>
        /// <param name="BarcodeSource">use constant.("TEXT" or "SERIAL")</param>
        /// <param name="BarcodeType">use constant.</param>
        /// <param name="HriPos">use constant.</param>
        /// <param name="BarcodeWidth">use constant.</param>
        /// <param name="angle">use constant.</param>
        public bool SetBarcode1dData(ref string item, 
										System.Drawing.Rectangle rect, 
                                        string TextData,
                                        int BarcodeSource, 
                                        int BarcodeType, 
                                        int HriPos,
                                        int BarcodeWidth, 
                                        int angle)
        {
            int om = OBJECT_ANGLE0;
			bool ret = false;
			bool add = false;
            int si = -1;
            int height;
            // image is measured and then disposed before the object is stored. Only its size, not
            // its pixels, affects the layout.
            UIImage image = null;

            ResultErrorCode = ERROR_CODE_OK;

			// All five checks run before a name is issued, so a rejected call leaves BarcodeInfo
			// and the serial settings untouched.
			if (BarcodeSource != BARCODE_SOURCE_TEXT && BarcodeSource != BARCODE_SOURCE_SERIAL)
			{
				ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
				return ret;
			}

			if (BarcodeType != BARCODE1D_TYPE_UPCA &&
				BarcodeType != BARCODE1D_TYPE_UPCE &&
				BarcodeType != BARCODE1D_TYPE_JAN13 &&
				BarcodeType != BARCODE1D_TYPE_JAN8 &&
                BarcodeType != BARCODE1D_TYPE_CODE39 &&
                BarcodeType != BARCODE1D_TYPE_ITF &&
                BarcodeType != BARCODE1D_TYPE_CODABAR &&
                BarcodeType != BARCODE1D_TYPE_CODE128 &&
                BarcodeType != BARCODE1D_TYPE_CODE93 )
            {
				ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
				return ret;
			}
			if (HriPos != HRI_LOCATE_NONE &&
				HriPos != HRI_LOCATE_UPPER &&
				HriPos != HRI_LOCATE_BOTTOM &&
				HriPos != HRI_LOCATE_BOTH)
			{
				ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
				return ret;
			}

			if (BarcodeWidth != BAR_WIDTH1 && BarcodeWidth != BAR_WIDTH2 && BarcodeWidth != BAR_WIDTH3 && BarcodeWidth != BAR_WIDTH4){
				ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
				return ret;
			}

			if (angle != OBJECT_ANGLE0 && angle != OBJECT_ANGLE90 && angle != OBJECT_ANGLE180 && angle != OBJECT_ANGLE270)
			{
				ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
				return ret;
			}

			if (item == "")
			{
				EditData2.Bar1NameIssu(ref item);
				add = true;
			}
	       	else
			{
                object edit_object = new object();
                if (EditData2.get_item_object(item, ref edit_object))
                    om = (int)((StructData.SOP_OBJECT_HEADER)((StructData.StorageObjectItem)edit_object).header_data).ObjectAngle;
			}
			// BarcodeInfo is shared with SetBarcode2dData. The 1D and 2D paths therefore stage
			// their properties in the same fields, one call at a time.
			GlobalData.BarcodeInfo.compo_name = item;

			GlobalData.BarcodeInfo.compo_angle = angle;
			// A serial source takes its content from BarcodeInfo's current print_serial and
			// serial_format, so SetSerialNumber with OBJECT_TYPE_BARCODE must come first. A text
			// source instead resets the barcode serial settings before storing TextData.
			if (BarcodeSource == BARCODE_SOURCE_SERIAL)
			{
				GlobalData.BarcodeInfo.serial_number = 1u;
                GlobalData.BarcodeInfo.barcode_data = SerialNumber.SerialString((int)GlobalData.BarcodeInfo.print_serial, GlobalData.BarcodeInfo.serial_format);
			}
			else
			{
				GlobalData.BarcodeInfo.serial_number = 0u;
				this.SetSerialNumber(OBJECT_TYPE_BARCODE, SERIAL_TYPE_DECIMAL, 0, 0, 0, "", 0, 0);
				GlobalData.BarcodeInfo.barcode_data = TextData;
			}
			GlobalData.BarcodeInfo.barcode_type = BarcodeType;
			GlobalData.BarcodeInfo.hri_locate = HriPos;
			if (PrintData.isDATECS()){
				// The API width 0..3 is shifted to the printer's range: 2..5 on SYBEDOR and 1..4
				// on VELNERIX. For example, BAR_WIDTH2 (1) becomes 3 on SYBEDOR.
				GlobalData.BarcodeInfo.bar_width = BarcodeWidth + 2; // SYBEDOR:2 ~ 5
			}
			else
			{
				GlobalData.BarcodeInfo.bar_width = BarcodeWidth + 1; // VELNERIX:1 ~ 4
			}
			// The HRI size is always 0 through this API; only the HRI position is
			// caller-controlled.
			GlobalData.BarcodeInfo.hri_size = 0;

			//picture set.
			BarcodeLibrary.BarcodeLibrary.SetBarcodeWidth(GlobalData.BarcodeInfo.bar_width);
			// rect.Height is used only as the bar height, capped at BARCODE_HEIGHT_MAX. The drawn
			// image later decides the stored width and height, so the caller's width is ignored.
			height = rect.Height; // barcode height range.
			if (height > DefineData.BARCODE_HEIGHT_MAX)
			{
				height = DefineData.BARCODE_HEIGHT_MAX;
			}
			BarcodeLibrary.BarcodeLibrary.SetBarcodeHeight(height);

			// The bar width and the capped height are pushed into BarcodeLibrary before drawing,
			// because the Draw calls take only the data string. CODABAR is drawn with DrawNw7.
			string data = GlobalData.BarcodeInfo.barcode_data;
			if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_JAN8)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawJan8(data);
			}
			else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_JAN13)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawJan13(data);
			}
			else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_UPCE)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawUpce(data);
			}
			else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_UPCA)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawUpca(data);
			}
			else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_CODE39)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawCode39(data);
			}
			else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_CODABAR)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawNw7(data);
			}
			else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_CODE93)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawCode93(data);
			}
			else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_CODE128)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawCode128(data);
			}
			else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_ITF)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawItf(data);
			}
			// A null image rejects the call. BarcodeInfo and, for a text source, the barcode
			// serial reset have already been written, but no object is added or changed.
			if (image == null)
			{
				ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
				return ret;
			}

			//image resize.
			if (om == OBJECT_ANGLE0 || om == OBJECT_ANGLE180)
			{
				// The object size comes from the drawn image. It is swapped when the stored angle
				// om is 90 or 270, so that the dimensions match the orientation RectRotateCheck
				// starts from.
				GlobalData.MouseUI.rect.Width = (int)image.Size.Width;
				GlobalData.MouseUI.rect.Height = (int)image.Size.Height;
			}
			else
			{
				GlobalData.MouseUI.rect.Height = (int)image.Size.Width;
				GlobalData.MouseUI.rect.Width = (int)image.Size.Height;
			}
			image.Dispose();

			// rect keeps the caller's X and Y but takes the measured size. RectRotateCheck then
			// converts it from angle om to the requested angle, and the result is copied into
			// MouseUI.rect.
			rect.Width = GlobalData.MouseUI.rect.Width;
			rect.Height = GlobalData.MouseUI.rect.Height;

			//draw position.
            EditData2.RectRotateCheck(ref rect, om, GlobalData.BarcodeInfo.compo_angle);
			GlobalData.MouseUI.rect.X = rect.X;
			GlobalData.MouseUI.rect.Y = rect.Y;
			GlobalData.MouseUI.rect.Width = rect.Width;
			GlobalData.MouseUI.rect.Height = rect.Height;

			//barcode add/chg.
			if (add)
			{
				si = EditData2.ItemAdd(DefineData.OBJECT_TYPE_BAR1, item);
			}
            else if (EditData2.ItemChg(DefineData.OBJECT_TYPE_BAR1, item))
			{
				si = EditData2.ObjectNameCheck(item);
			}

			if (si > -1)
			{
				ret = true;
			}
			else
			{
				ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
			}
 
			return ret;
		}

        /// <summary>
        /// Get a Barcode2d object created in the memory. (API_022)
        /// </summary>
        /// <param name="item">target object name. if "" , get add object.</param>
        /// <param name="rect">object data</param>
        /// <param name="TextData">object data</param>
        /// <param name="BarcodeSource">string other than serial</param>
        /// <param name="BarcodeType">object data</param>
        /// <param name="CellSize">object data</param>
        /// <param name="EccLevel">object data</param>
        /// <param name="SymbolSize">object data</param>
        /// <param name="Colum">object data</param>
        /// <param name="angle">object data</param>
        public bool GetBarcode2dData(string item, 
										ref System.Drawing.Rectangle rect, 
                                        ref string TextData, 
                                        ref int BarcodeSource, 
                                        ref int BarcodeType,  
                                        ref int CellSize, 
                                        ref int EccLevel, 
                                        ref int SymbolSize, 
                                         ref int Colum, 
                                        ref int angle)
        {
            bool ret = false;
            StructData.SOP_OBJECT_HEADER oh;
            StructData.SOP_OBJECT_BARCODE_2D ob;
            object edit_object = new object();
            
            ResultErrorCode = ERROR_CODE_OK;

            //create edit_object.
            ret = EditData2.get_item_object(item, ref edit_object);
            if (ret == false)
            {
                ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_GET;
                return ret;
            }

			//get barcode2d object.
            try
            {
                StructData.StorageObjectItem soi = (StructData.StorageObjectItem)edit_object;
                oh = (StructData.SOP_OBJECT_HEADER)soi.header_data;
                ob = (StructData.SOP_OBJECT_BARCODE_2D)soi.variable_data;
                angle = (int)oh.ObjectAngle;
                rect.X = (int)oh.ObjectStartX;
                rect.Y = (int)oh.ObjectStartY;
                rect.Width = (int)oh.ObjectWidth;
                rect.Height = (int)oh.ObjectHeight;

				//API setting.
                BarcodeType = ob.BarcodeType;
                // The stored cell size is returned plus one only while it is below the length of
                // QRCodeCellSizeName; any larger stored value comes back as 0.
                if (GlobalData.QRCodeCellSizeName.Length > ob.CellSize)
                {
                    CellSize = ob.CellSize + 1;
                }
                else
                {
                    CellSize = 0;
                }
                EccLevel = ob.EccLevel;
                // For micro PDF417 the column count is read from the stored SymbolSize field and
                // returned as Colum with SymbolSize 0. Every other type returns SymbolSize with
                // Colum 0.
                if (ob.BarcodeType == BARCODE2D_TYPE_MICRO_PDF417)
                {
                    SymbolSize = 0;
                    Colum = ob.SymbolSize;
                }
                else if (ob.BarcodeType == BARCODE2D_TYPE_DATA_MATRIX)
                {
                    SymbolSize = ob.SymbolSize;
                    Colum = 0;
                }
                else if (ob.BarcodeType == BARCODE2D_TYPE_MICRO_QRCODE)
                {
                    SymbolSize = ob.SymbolSize;
                    Colum = 0;
                }
                else
                {
                    SymbolSize = ob.SymbolSize;
                    Colum = 0;
                }

                //API setting.
                if (ob.SerialNumber == 1u)
                {
                    // As in the 1D getter, a serial source returns the current PrintSerial
                    // formatted with the stored format, and plain data is returned otherwise.
                    TextData = SerialNumber.SerialString((int)ob.PrintSerial, ob.SerialFormat);
                    BarcodeSource = BARCODE_SOURCE_SERIAL;
                }
                else
                {
                    TextData = ob.BarcodeData;
                    BarcodeSource = BARCODE_SOURCE_TEXT;
                }

                return ret;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_GET;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Set a barcode2d object created in the memory. (API_024)
        /// </summary>
        /// <param name="item">target object name. if "" , set add object. (when new set name "")</param>
        /// <param name="rect">top,left point, size. (approximate)</param>
        /// <param name="TextData">string other than serial</param>
        /// <param name="BarcodeSource">use constant.("TEXT" or "SERIAL")</param>
        /// <param name="BarcodeType">use constant.</param>
        /// <param name="CellSize">use constant.</param>
        /// <param name="EccLevel">use constant.</param>
        /// <param name="SymbolSize">use constant.</param>
        /// <param name="Colum">use constant.</param>
        /// <param name="angle">use constant.</param>
        public bool SetBarcode2dData(ref string item,
										System.Drawing.Rectangle rect, 
                                        string TextData,
                                        int BarcodeSource, 
                                        int BarcodeType, 
                                        int CellSize,
                                        int EccLevel,
                                        int SymbolSize, 
                                         int Colum, 
                                        int angle)
        {
			int om = OBJECT_ANGLE0;
			bool ret = false;
			bool add = false;
            int si = -1;
            int height;
            UIImage image = null;

            ResultErrorCode = ERROR_CODE_OK;

			if(BarcodeSource != BARCODE_SOURCE_TEXT && BarcodeSource != BARCODE_SOURCE_SERIAL)
			{
				ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
				return ret;
			}

			if (BarcodeType != BARCODE2D_TYPE_QRCODE &&
				BarcodeType != BARCODE2D_TYPE_MICRO_QRCODE &&
                BarcodeType != BARCODE2D_TYPE_PDF417 &&
                BarcodeType != BARCODE2D_TYPE_MICRO_PDF417 &&
                BarcodeType != BARCODE2D_TYPE_DATA_MATRIX &&
                BarcodeType != BARCODE2D_TYPE_MAXI_CODE )
            {
				ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
				return ret;
			}

			// QR codes need one of the eight cell-size constants. Every other 2D type only needs a
			// cell size of at least 1.
			if (BarcodeType == BARCODE2D_TYPE_QRCODE)
			{
				if (CellSize != QRCODE_CELL_SIZE1 && CellSize != QRCODE_CELL_SIZE2 && CellSize != QRCODE_CELL_SIZE3 && 
					CellSize != QRCODE_CELL_SIZE4 && CellSize != QRCODE_CELL_SIZE5 && CellSize != QRCODE_CELL_SIZE6 && 
					CellSize != QRCODE_CELL_SIZE7 && CellSize != QRCODE_CELL_SIZE8)
				{
					ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
					return ret;
				}
			}
			else
			{
				if (CellSize < 1)
				{
					ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
					return ret;
				}
			}

            // Error correction is checked only for QR codes. PDF417 is forced to PDF417_ECC_0, and
            // the remaining types pass their value through unchecked.
            if (BarcodeType == BARCODE2D_TYPE_QRCODE)
            {
                if (EccLevel != QRCODE_ECC_L && EccLevel != QRCODE_ECC_M && EccLevel != QRCODE_ECC_Q && EccLevel != QRCODE_ECC_H)
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return ret;
                }
            }
            else if (BarcodeType == BARCODE2D_TYPE_PDF417)
            {
                EccLevel = PDF417_ECC_0;
            }


            // Symbol size is range-checked for QR, micro QR and Data Matrix only. PDF417, micro
            // PDF417 and MaxiCode pass SymbolSize through unchecked, although micro PDF417 stores
            // 0 below.
            if (BarcodeType == BARCODE2D_TYPE_QRCODE)
            {
                if (SymbolSize < QRCODE_SYMBOL_MIN_SIZE || SymbolSize > QRCODE_SYMBOL_MAX_SIZE)
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return ret;
                }
            }
            else if (BarcodeType == BARCODE2D_TYPE_MICRO_QRCODE)
            {
                if (SymbolSize < MICRO_QRCODE_SYMBOL_MIN_SIZE || SymbolSize > MICRO_QRCODE_SYMBOL_MAX_SIZE)
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return ret;
                }
            }
            else if (BarcodeType == BARCODE2D_TYPE_DATA_MATRIX)
            {
                if (SymbolSize != DATAMATRIX_SYMBOL_SIZE10 && SymbolSize != DATAMATRIX_SYMBOL_SIZE18 &&
                    SymbolSize != DATAMATRIX_SYMBOL_SIZE22 && SymbolSize != DATAMATRIX_SYMBOL_SIZE26 &&
                    SymbolSize != DATAMATRIX_SYMBOL_SIZE32 && SymbolSize != DATAMATRIX_SYMBOL_SIZE40 &&
                    SymbolSize != DATAMATRIX_SYMBOL_SIZE48)
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return ret;
                }
            }


            // Only micro PDF417 uses Colum; the other types store 0 for columns_num, whatever was
            // passed in.
            if (BarcodeType == BARCODE2D_TYPE_MICRO_PDF417)
            {
                if (Colum != MICRO_PDF417_COLUMNS_SIZE1 && Colum != MICRO_PDF417_COLUMNS_SIZE2 && Colum != MICRO_PDF417_COLUMNS_SIZE3 && Colum != MICRO_PDF417_COLUMNS_SIZE4)
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return ret;
                }
            }

			if (angle != OBJECT_ANGLE0 && angle != OBJECT_ANGLE90 && angle != OBJECT_ANGLE180 && angle != OBJECT_ANGLE270)
			{
				ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
				return ret;
			}

			if (item == "")
			{
				EditData2.Bar2NameIssu(ref item);
				add = true;
			}
	       	else
			{
                object edit_object = new object();
                if (EditData2.get_item_object(item, ref edit_object))
                    om = (int)((StructData.SOP_OBJECT_HEADER)((StructData.StorageObjectItem)edit_object).header_data).ObjectAngle;
			}
			GlobalData.BarcodeInfo.compo_name = item;

			//draw position.
			GlobalData.BarcodeInfo.compo_angle = angle;
			// Unlike the 1D path, MouseUI.rect takes the caller's whole rectangle here. Its size
			// is replaced once the image has been drawn and measured.
			GlobalData.MouseUI.rect = rect;

			//barcode info.
			if (BarcodeSource == BARCODE_SOURCE_SERIAL)
			{
				GlobalData.BarcodeInfo.serial_number = 1u;
                GlobalData.BarcodeInfo.barcode_data = SerialNumber.SerialString((int)GlobalData.BarcodeInfo.print_serial, GlobalData.BarcodeInfo.serial_format);
			}
			else
			{
				GlobalData.BarcodeInfo.serial_number = 0u;
				this.SetSerialNumber(OBJECT_TYPE_BARCODE, SERIAL_TYPE_DECIMAL, 0, 0, 0, "", 0, 0);
				GlobalData.BarcodeInfo.barcode_data = TextData;
			}
			// The cell size and error-correction level are stored as validated. The per-type
			// branch below then decides which of symbol_size and columns_num carries the size.
			GlobalData.BarcodeInfo.barcode_type = BarcodeType;
			GlobalData.BarcodeInfo.cell_size = CellSize;
			GlobalData.BarcodeInfo.ecc_level = EccLevel;
			if (GlobalData.BarcodeInfo.barcode_type == BARCODE2D_TYPE_MICRO_PDF417)
			{
				GlobalData.BarcodeInfo.symbol_size = 0;
				GlobalData.BarcodeInfo.columns_num = Colum;
			}
			else if (GlobalData.BarcodeInfo.barcode_type == BARCODE2D_TYPE_DATA_MATRIX)
			{
				GlobalData.BarcodeInfo.symbol_size = SymbolSize;
				GlobalData.BarcodeInfo.columns_num = 0;
			}
			else if (GlobalData.BarcodeInfo.barcode_type == BARCODE2D_TYPE_MICRO_QRCODE)
			{
				GlobalData.BarcodeInfo.symbol_size = SymbolSize;
				GlobalData.BarcodeInfo.columns_num = 0;
				// A micro QR with symbol size 0 also has its error-correction level set to 0. That
				// level is what DrawMicroQrCode receives.
				if (GlobalData.BarcodeInfo.symbol_size == 0)
				{
					GlobalData.BarcodeInfo.ecc_level = 0;
				}
			}
			else
			{
				GlobalData.BarcodeInfo.symbol_size = SymbolSize;
				GlobalData.BarcodeInfo.columns_num = 0;
			}

			//picture set.
			BarcodeLibrary.BarcodeLibrary.SetCellSize(GlobalData.BarcodeInfo.cell_size);
			// The cell size and symbol size must be set in BarcodeLibrary before drawing. Data
			// Matrix uses its own symbol-size setter, and every other type uses SetSymbolSize.
			if (GlobalData.BarcodeInfo.barcode_type == BARCODE2D_TYPE_DATA_MATRIX)
			{
				BarcodeLibrary.BarcodeLibrary.SetSymbolSizeDataMatrix(GlobalData.BarcodeInfo.symbol_size);
			}
			else{
				BarcodeLibrary.BarcodeLibrary.SetSymbolSize(GlobalData.BarcodeInfo.symbol_size);
			}
			// As on the 1D path, the caller's height is only a drawing parameter, capped at
			// BARCODE_HEIGHT_MAX; the stored size comes from the image.
			height = rect.Height; // barcode height range.
			if (height > DefineData.BARCODE_HEIGHT_MAX)
			{
				height = DefineData.BARCODE_HEIGHT_MAX;
			}
			BarcodeLibrary.BarcodeLibrary.SetBarcodeHeight(height);

			string data = GlobalData.BarcodeInfo.barcode_data;
			// These are separate if statements rather than an else chain. Because the type codes
			// are distinct, at most one drawing call runs.
			if (GlobalData.BarcodeInfo.barcode_type == BARCODE2D_TYPE_QRCODE)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawQrCode(GlobalData.BarcodeInfo.ecc_level, data);
			}
			if (GlobalData.BarcodeInfo.barcode_type == BARCODE2D_TYPE_MICRO_QRCODE)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawMicroQrCode(GlobalData.BarcodeInfo.ecc_level, data);
			}
			if (GlobalData.BarcodeInfo.barcode_type == BARCODE2D_TYPE_PDF417)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawPdf417(0, GlobalData.BarcodeInfo.ecc_level, data);
			}
			if (GlobalData.BarcodeInfo.barcode_type == BARCODE2D_TYPE_MICRO_PDF417)
			{
				// The column code is passed plus one, so MICRO_PDF417_COLUMNS_SIZE4 (3) is drawn
				// with 4.
				image = BarcodeLibrary.BarcodeLibrary.DrawMicroPdf417(0, GlobalData.BarcodeInfo.columns_num + 1, data);
			}
			if (GlobalData.BarcodeInfo.barcode_type == BARCODE2D_TYPE_MAXI_CODE)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawMaxiCode(data);
			}
			if (GlobalData.BarcodeInfo.barcode_type == BARCODE2D_TYPE_DATA_MATRIX)
			{
				image = BarcodeLibrary.BarcodeLibrary.DrawDataMatrix(data);
			}
			// A null image rejects the call after BarcodeInfo has been staged, without adding or
			// changing any object.
			if (image == null)
			{
				ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
				return ret;
			}

			//image resize.
			if (om == OBJECT_ANGLE0 || om == OBJECT_ANGLE180)
			{
				GlobalData.MouseUI.rect.Width = (int)image.Size.Width;
				GlobalData.MouseUI.rect.Height = (int)image.Size.Height;
			}
			else
			{
				GlobalData.MouseUI.rect.Height = (int)image.Size.Width;
				GlobalData.MouseUI.rect.Width = (int)image.Size.Height;
			}
			// The image has only been measured and is disposed here. The size is then rotated from
			// om to the requested angle and copied into MouseUI.rect, as on the 1D path.
			image.Dispose();

			rect.Width = GlobalData.MouseUI.rect.Width;
			rect.Height = GlobalData.MouseUI.rect.Height;

			//draw position.
            EditData2.RectRotateCheck(ref rect, om, GlobalData.BarcodeInfo.compo_angle);
			GlobalData.MouseUI.rect.X = rect.X;
			GlobalData.MouseUI.rect.Y = rect.Y;
			GlobalData.MouseUI.rect.Width = rect.Width;
			GlobalData.MouseUI.rect.Height = rect.Height;

			//barcode add/chg.
			if (add)
			{
				si = EditData2.ItemAdd(DefineData.OBJECT_TYPE_BAR2, item);
			}
            else if (EditData2.ItemChg(DefineData.OBJECT_TYPE_BAR2, item))
			{
				si = EditData2.ObjectNameCheck(item);
			}

			if (si > -1)
			{
				ret = true;
			}
			else
			{
				ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
			}
 
			return ret;
		}

        /// <summary>
        /// Get a text object created in the memory. (API_026)
        /// </summary>
        /// <param name="item">target object name. if "" , get add object.</param>
        /// <param name="rect">object data</param>
        /// <param name="TextData">object data</param>
        /// <param name="TextSource">object data</param>
        /// <param name="FontName">object data</param>
        /// <param name="FontPoint">object data</param>
        /// <param name="FontBold">object data</param>
        /// <param name="FontItalic">object data</param>
        /// <param name="FontUnderline">object data</param>
        /// <param name="FontStrikeout">object data</param>
        /// <param name="FontCharset">object data</param>
        /// <param name="TextAlign">object data</param>
        /// <param name="AutoSize">object data</param>
        /// <param name="angle">object data</param>
        public bool GetTextData(string item,
								ref System.Drawing.Rectangle rect,
                                ref string TextData,
                                ref int TextSource,
                                ref string FontName,
                                ref int FontPoint,
                                ref int FontBold,
                                ref int FontItalic,
                                ref int FontUnderline,
                                ref int FontStrikeout,
                                ref int FontCharset,
                                ref int TextAlign,
                                ref bool AutoSize,
                                ref int angle)
        {
            bool ret;
			StructData.SOP_OBJECT_HEADER oh;
			StructData.SOP_OBJECT_TEXT ot;
			object obj = new object();

 
            ResultErrorCode = ERROR_CODE_OK;

            //create edit_object.
            ret = EditData2.get_item_object(item, ref obj);
            if (ret == false)
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_GET;
                return ret;
            }

            //get text object.
            try
            {
                StructData.StorageObjectItem soi = (StructData.StorageObjectItem)obj;
                oh = (StructData.SOP_OBJECT_HEADER)soi.header_data;
                ot = (StructData.SOP_OBJECT_TEXT)soi.variable_data;
                rect.X = (int)oh.ObjectStartX;
                rect.Y = (int)oh.ObjectStartY;
                rect.Width = (int)oh.ObjectWidth;
                rect.Height = (int)oh.ObjectHeight;
                angle = (int)oh.ObjectAngle;

				// Besides filling AutoSize, this writes GlobalData.TextInfo.auto_size: 1u when the
				// stored flag is 1u, and 2u otherwise. A read therefore changes the shared text
				// staging until the next SetTextData replaces it with 1u or 0u.
				if (ot.AutoSize == 1u)
				{
					AutoSize = TEXT_AUTO_SIZE_ENABLE;

					//API setting.
					GlobalData.TextInfo.auto_size = 1u;
				}
				else
				{
					AutoSize = TEXT_AUTO_SIZE_DISABLE;

					//API setting.
					GlobalData.TextInfo.auto_size = 2u;
				}

                TextAlign = (int)ot.Align;
				// DateTime is tested before SerialNumber. TextData is written only for plain text,
				// so for date and serial sources the caller's string is left as it was passed in.
				if (ot.DateTime == 1u)
				{
					TextSource = TEXT_SOURCE_DATE;
				}
				else if (ot.SerialNumber == 1u)
				{
					TextSource = TEXT_SOURCE_SERIAL;
				}
				else
				{
					TextSource = TEXT_SOURCE_TEXT;
                    TextData = ot.Text;
				}
                // Font name, size, styles and charset come back as stored, and the style flags as
                // 1 or 0.
                FontName = ot.FontName;
                FontPoint = (int)ot.FontSize;
                FontItalic = (int)ot.FontItalic;
                FontUnderline = (int)ot.FontUnderline;
                FontStrikeout = (int)ot.FontStrikeout;
                FontBold = (int)ot.FontBold;
                FontCharset = (int)ot.CharSet;
                
                return ret;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_GET;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Set a text object created in the memory. (API_028)
        /// </summary>
        /// <param name="item">target object name. if "" , set add object. (when new set name "")</param>
        /// <param name="rect">top,left point, size. (approximate)</param>
        /// <param name="TextData">string other than serial</param>
        /// <param name="TextSource">use constant.</param>
        /// <param name="FontName">use constant.</param>
        /// <param name="FontPoint">use constant.</param>
        /// <param name="FontBold">use constant.</param>
        /// <param name="FontItalic">use constant.</param>
        /// <param name="FontUnderline">use constant.</param>
        /// <param name="FontStrikeout">use constant.</param>
        /// <param name="FontCharset">use constant.</param>
        /// <param name="TextAlign">use constant.</param>
        /// <param name="AutoSize">use constant.</param>
        /// <param name="angle">use constant.</param>
        public bool SetTextData(ref string item,
								System.Drawing.Rectangle rect,
                                string TextData,
                                int TextSource,
                                string FontName,
                                int FontPoint,
                                int FontBold,
                                int FontItalic,
                                int FontUnderline,
                                int FontStrikeout,
                                int FontCharset,
                                int TextAlign,
                                bool AutoSize,
                                int angle)
		{
			int om = OBJECT_ANGLE0;
			bool ret = false;
			bool add = false;
            int si = -1;

			ResultErrorCode = ERROR_CODE_OK;

			// Every code is validated before a name is issued or any shared state is changed.
			// FontName and FontPoint are stored without checks.
			if (TextSource != TEXT_SOURCE_TEXT && TextSource != TEXT_SOURCE_DATE && TextSource != TEXT_SOURCE_SERIAL)
			{
				ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
				return ret;
			}

			if (FontBold != TEXT_BOLD_ENABLE  && FontBold != TEXT_BOLD_DISABLE)
			{
				ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
				return ret;
			}

			if (FontItalic != TEXT_ITALIC_ENABLE  && FontItalic != TEXT_ITALIC_DISABLE)
			{
				ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
				return ret;
			}

			if (FontUnderline != TEXT_UNDERLINE_ENABLE  && FontUnderline != TEXT_UNDERLINE_DISABLE)
			{
				ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
				return ret;
			}

			if (FontStrikeout != TEXT_STRIKEOUT_ENABLE  && FontStrikeout != TEXT_STRIKEOUT_DISABLE)
			{
				ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
				return ret;
			}

			// Only the two charset constants, 128 and 0, are accepted.
			if (FontCharset != CHARACTER_SET_JAPAN  && FontCharset != CHARACTER_SET_EURO)
			{
				ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
				return ret;
			}

			if (TextAlign != TEXT_ALIGN_LEFT && TextAlign != TEXT_ALIGN_CENTER && TextAlign != TEXT_ALIGN_RIGHT)
			{
				ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
				return ret;
			}

			if (AutoSize != TEXT_AUTO_SIZE_ENABLE && AutoSize != TEXT_AUTO_SIZE_DISABLE)
			{
				ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
				return ret;
			}

			if (angle != OBJECT_ANGLE0 && angle != OBJECT_ANGLE90 && angle != OBJECT_ANGLE180 && angle != OBJECT_ANGLE270)
			{
				ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
				return ret;
			}

			// An empty name issues a fresh text name. Otherwise, om receives the existing object's
			// angle, and stays 0 if the name is not found.
			if (item == "")
			{
				EditData2.TextNameIssu(ref item);
				add = true;
			}
	       	else
			{
                object edit_object = new object();
                if (EditData2.get_item_object(item, ref edit_object))
                    om = (int)((StructData.SOP_OBJECT_HEADER)((StructData.StorageObjectItem)edit_object).header_data).ObjectAngle;
			}
			// TextInfo is shared with SetPTextData and with the serial and date setters, so these
			// staged fields are only valid until the next of those calls.
			GlobalData.TextInfo.compo_name = item;
			GlobalData.TextInfo.compo_angle = angle;
			GlobalData.MouseUI.rect = rect;
			GlobalData.TextInfo.font_name = FontName;
            GlobalData.TextInfo.font_point = (uint)FontPoint;
            GlobalData.TextInfo.font_italic = (uint)FontItalic;
            GlobalData.TextInfo.font_underline = (uint)FontUnderline;
            GlobalData.TextInfo.font_strikeout = (uint)FontStrikeout;
            GlobalData.TextInfo.font_bold = (uint)FontBold;
            GlobalData.TextInfo.font_charset = (uint)FontCharset;

			if (TextSource == TEXT_SOURCE_SERIAL)
			{
				GlobalData.TextInfo.serial_number = 1u;
			}
			else
			{
				GlobalData.TextInfo.serial_number = 0u;
			}

			// Order matters here. The serial reset and SetDateTime each rewrite TextInfo.text, so
			// the real content is assigned last. A date source uses whatever SetDateTime stored
			// earlier, and a serial source uses print_serial and serial_format from
			// SetSerialNumber.
			if (TextSource == TEXT_SOURCE_TEXT)
			{
				// Plain text clears both serial and date settings. SetDateTime with format 1, unit
				// day and amount 0 returns the date fields to defaults, and its result is not
				// checked.
				this.SetSerialNumber(OBJECT_TYPE_TEXT, SERIAL_TYPE_DECIMAL, 0, 0, 0, "", 0, 0);
				this.SetDateTime(SELECT_TYPE_DATE, DATE_FORMAT_TYPE01, OFFSET_TYPE_DAY, OFFSET_DAY_MIN);
                GlobalData.TextInfo.date_time = 0u;
                GlobalData.TextInfo.serial_number = 0u;
                GlobalData.TextInfo.text = TextData;
			}
			else if (TextSource == TEXT_SOURCE_DATE)
			{
				this.SetSerialNumber(OBJECT_TYPE_TEXT, SERIAL_TYPE_DECIMAL, 0, 0, 0, "", 0, 0);
                GlobalData.TextInfo.date_time = 1u;
                GlobalData.TextInfo.serial_number = 0u;
				// The date type and offsets are read as a prior SetDateTime stored them; with no
				// such call, this uses whatever the last reset left.
				GlobalData.TextInfo.text = EditData2.DateString(
                    (int)GlobalData.TextInfo.date_time_type, 
                    (int)GlobalData.TextInfo.date_time_offset1,
					(int)GlobalData.TextInfo.date_time_offset2);
			}
			else if (TextSource == TEXT_SOURCE_SERIAL)
			{
				this.SetDateTime(SELECT_TYPE_DATE, DATE_FORMAT_TYPE01, OFFSET_TYPE_DAY, OFFSET_DAY_MIN);
                GlobalData.TextInfo.date_time = 0u;
                GlobalData.TextInfo.serial_number = 1u;
                // The serial string is formatted from print_serial, which SetSerialNumber sets to
                // 0. A fresh serial text object therefore shows the first serial value.
                GlobalData.TextInfo.text = SerialNumber.SerialString((int)GlobalData.TextInfo.print_serial, GlobalData.TextInfo.serial_format);
			}

            GlobalData.TextInfo.align = (uint)TextAlign;
            GlobalData.TextInfo.printer_font = 0u;
			// With auto-size on, MouseUI.rect keeps the caller's rectangle unchanged. With it off,
			// width and height are swapped when the stored angle om is 90 or 270, before rotation.
			if (AutoSize)
			{
				GlobalData.TextInfo.auto_size = 1u;
			}
			else
			{
				GlobalData.TextInfo.auto_size = 0u;
				if (om == OBJECT_ANGLE0 || om == OBJECT_ANGLE180)
				{
					GlobalData.MouseUI.rect.Width = rect.Width;
					GlobalData.MouseUI.rect.Height = rect.Height;
				}
				else
				{
					GlobalData.MouseUI.rect.Height = rect.Width;
					GlobalData.MouseUI.rect.Width = rect.Height;
				}
			}

			//draw position.
			rect.X = GlobalData.MouseUI.rect.X;
			rect.Y = GlobalData.MouseUI.rect.Y;
			rect.Width = GlobalData.MouseUI.rect.Width;
			rect.Height = GlobalData.MouseUI.rect.Height;
            EditData2.RectRotateCheck(ref rect, om,GlobalData.TextInfo.compo_angle);
			GlobalData.MouseUI.rect.X = rect.X;
			GlobalData.MouseUI.rect.Y = rect.Y;
			GlobalData.MouseUI.rect.Width = rect.Width;
			GlobalData.MouseUI.rect.Height = rect.Height;

			//text add/chg.
			if (add)
			{
				si = EditData2.ItemAdd(DefineData.OBJECT_TYPE_TEXT, item);
			}
            else if (EditData2.ItemChg(DefineData.OBJECT_TYPE_TEXT, item))
			{
				si = EditData2.ObjectNameCheck(item);
			}

			if (si > -1)
			{
				ret = true;
			}
			else
			{
				ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
			}
 
			return ret;

        }

        /// <summary>
        /// Get a text (printer) object created in the memory. (API_030)
        /// </summary>
        /// <param name="item">target object name. if "" , get add object.</param>
        /// <param name="rect">object data</param>
        /// <param name="TextData">object data</param>
        /// <param name="TextSource">object data</param>
        /// <param name="PrinterFont">object data</param>
        /// <param name="FontBold">object data</param>
        /// <param name="FontItalic">object data</param>
        /// <param name="FontUnderline">object data</param>
        /// <param name="WidthSize">object data</param>
        /// <param name="HeightSize">object data</param>
        /// <param name="angle">object data</param>
        public bool GetPTextData(string item,
								ref System.Drawing.Rectangle rect,
                                ref string TextData,
                                ref int TextSource,
                                ref int PrinterFont,
                                ref int FontBold,
                                ref int FontItalic,
                                ref int FontUnderline,
                                ref int WidthSize,
                                ref int HeightSize,
                                ref int angle)
        {
            bool ret;
			StructData.SOP_OBJECT_HEADER oh;
			StructData.SOP_OBJECT_TEXT_PRINTER op;
            object edit_object = new object();

            ResultErrorCode = ERROR_CODE_OK;

            //create edit_object.
            ret = EditData2.get_item_object(item, ref edit_object);
            if (ret == false)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_GET;
                return ret;
            }

			//get printer_text object.
            try
            {
                StructData.StorageObjectItem soi = (StructData.StorageObjectItem)edit_object;
                oh = (StructData.SOP_OBJECT_HEADER)soi.header_data;
                op = (StructData.SOP_OBJECT_TEXT_PRINTER)soi.variable_data;
                rect.X = (int)oh.ObjectStartX;
                rect.Y = (int)oh.ObjectStartY;
                rect.Width = (int)oh.ObjectWidth;
                rect.Height = (int)oh.ObjectHeight;
                angle = (int)oh.ObjectAngle;

                // Unlike GetTextData, the stored text is returned for every source, including date
                // and serial.
                TextData = op.Text;
                if (op.DateTime == 1u)
                {
                    TextSource = TEXT_SOURCE_DATE;
                }
                else if (op.SerialNumber == 1u)
                {
                    TextSource = TEXT_SOURCE_SERIAL;
                }
                else
                {
                    TextSource = TEXT_SOURCE_TEXT;
                }

                // Any stored font value other than 0 comes back as PTEXT_FONTB.
                if (op.PrinterFont == 0u)
                {
                    PrinterFont = PTEXT_FONTA;
                }
                else
                {
                    PrinterFont = PTEXT_FONTB;
                }
                FontBold = (int)op.FontBold;
                FontItalic = (int)op.FontItalic;
                FontUnderline = (int)op.FontUnderline;
                WidthSize = (int)op.WidthZoom;
                HeightSize = (int)op.HeightZoom;
                
                return ret;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_GET;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Set a text(printer) object created in the memory. (API_032)
        /// </summary>
        /// <param name="item">target object name. if "" , set add object. (when new set name "")</param>
        /// <param name="rect">top,left point, size. (approximate)</param>
        /// <param name="TextData">string other than serial</param>
        /// <param name="TextSource">use constant.</param>
        /// <param name="PrinterFont">use constant.</param>
        /// <param name="FontBold">use constant.</param>
        /// <param name="FontItalic">use constant.</param>
        /// <param name="FontUnderline">use constant.</param>
        /// <param name="WidthSize">use constant.</param>
        /// <param name="HeightSize">use constant.</param>
        /// <param name="angle">use constant.</param>
        public bool SetPTextData(ref string item,
									System.Drawing.Rectangle rect,
									string TextData,
									int TextSource,
                                    int PrinterFont,
                                    int FontBold,
                                    int FontItalic,
                                    int FontUnderline,
                                    int WidthSize,
                                    int HeightSize,
                                    int angle)
        {
			int om = OBJECT_ANGLE0;
			bool ret = false;
			bool add = false;
			int si = -1;

			ResultErrorCode = ERROR_CODE_OK;

			// Every check runs before a name is issued, including both zoom factors (1 to 8) and
			// the printer font.
			if (TextSource != TEXT_SOURCE_TEXT && TextSource != TEXT_SOURCE_DATE && TextSource != TEXT_SOURCE_SERIAL)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
				return ret;
			}

            if (PrinterFont != PTEXT_FONTA && PrinterFont != PTEXT_FONTB)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
                return ret;
            }

			if (FontBold != TEXT_BOLD_ENABLE  && FontBold != TEXT_BOLD_DISABLE)
			{
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
				return ret;
			}

			if (FontItalic != TEXT_ITALIC_ENABLE  && FontItalic != TEXT_ITALIC_DISABLE)
			{
				ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
				return ret;
			}

			if (FontUnderline != TEXT_UNDERLINE_ENABLE  && FontUnderline != TEXT_UNDERLINE_DISABLE)
			{
				ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
				return ret;
			}

            if (WidthSize != PTEXT_ZOOM_SIZE1 && WidthSize != PTEXT_ZOOM_SIZE2 && WidthSize != PTEXT_ZOOM_SIZE3 && WidthSize != PTEXT_ZOOM_SIZE4 &&
                WidthSize != PTEXT_ZOOM_SIZE5 && WidthSize != PTEXT_ZOOM_SIZE6 && WidthSize != PTEXT_ZOOM_SIZE7 && WidthSize != PTEXT_ZOOM_SIZE8)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
                return ret;
            }

            if (HeightSize != PTEXT_ZOOM_SIZE1 && HeightSize != PTEXT_ZOOM_SIZE2 && HeightSize != PTEXT_ZOOM_SIZE3 && HeightSize != PTEXT_ZOOM_SIZE4 &&
                HeightSize != PTEXT_ZOOM_SIZE5 && HeightSize != PTEXT_ZOOM_SIZE6 && HeightSize != PTEXT_ZOOM_SIZE7 && HeightSize != PTEXT_ZOOM_SIZE8)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
                return ret;
            }

            if (angle != OBJECT_ANGLE0 && angle != OBJECT_ANGLE90 && angle != OBJECT_ANGLE180 && angle != OBJECT_ANGLE270)
			{
				ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
				return ret;
			}

			if (item == "")
			{
				EditData2.PTextNameIssu(ref item);
				add = true;
			}
	       	else
			{
                object edit_object = new object();
                if (EditData2.get_item_object(item, ref edit_object))
                    om = (int)((StructData.SOP_OBJECT_HEADER)((StructData.StorageObjectItem)edit_object).header_data).ObjectAngle;
			}
			// Printer text is staged in the same TextInfo fields as drawn text, so the two cannot
			// be prepared at the same time.
			GlobalData.TextInfo.compo_name = item;
			GlobalData.TextInfo.compo_angle = angle;
			GlobalData.MouseUI.rect = rect;

			// nomal.
			if (TextSource == TEXT_SOURCE_TEXT)
			{
				this.SetSerialNumber(OBJECT_TYPE_TEXT, SERIAL_TYPE_DECIMAL, 0, 0, 0, "", 0, 0);
				this.SetDateTime(SELECT_TYPE_DATE, DATE_FORMAT_TYPE01, OFFSET_TYPE_DAY, OFFSET_DAY_MIN);
                GlobalData.TextInfo.date_time = 0u;
                GlobalData.TextInfo.serial_number = 0u;
				GlobalData.TextInfo.text = TextData;
			}
			else if (TextSource == TEXT_SOURCE_DATE)
			{
				this.SetSerialNumber(OBJECT_TYPE_TEXT, SERIAL_TYPE_DECIMAL, 0, 0, 0, "", 0, 0);
                GlobalData.TextInfo.date_time = 1u;
                GlobalData.TextInfo.serial_number = 0u;
				GlobalData.TextInfo.text = EditData2.DateString(
                    (int)GlobalData.TextInfo.date_time_type, 
                    (int)GlobalData.TextInfo.date_time_offset1,
					(int)GlobalData.TextInfo.date_time_offset2);
			}
			else if (TextSource == TEXT_SOURCE_SERIAL)
			{
				this.SetDateTime(SELECT_TYPE_DATE, DATE_FORMAT_TYPE01, OFFSET_TYPE_DAY, OFFSET_DAY_MIN);
                GlobalData.TextInfo.date_time = 0u;
                GlobalData.TextInfo.serial_number = 1u;
				GlobalData.TextInfo.text = SerialNumber.SerialString((int)GlobalData.TextInfo.print_serial, GlobalData.TextInfo.serial_format);
			}

            // Printer text is always left-aligned through this API; no alignment parameter exists.
            GlobalData.TextInfo.align = (uint)TEXT_ALIGN_LEFT;

            // The same font code goes into printer_font and printer_font_type. The latter picks
            // the pixel size used for measuring below.
            GlobalData.TextInfo.printer_font = (uint)PrinterFont;
            GlobalData.TextInfo.printer_font_width_zoom = (uint)WidthSize;
            GlobalData.TextInfo.printer_font_height_zoom = (uint)HeightSize;
            GlobalData.TextInfo.printer_font_bold = (uint)FontBold;
            GlobalData.TextInfo.printer_font_italic = (uint)FontItalic;
            GlobalData.TextInfo.printer_font_underline = (uint)FontUnderline;
            GlobalData.TextInfo.printer_font_type = (uint)PrinterFont;

			GlobalData.TextInfo.printer_clock = 0;
			GlobalData.TextInfo.printer_clock_type = 0;

			// The caller's rectangle size is ignored. The object's width and height come from
			// measuring the text with the font's real pixel size, the two zoom factors and the
			// style flags.
			int po_width = 0;
			int po_height = 0;
			int po_pxsize = 0;
			if(GlobalData.TextInfo.printer_font_type == (uint)PTEXT_FONTA){
				po_pxsize = DefineData.EDIT_PRINTER_FONTA_REAL_SIZE;
			}
			else{
				po_pxsize = DefineData.EDIT_PRINTER_FONTB_REAL_SIZE;
			}

			bool BoldSetting = false;
			bool ItalicSetting = false;
			bool UnderLineSetting = false;
			if (GlobalData.TextInfo.printer_font_bold == 1)
			{
				BoldSetting = true;
			}
			if (GlobalData.TextInfo.printer_font_italic == 1)
			{
				ItalicSetting = true;
			}
			if (GlobalData.TextInfo.printer_font_underline == 1)
			{
				UnderLineSetting = true;
			}
			// GetPrinterStringBitmapSize fills po_width and po_height through ref. These are
			// swapped below when the stored angle om is 90 or 270.
			FontData.GetPrinterStringBitmapSize(
					po_pxsize,
                    (int)GlobalData.TextInfo.printer_font_width_zoom, 
                    (int)GlobalData.TextInfo.printer_font_height_zoom, 
					GlobalData.TextInfo.text, 
					ref po_width, 
					ref po_height,
					BoldSetting,
					ItalicSetting,
					UnderLineSetting);
			if (om == OBJECT_ANGLE0 || om == OBJECT_ANGLE180)
			{
				GlobalData.MouseUI.rect.Width = po_width;
				GlobalData.MouseUI.rect.Height = po_height;
			}
			else
			{
				GlobalData.MouseUI.rect.Height = po_width;
				GlobalData.MouseUI.rect.Width = po_height;
			}

			//draw position.
			rect.X = GlobalData.MouseUI.rect.X;
			rect.Y = GlobalData.MouseUI.rect.Y;
			rect.Width = GlobalData.MouseUI.rect.Width;
			rect.Height = GlobalData.MouseUI.rect.Height;
            EditData2.RectRotateCheck(ref rect, om,GlobalData.TextInfo.compo_angle);
			GlobalData.MouseUI.rect.X = rect.X;
			GlobalData.MouseUI.rect.Y = rect.Y;
			GlobalData.MouseUI.rect.Width = rect.Width;
			GlobalData.MouseUI.rect.Height = rect.Height;

			//text add/chg.
			if (add)
			{
                si = EditData2.ItemAdd(DefineData.OBJECT_TYPE_PTEXT, item);
			}
            else if (EditData2.ItemChg(DefineData.OBJECT_TYPE_PTEXT, item))
			{
				si = EditData2.ObjectNameCheck(item);
			}

			if (si > -1)
			{
				ret = true;
			}
			else
			{
				ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
			}
 
			return ret;

        }

        /// <summary>
        /// Get macrocommand object created in the memory. (API_034)
        /// </summary>
        /// <param name="item">target object name. if "" , get add object.</param>
        /// <param name="start_cmd">array for "doc_macro_start_cmd:n1,parameter,n2..n5"</param>
        /// <param name="end_cmd">array for "doc_macro_end_cmd:n1,parameter,n2..n5"</param>
        public bool GetMacroData(string item,
                                    ref string[] start_cmd,
                                    ref string[] end_cmd)
        {
            // onum is unsigned because it counts against the uint StartCommandNumber and
            // EndCommandNumber, and it is cast to int for list indexing.
            uint onum;
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;

			try
			{
				// MacroNameGet supplies the document macro's name, which is also copied into
				// EditInfo.doc_macro. An empty name means no macro exists, and the call fails.
				string macro_id = EditData2.MacroNameGet();
				GlobalData.EditInfo.doc_macro = macro_id;
				if (macro_id == "")
				{
					ResultErrorCode = ERROR_CODE_MACRO_OBJECT_GET;
					return ret;
				}
				// item must equal that name exactly. Any other name is reported as
				// ERROR_CODE_MACRO_OBJECT_GET, even if an object by that name exists.
				if (macro_id == item)
				{
                    StructData.SOP_OBJECT_MACRO om;
					object edit_object = new object();

                    //create edit_object.
                    ret = EditData2.get_item_object(macro_id, ref edit_object);
                    if (ret == false)
                    {
                        ResultErrorCode = ERROR_CODE_MACRO_OBJECT_GET;
                        return ret;
                    }

					//get macro object.
					StructData.StorageObjectItem soi = (StructData.StorageObjectItem)edit_object;
					StructData.SOP_OBJECT_HEADER oh = (StructData.SOP_OBJECT_HEADER)soi.header_data;
					om = (StructData.SOP_OBJECT_MACRO)soi.variable_data;

                    //マクロ発信コマンド
                    string[] tmp_cmd_start;
                    StructData.DocMacro doc_cmd_start;
                    ArrayList list = om.StartCommand;
                    tmp_cmd_start = new string[om.StartCommandNumber];
                    // Each stored CommandId indexes MACRO_CMD and MACRO_PARA, as well as the
                    // page-start table for the current printer family, so these arrays must stay
                    // aligned.
                    for (onum = 0; onum < om.StartCommandNumber; onum++)
                    {
                        doc_cmd_start = (StructData.DocMacro)list[(int)onum];
                        int src = (int)doc_cmd_start.CommandId;
                        int para = 0;
                        int param_num;
                        if (PrintData.isDATECS() == true)
                        {
                            param_num = GlobalData.PageStart_SYBEDOR[src].num;
                        }
                        else
                        {
                            param_num = GlobalData.PageStart_VELNERIX[src].num;
                        }
                        // When the table gives the command parameters, the value is the last two
                        // characters of the stored command read as hex. For example, a command
                        // ending in 0A gives 10, the inverse of SetMacroData's X2 formatting.
                        if (param_num > 0)
                        {
                            int DocCmdOffset = doc_cmd_start.Command.Length;
                            para = int.Parse(doc_cmd_start.Command.Substring(DocCmdOffset - 2, 2), System.Globalization.NumberStyles.HexNumber);
                        }

                        // MACRO_PARA, not param_num, decides whether the value is appended. A
                        // command whose MACRO_PARA entry is 0 comes back as its bare name.
                        if (LibApi.MACRO_PARA[src] > 0)
                        {
                            tmp_cmd_start[onum] = LibApi.MACRO_CMD[src] + "," + para.ToString();
                        }
                        else
                        {
                            tmp_cmd_start[onum] = LibApi.MACRO_CMD[src];
                        }
                    }
                    start_cmd = tmp_cmd_start;

                    //マクロ着信コマンド
                    string[] tmp_cmd_end;
                    StructData.DocMacro doc_cmd_end;
                    // The end commands are decoded the same way, but their parameter counts come
                    // from the page-end tables rather than the page-start ones.
                    ArrayList list2 = om.EndCommand;
                    tmp_cmd_end = new string[om.EndCommandNumber];
                    for (onum = 0; onum < om.EndCommandNumber; onum++)
                    {
                        doc_cmd_end = (StructData.DocMacro)list2[(int)onum];
                        int src = (int)doc_cmd_end.CommandId;
                        int para = 0;
                        int param_num;
                        if (PrintData.isDATECS() == true)
                        {
                            param_num = GlobalData.PageEnd_SYBEDOR[src].num;
                        }
                        else
                        {
                            param_num = GlobalData.PageEnd_VELNERIX[src].num;
                        }
                        if (param_num > 0)
                        {
                            int DocCmdOffset = doc_cmd_end.Command.Length;
                            para = int.Parse(doc_cmd_end.Command.Substring(DocCmdOffset - 2, 2), System.Globalization.NumberStyles.HexNumber);
                        }

                        if (LibApi.MACRO_PARA[src] > 0)
                        {
                            tmp_cmd_end[onum] = LibApi.MACRO_CMD[src] + "," + para.ToString();
                        }
                        else
                        {
                            tmp_cmd_end[onum] = LibApi.MACRO_CMD[src];
                        }
                    }
                    end_cmd = tmp_cmd_end;
				}
				else
				{
					// Returns false with ERROR_CODE_MACRO_OBJECT_GET. start_cmd and end_cmd are
					// left as they were passed in.
					ResultErrorCode = ERROR_CODE_MACRO_OBJECT_GET;
				}
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_MACRO_OBJECT_GET;
			}

			return ret;
        }

        /// <summary>
        /// Set macrocommand object created in the memory. (API_036)
        /// </summary>
        /// <param name="item">target object name. if "" , set add object. (when new set name "")</param>
        /// <param name="start_cmd">array for "doc_macro_start_cmd:n1,parameter,n2..n5"</param>
        /// <param name="end_cmd">array for "doc_macro_end_cmd:n1,parameter,n2..n5"</param>
        public bool SetMacroData(ref string item,
                                    string[] start_cmd,
                                    string[] end_cmd)
        {
            bool ret = false;
            StructData.DocMacro doc;
            StructData._DocMacroDestList doc_list;
            Int32 i, j;
            string code = "";

            ResultErrorCode = ERROR_CODE_OK;

            // Command -> Output circulation.
            try
            {
                // Start command.
                doc = new StructData.DocMacro();
                // compo_name takes the caller's item here. Below, item may be replaced by an
                // issued name or by the existing macro's name.
                GlobalData.CommandInfo.compo_name = item;
                // Each list size starts at 4 and grows by 4 plus the code length for every
                // command. For example, two commands whose codes are 6 and 8 characters long give
                // 4 + 10 + 12 = 26.
                GlobalData.CommandInfo.command_start_size = 4; // Start command.
                GlobalData.CommandInfo.command_start.Clear();
                for (i = 0; i < start_cmd.Length; i++)
                {
                    int src = -1;
                    int param_num;
                    int par = 0;
                    int num = 0;
                    int len = 0;
                    int index = 0;
                    int quant = 0;
                    int para = 0;

                    // Cut command.
                    string[] buff = start_cmd[i].Split(',');
                    // Each entry is NAME or NAME,value. An empty name stops the loop, so every
                    // later entry is ignored.
                    if (buff[0] == "")
                    {
                        break; // Command past.
                    }

                    // Find sorting source.
                    for (j = 0; j < LibApi.MACRO_CMD.Length; j++)
                    {
                        if (buff[0] == LibApi.MACRO_CMD[j])
                        {
                            src = j;

                            // Have parameter?
                            if (buff.Length > 1)
                            {
                                // A non-numeric value makes Int32.Parse throw, and the catch
                                // reports ERROR_CODE_MACRO_OBJECT_SET.
                                par = Int32.Parse(buff[1]);
                            }
                            break;
                        }
                    }
                    // An unknown command name returns at once. command_start has already been
                    // cleared and refilled with the entries before it.
                    if (src == -1) // Finding match?
                    {
                        ResultErrorCode = ERROR_CODE_MACRO_OBJECT_SET;
                        return ret;
                    }

                    // Command settings.
                    if (PrintData.isDATECS() == true)
                    {
                        param_num = GlobalData.PageStart_SYBEDOR[src].num; // Number of parameters Command.
                    }
                    else
                    {
                        param_num = GlobalData.PageStart_VELNERIX[src].num; // Number of parameters Command.
                    }
                    // The destination record is built from the command index, its parameter count
                    // and the parsed value. Its num and parameter[0] then decide whether a value
                    // is appended to the control code.
                    doc_list = new StructData._DocMacroDestList(
                        src,
                        param_num,
                        par,
                        num,
                        len,
                        index,
                        quant,
                        para);

                    // Add command object.
                    doc.CommandId = (uint)doc_list.src;
                    GlobalData.CommandInfo.command_start_size += 4; // Character count of CommandId + control code of Command.
                    if (PrintData.isDATECS() == true)
                    {
                        code = GlobalData.PageStart_SYBEDOR[doc_list.src].code; // Control code.
                    }
                    else
                    {
                        code = GlobalData.PageStart_VELNERIX[doc_list.src].code; // Control code.
                    }
                    if (doc_list.num > 0) // Is there for parameters?
                    {
                        // The first parameter is appended as two uppercase hex digits; for
                        // example, 16 becomes 10. This is the form GetMacroData parses back from
                        // the last two characters.
                        code = code + doc_list.parameter[0].ToString("X2"); // Added parameter. hex
                    }
                    doc.Command = code;
                    doc.CommandSize = code.Length; // Character count of CommandId.
                    // command_start_size accumulates the 4 added above plus the full code length,
                    // including any appended parameter digits.
                    GlobalData.CommandInfo.command_start_size += code.Length; // Character count of CommandId + control code of Command.
                    GlobalData.CommandInfo.command_start.Add(doc); // Add to list.
                }

                // End Command.
                GlobalData.CommandInfo.command_end_size = 4; // Start command.
                GlobalData.CommandInfo.command_end.Clear();
                for (i = 0; i < end_cmd.Length; i++)
                {
                    int src = -1;
                    int param_num;
                    int par = 0;
                    int num = 0;
                    int len = 0;
                    int index = 0;
                    int quant = 0;
                    int para = 0;

                    // Cut command.
                    string[] buff = end_cmd[i].Split(',');
                    if (buff[0] == "")
                    {
                        break;
                    }

                    for (j = 0; j < LibApi.MACRO_CMD.Length; j++)
                    {
                        if (buff[0] == LibApi.MACRO_CMD[j])
                        {
                            src = j;

                            // Have parameter?
                            if (buff.Length > 1)
                            {
                                par = Int32.Parse(buff[1]);
                            }
                            break;
                        }
                    }
                    if (src == -1) // Finding match?
                    {
                        ResultErrorCode = ERROR_CODE_MACRO_OBJECT_SET;
                        return ret;
                    }

                    // Command settings.
                    if (PrintData.isDATECS() == true)
                    {
                        param_num = GlobalData.PageEnd_SYBEDOR[src].num; // Number of parameters Command.
                    }
                    else
                    {
                        param_num = GlobalData.PageEnd_VELNERIX[src].num; // Number of parameters Command.
                    }
                    doc_list = new StructData._DocMacroDestList(
                        src,
                        param_num,
                        par,
                        num,
                        len,
                        index,
                        quant,
                        para);

                    // Add command object.
                    doc.CommandId = (uint)doc_list.src;
                    GlobalData.CommandInfo.command_end_size += 4; // Character count of CommandId + control code of Command.
                    if (PrintData.isDATECS() == true)
                    {
                        code = GlobalData.PageEnd_SYBEDOR[doc_list.src].code; // Control code.
                    }
                    else
                    {
                        code = GlobalData.PageEnd_VELNERIX[doc_list.src].code; // Control code.
                    }
                    if (doc_list.num > 0) // Is there for parameters?
                    {
                        code = code + doc_list.parameter[0].ToString("X2"); // Added parameter. hex
                    }
                    doc.Command = code;
                    doc.CommandSize = code.Length; // Character count of CommandId.
                    GlobalData.CommandInfo.command_end_size += code.Length; // Character count of CommandId + control code of Command.
                    GlobalData.CommandInfo.command_end.Add(doc); // Add to list.
                }

                // Document macro.
                GlobalData.EditInfo.doc_macro = EditData2.MacroNameGet();
				// If no macro exists, one is added under a freshly issued name, which is written
				// back into item. Otherwise item is overwritten with the existing macro's name,
				// and that macro is changed.
				if (GlobalData.EditInfo.doc_macro == "")
				{
					//add.
					EditData2.MacroNameIssu(ref item);
					// ItemAdd picks up the command lists and sizes from CommandInfo, because it is
					// given only the type and name.
					int si = EditData2.ItemAdd(DefineData.OBJECT_TYPE_MACRO, item);
					// In this branch success is reported even if ItemAdd returns no index (-1);
					// doc_macro is then left as it was.
					if (si >= 0)
					{
                        string get_item_name = "";
                        if (EditData2.get_item_name(si, ref get_item_name))
						{
                            GlobalData.EditInfo.doc_macro = get_item_name;
						}
						else
						{
							GlobalData.EditInfo.doc_macro = "";
						}
					}
					ret = true;
				}
				else
				{
					//chg.
					item = GlobalData.EditInfo.doc_macro;
					// Only the change path reports a failure from EditData2, and its result is
					// returned directly.
					ret = EditData2.ItemChg(DefineData.OBJECT_TYPE_MACRO, item);
					if( ret == false )
					{
						ResultErrorCode = ERROR_CODE_MACRO_OBJECT_SET;
					}
				}

            }
            catch
            {
                ResultErrorCode = ERROR_CODE_MACRO_OBJECT_SET;
            }

            return ret;
        }

        /// <summary>
        /// Initialize functions of standalone macro control. (API_038)
        /// </summary>
        public void InitStandaloneMacro()
        {
			//initialize standalone macro command.
			StandaloneModeMacro.init();
        }

        /// <summary>
        /// Get StandaloneMacro data. (API_040)
        /// corresponding to SetStandaloneMacroData(API_042)
        /// </summary>
        /// <param name="macro_select">macro select. 0 ~ 2</param>
        /// <param name="stand_cmd">stand_cmd array. "%s*8,%d*20" (20 items count)</param>
        public bool GetStandaloneMacroData(int macro_select,  ref string[] stand_cmd)
        {
			//error+result code init.
			ResultErrorCode = ERROR_CODE_OK;

			try
			{
				// Only macros 0, 1 and 2 exist. Any other selection fails before any state is
				// changed.
				if (macro_select < 0 || macro_select > 2)
				{
					ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_GET;
					return false;
				}

                // comboBoxSelectNo is set to the macro being read, and it stays selected in
                // StandaloneModeMacro after this call.
                StandaloneModeMacro.comboBoxSelectNo = macro_select;
				int i;
				// stand_cmd must have at least as many slots as the macro has entries, which
				// GetStandaloneMacroCount reports. A shorter array throws, and the method returns
				// false after writing the slots that fitted.
				for (i = 0; i < StandaloneModeMacro.sort_list[macro_select].Count; i++)
				{
					string str_item_0 = "0";
					string str_item_1 = "0";
					string str_item_2 = "0";
					string str_item_3 = "0";
					string str_item_4 = "0";
					string str_item_5 = "0";

					//get item.
					StructData._StdDocMacroDestList docList = (StructData._StdDocMacroDestList)(StandaloneModeMacro.sort_list[macro_select])[i];
					string item_0 = LibApi.STAND_MACRO_CMD[docList.src];
					int item_num = docList.num;
					// Up to six parameters are written, one per slot below docList.num. Slots
					// beyond that stay "0", so every entry has six numeric fields.
					if (item_num >= 1)
					{
						str_item_0 = docList.parameter[0].ToString();
					}
					if (item_num >= 2)
					{
						str_item_1 = docList.parameter[1].ToString();
					}
					if (item_num >= 3)
					{
						str_item_2 = docList.parameter[2].ToString();
					}
					if (item_num >= 4)
					{
						str_item_3 = docList.parameter[3].ToString();
					}
					if (item_num >= 5)
					{
						str_item_4 = docList.parameter[4].ToString();
					}
					if (item_num >= 6)
					{
						str_item_5 = docList.parameter[5].ToString();
					}
					string qr_data;
					string vr_data;
					// The string payload goes into field 8 for the QR command and field 9 for the
					// string-value command. Every other command leaves both fields empty.
					if (docList.src == StandaloneModeMacro.QR_CMD)
					{
						qr_data = docList.str;
						vr_data = "";
					}
					else if(docList.src == StandaloneModeMacro.STRVAL_CMD)
					{
						vr_data = docList.str;
						qr_data = "";
					}
					else
					{
						qr_data = "";
						vr_data = "";

					}

					//set item.
					string str_item = item_0 + "," + str_item_0 + "," + str_item_1 + "," + str_item_2 + "," + str_item_3 + "," + str_item_4 + "," + str_item_5 + "," + qr_data + "," + vr_data + "," + docList.quant.ToString();
					// Each entry becomes ten comma-separated fields. For example, a FEED entry
					// with one parameter 5 and quant 1 gives FEED,5,0,0,0,0,0,,,1, the exact shape
					// SetStandaloneMacroData expects.
					stand_cmd[i] = str_item;
				}
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_GET;
				return false;
			}
			return true;
		}

        /// <summary>
        /// Set StandaloneMacro data. (API_042)
        /// corresponding to GetStandaloneMacroData(API_040)
        /// </summary>
        /// <param name="macro_select">macro select. 0 ~ 2</param>
        /// <param name="stand_cmd">stand_cmd array. "%s*8,%d*20" (22 items count)</param>
        public bool SetStandaloneMacroData(int macro_select, string[] stand_cmd)
        {
			// Starts true, and each rejection sets it to false on the way out.
			bool ret = true;

			//error+result code init.
			ResultErrorCode = ERROR_CODE_OK;

			//stand_cmdをsort_listに保管
			try
			{
				if (macro_select < 0 || macro_select > 2)
				{
					ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
					ret = false;
					return ret;
				}
				StandaloneModeMacro.comboBoxSelectNo = macro_select;
				int i,j;
				// Entries are appended after whatever the selected macro already holds; nothing is
				// cleared here.
				for (i = 0; i < stand_cmd.Length; i++)
				{
                    int src = -1;
					int op = 1;
					int[] par = new int[6];

                    // Cut command.
                    string[] buff = stand_cmd[i].Split(',');
					// Exactly ten fields are required. A comma inside the QR or string text
					// changes the count, so the entry is rejected.
					if (buff.Length != 10)
					{
						ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
						ret = false;
						return ret;
					}

                    // Find sorting source.
                    for (j = 0; j < LibApi.STAND_MACRO_CMD.Length; j++)
                    {
                        if (buff[0] == LibApi.STAND_MACRO_CMD[j])
                        {
                            src = j;
                            break;
                        }
                    }
                    if (src == -1) // Finding match ?
                    {
						ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
						ret = false;
						return ret;
                    }

					//paramset.
					for (j = 0; j < 6; j++)
					{
						// The six parameters are fields 2 to 7, each 0 to 255. A non-numeric field
						// throws, and the catch reports ERROR_CODE_STANDALONE_MACRO_SET.
						par[j] = Int32.Parse(buff[1+j]);
						if (par[j] < 0 || par[j] > 255)
						{
							ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
							ret = false;
							return ret;
						}
					}

					// The QR and string payloads reach the entry through these StandaloneModeMacro
					// fields, because edit_add is given only the selection, command, parameters
					// and quant. They must be set before that call.
					StandaloneModeMacro.textBox_qrdata = buff[7];
					StandaloneModeMacro.textBox_vrdata = buff[8];
					// The last field is the quant, limited to 0 to 255 like the parameters.
					op = Int32.Parse(buff[9]);
					if (op < 0 || op > 255)
					{
						ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
						ret = false;
						return ret;
					}

					// Entries are appended one at a time. A rejection part-way through, or an entry
					// past the 30 that a macro holds, keeps every entry already added to the
					// selected macro.
					int count = StandaloneModeMacro.sort_list[macro_select].Count;
					StandaloneModeMacro.edit_add(macro_select, src, par, op);
					// edit_add gives no result, so a rejection is detected only by the list not
					// growing.
					if (StandaloneModeMacro.sort_list[macro_select].Count == count)
					{
						ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
						ret = false;
						return ret;
					}
				}
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
				ret = false;
			}
			return ret;
		}

        /// <summary>
        /// Get StandaloneMacro title. (API_044)
        /// </summary>
        /// <param name="macro_select">macro select. 0 ~ 2</param>
        /// <param name="title">LCD title. "%s*9"</param>
        public bool GetStandaloneMacroTitle(int macro_select, ref string title)
		{
			// The title accessors do not reset ResultErrorCode. On success it keeps whatever value
			// an earlier call left.
			if (macro_select < 0 || macro_select > 2)
			{
				ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_GET;
				return false;
			}

            // Titles are kept per macro in select_display_str, and LoadStandaloneMacro and
            // SaveStandaloneMacro read and write them together with the entries.
            title = StandaloneModeMacro.select_display_str[macro_select];

			return true;
		}

        /// <summary>
        /// Set StandaloneMacro title. (API_046)
        /// </summary>
        /// <param name="macro_select">macro select. 0 ~ 2</param>
        /// <param name="title">LCD title. "%s*9"</param>
        public bool SetStandaloneMacroTitle(int macro_select, string title)
		{
			if (macro_select < 0 || macro_select > 2)
			{
				ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
				return false;
			}

            // The title is stored as given; no length or character check is made here.
            StandaloneModeMacro.select_display_str[macro_select] = title;

			return true;
		}

        /// <summary>
        /// Get StandaloneMacro count. (API_048)
        /// </summary>
        /// <param name="macro_select">macro select. 0 ~ 2</param>
        public bool GetStandaloneMacroCount(int macro_select, ref int count)
		{
			// A count above STANDARD_MODE_MAX_REGIST is treated as an error and reported as 0.
			// ResultErrorCode is written only on that failure.
			count = StandaloneModeMacro.sort_list[macro_select].Count;
			if (count > DefineData.STANDARD_MODE_MAX_REGIST || count < 0)
			{
				count = 0;
				ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_GET;
				return false;
			}

			return true;
		}

        /// <summary>
        /// Read ASCII file from .sdm file. (API_050)
        /// </summary>
        /// <param name="file">ASCII file name</param>
        /// <param name="size">ASCII file size. size==0 if Read error</param>
        public bool LoadStandaloneMacro(string file, ref int size)
		{
			string initial = "";

			// The loader writes the three entry lists, their titles and the initial value through
			// ref. On success the selection returns to macro 0, and on failure
			// ERROR_CODE_STANDALONE_MACRO_LOAD is set.
			bool ret = FileData.StandaloneMacroFileLoad(file, ref StandaloneModeMacro.sort_list, ref StandaloneModeMacro.select_display_str, ref initial);
            if (ret == true)
            {
                StandaloneModeMacro.textBox_initial_value = initial;
		        StandaloneModeMacro.comboBoxSelectNo = 0;
        		return ret;
            }
			ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_LOAD;
			return ret;
		}

        /// <summary>
        /// Save StandaloneMacro to .sdm file. (API_052)
        /// </summary>
        /// <param name="file">Save .sdm file name</param>
        public bool SaveStandaloneMacro(string file)
		{
			string textBox_initial_value = StandaloneModeMacro.textBox_initial_value;

			// Saves the entry lists, titles and initial value exactly as they are held in
			// StandaloneModeMacro, including entries appended by SetStandaloneMacroData.
			bool ret = FileData.StandaloneMacroFileSave(file, StandaloneModeMacro.sort_list, StandaloneModeMacro.select_display_str, textBox_initial_value);
            if (ret == false)
			{
				ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SAVE;
			}
			return ret;
		}

        /// <summary>
        /// WLAN Print StandaloneMacro. (API_054)
        /// </summary>
        /// <param name="ipaddress">when ipadress is "255.255.255.255" or "", WLAN Print.</param>
        /// <param name="port">printer's port</param>
        /// <param name="select">macro_select.current boxSelectNo</param>
        public bool RegistStandaloneMacro(string ipaddress, int port, int select)
		{
			if (select < 0 || select > 2)
			{
				ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_REGIST;
				return false;
			}
			// The address, port and selection are handed over through StandaloneModeMacro fields,
			// with the selection as text, because buttonOK_Click takes no arguments.
			StandaloneModeMacro.ipaddress_str = ipaddress;
			StandaloneModeMacro.port_no = port;
            StandaloneModeMacro.comboBoxSelectNo_Text = select.ToString();

            bool ret = false;
            try
            {
                // Both a false result and an exception from buttonOK_Click report
                // ERROR_CODE_STANDALONE_MACRO_REGIST.
                ret = StandaloneModeMacro.buttonOK_Click();
                if (ret == false)
                {
                    ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_REGIST;
                }
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_REGIST;
            }
            return ret;
		}

		/// <summary>
        /// Delete object created in the memory. (API_056)
		/// </summary>
        /// <param name="item">target object name. if missing return ERROR_CODE_OBJECT_DATA_DEL</param>
        public bool DelObjectData(string item)
		{
			bool ret = false;

			ResultErrorCode = ERROR_CODE_OK;			

			try
			{
				// Only an exception from ItemDel counts as a failure; whatever ItemDel does with a
				// name it cannot find is not checked here.
				EditData2.ItemDel(item);
				ret = true;
			}
			catch
			{
				ResultErrorCode = ERROR_CODE_OBJECT_DATA_DEL;
			}
				
			return ret;		
		}
        /// <summary>
        /// Set alternative font name(to display the font on the preview). (API_060)
        /// </summary>
        /// <param name="font">alternative font name.</param>
        public bool AlternativeFontNameSet(string font)
        {
            UIFont new_font;
            // The name is probed by creating a 13.333-point UIFont. FromName gives null for an
            // unknown font name, in which case AlternativeFontName is left unchanged and
            // ResultErrorCode is not touched.
            new_font = UIFont.FromName(font, (nfloat)13.333);
            if (new_font == null)
            {
                return false;
            }
            // Only the name is kept, for ViewData to use when rendering previews, so the probe
            // font is disposed right away.
            ViewData.AlternativeFontName = font;
            new_font.Dispose();

            return true;
        }
		#endregion

        /// <summary>
        /// Load an image file and convert it to monochrome.
        /// </summary>
        /// <param name="name">image file name.</param>
        /// <param name="type">conversion type.</param>
        /// <param name="threshold">conversion threshold.</param>
        private UIImage preview(string name, int type, int threshold)
        {
			try
			{
                // Loads the image from the path. Any exception while loading or converting, and
                // any type outside the three codes, ends in the null return, which SetImageData
                // reports as ERROR_CODE_IMAGE_OBJECT_SET.
                UIImage image = new UIImage(name);

				if( image != null )
				{
					// Each conversion code maps to one ViewData routine, and each routine receives
					// the same threshold.
					if (type == IMAGE_CONVERT_SIMPLE)
					{
                        return ViewData.TrueToMono_Simple(image, threshold);
					}
					else if (type == IMAGE_CONVERT_DITHER)
					{
						return ViewData.TrueToMono_Dither(image, threshold);
					}
					else if (type == IMAGE_CONVERT_ERROR_DIFFUSION)
					{
						return ViewData.TrueToMono_ErrorDiffusionMethod(image, threshold);
					}
				}
			}
			catch
			{
			}
            return null;
        }
    }
}
