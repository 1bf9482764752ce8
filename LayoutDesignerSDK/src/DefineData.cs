/*
 * Holds the fixed numbers and strings shared across the layout designer: file defaults, paper and
 * grid limits, printer ids, object and barcode type codes, edit-operation codes, font settings and
 * settings-file keys. Several groups are parallel sets whose members must stay in step, such as
 * the object type codes and their name strings. Every member is a compile-time constant, so no
 * state is held or changed at run time.
 */
namespace LayoutDesignerSDK
{
    /// <summary>
    /// Because every member is const, its value is copied into each calling assembly at build time;
    /// after changing a value here, assemblies that use it must be rebuilt to see it.
    /// </summary>
    public static class DefineData
    {
        // ファイル
        public const string DEFAULT_FILENAME = "無題.sop"; // 無題
        public const string DEFAULT_FILENAME_ENG = "NoTitle.sop"; //　無題
        public const uint MAGIC_NUMBER = 61735854; // マジックナンバー
        public const string VERSION_NUMBER = "1.03.00"; // Assembly.版
        public const string SDK_VERSION_NUMBER = "1.01.00"; // SDKバージョン
        public const uint VERSION_MAJOR = 1; // バージョン1
        public const uint VERSION_MINOR = 2; // バージョン2

        public const int DEFAULT_ZOOM = 100; // 拡大倍率
        /// <summary>
        /// The value 2 is the id PRINTER_SK1_41 in the printer list below.
        /// </summary>
        public const int DEFAULT_PRINTER = 2; // プリンタ名
        /// <summary>
        /// The default width 72 lies inside PAPER_WIDTH_MIN..PAPER_WIDTH_MAX (1..104), and the
        /// default height 50 fits under every per-printer height maximum, the smallest of which is
        /// 60.
        /// </summary>
        public const int DEFAULT_PAPER_WIDTH = 72; // 用紙幅
        public const int DEFAULT_PAPER_HEIGHT = 50; // 用紙高さ
        public const int DEFAULT_PAPER_UPPER_MARGIN = 0; // 用紙上余白
        public const int DEFAULT_PAPER_LOWER_MARGIN = 0; // 用紙下余白
        public const int DEFAULT_PAPER_LEFT_MARGIN = 0; // 用紙左余白
        public const int DEFAULT_PAPER_RIGHT_MARGIN = 0; // 用紙右余白
        /// <summary>
        /// The default of 2 lies inside PAPER_GRID_MIN..PAPER_GRID_MAX (1..10).
        /// </summary>
        public const int DEFAULT_GRID = 2; // グリッド
        public const bool DEFAULT_GRID_VIEW = false; // グリッド表示
        public const bool DEFAULT_MAGNET = false; // マグネット

        /// <summary>
        /// Angles are stored as quarter-turn indices 0..3, not as degrees; multiplying by 90 gives
        /// the angle, so OBJECT_ANGLE270 is 3 and 3 × 90 = 270.
        /// </summary>
        public const int OBJECT_ANGLE0 = 0; // 0度
        public const int OBJECT_ANGLE90 = 1; // 90度
        public const int OBJECT_ANGLE180 = 2; // 180度
        public const int OBJECT_ANGLE270 = 3; // 270度
        /// <summary>
        /// One-dimensional codes run 1..9 and the two-dimensional codes below run 1..6 over the
        /// same numbers, so a code alone is ambiguous: 1 is UPC-A for a BAR1 object but QR code for
        /// a BAR2 object.
        /// </summary>
        public const int BARCODE1D_TYPE_UPCA = 1; // UPC-A
        public const int BARCODE1D_TYPE_UPCE = 2; // UPC-E
        public const int BARCODE1D_TYPE_JAN13 = 3; // JAN13(EAN13)
        public const int BARCODE1D_TYPE_JAN8 = 4; // JAN8(EAN8)
        public const int BARCODE1D_TYPE_CODE39 = 5; // CODE39
        public const int BARCODE1D_TYPE_ITF = 6; // ITF(Interleaved 2 of 5)
        public const int BARCODE1D_TYPE_CODABAR = 7; // CODABAR
        public const int BARCODE1D_TYPE_CODE128 = 8; // CODE128
        public const int BARCODE1D_TYPE_CODE93 = 9; // CODE93
        public const int BARCODE2D_TYPE_QRCODE = 1; // QRCODE
        public const int BARCODE2D_TYPE_MICRO_QRCODE = 2; // MICRO_QRCODE
        public const int BARCODE2D_TYPE_PDF417 = 3; // PDF417
        public const int BARCODE2D_TYPE_MICRO_PDF417 = 4; // MICRO_PDF417
        public const int BARCODE2D_TYPE_DATA_MATRIX = 5; // DATA_MATRIX
        public const int BARCODE2D_TYPE_MAXI_CODE = 6; // MAXI_CODE

        /// <summary>
        /// HIT_TYPE_NONE is -1 so that it falls outside the 0..5 range of real hit codes.
        /// </summary>
        public const int HIT_TYPE_NONE = -1;
        public const int HIT_TYPE_RECT_XY = 0; // 矩形の右下
        public const int HIT_TYPE_RECT_Y = 1; // 矩形の右下・下
        public const int HIT_TYPE_RECT_X = 2; // 矩形の右下・右
        public const int HIT_TYPE_LINE_START = 3; // 線の端点１
        public const int HIT_TYPE_LINE_END = 4; // 線の端点２
        public const int HIT_TYPE_MOVE = 5; // 移動
        /// <summary>
        /// Single-object codes are 0..3 and their multi-object forms are 4..7, each exactly 4
        /// higher: OPERATION_DEL 3 pairs with OPERATION_MDEL 7.
        /// </summary>
        public const uint OPERATION_SET = 0; // 単独追加
        public const uint OPERATION_MOD = 1; // 単独変更
        public const uint OPERATION_MOV = 2; // 単独移動
        public const uint OPERATION_DEL = 3; // 単独削除
        public const uint OPERATION_MSET = 4; // 複数追加
        public const uint OPERATION_MMOD = 5; // 複数変更
        public const uint OPERATION_MMOV = 6; // 複数移動
        public const uint OPERATION_MDEL = 7; // 複数削除


        public const int DEFAULT_LINEHIT_WIDTH = 5; // 線描画時の判定を5ドットとする


        /// <summary>
        /// Each name string matches the OBJECT_TYPE code of the same kind below, TEXT with 1
        /// through MACRO with 9; OBJECT_TYPE_NONE, 0, has no name, and adding a kind means adding
        /// both a name and a code.
        /// </summary>
        public const string TEXT_TOP_NAME = "TEXT"; // 文字列識別
        public const string PTEXT_TOP_NAME = "PTEXT"; // ﾌﾟﾚｰｽﾎﾙﾀﾞｰ識別
        public const string RECT_TOP_NAME = "RECT"; // 矩形識別
        public const string FILL_TOP_NAME = "FILL"; // 塗潰識別
        public const string LINE_TOP_NAME = "LINE"; // 線画識別
        public const string IMAGE_TOP_NAME = "IMAGE"; // イメージ識別
        public const string BAR1_TOP_NAME = "BAR1"; // 1次元バーコード識別
        public const string BAR2_TOP_NAME = "BAR2"; // 2次元バーコード識別
        public const string MACRO_TOP_NAME = "MACRO"; // 固定マクロ識別
        public const uint OBJECT_TYPE_NONE = 0; // オブジェクトタイプなし
        public const uint OBJECT_TYPE_TEXT = 1; // 文字列
        public const uint OBJECT_TYPE_PTEXT = 2; // プレースホルダー
        public const uint OBJECT_TYPE_RECT = 3; // 矩形
        public const uint OBJECT_TYPE_FILL = 4; // 塗潰
        public const uint OBJECT_TYPE_LINE = 5; // 線画
        public const uint OBJECT_TYPE_IMAGE = 6; // イメージ
        public const uint OBJECT_TYPE_BAR1 = 7; // 一次元バーコード
        public const uint OBJECT_TYPE_BAR2 = 8; // 二次元バーコード
        public const uint OBJECT_TYPE_MACRO = 9; // 固定マクロ
        /// <summary>
        /// Font names come in pairs, one spelled in Japanese and one in English with the _ENG
        /// suffix; the charset defaults are paired the same way.
        /// </summary>
        public const string DEFAULT_FONT_NAME = "ＭＳ ゴシック";
        public const string DEFAULT_FONT_NAME_ENG = "MS Gothic";
        public const int DEFAULT_FONT_SIZE = 10;
        public const int DEFAULT_FONT_ITALIC = 0;
        public const int DEFAULT_FONT_BOLD = 0;
        public const int DEFAULT_FONT_STRIKE = 0;
        public const int DEFAULT_FONT_UNDERLINE = 0;
        public const int DEFAULT_FONT_CHARSET = 128;
        public const int DEFAULT_FONT_CHARSET_ENG = 1;
        public const string EDIT_PRINTER_FONT = "ＭＳ ゴシック";
        public const string EDIT_PRINTER_FONT_ENG = "MS Gothic";
        /// <summary>
        /// FONTA and FONTB are selectors 0 and 1, each with its own size and real size: A is 12 and
        /// 24, B is 10 and 16.
        /// </summary>
        public const int EDIT_PRINTER_FONTA = 0;
        public const int EDIT_PRINTER_FONTB = 1;
        public const int EDIT_PRINTER_FONTA_SIZE = 12;
        public const int EDIT_PRINTER_FONTB_SIZE = 10;
        public const int EDIT_PRINTER_FONTA_REAL_SIZE = 24;
        public const int EDIT_PRINTER_FONTB_REAL_SIZE = 16;
        public const int EDIT_PRINTER_UNDER_SPACE = 8;

        public const int FILL_COLOR_BLACK = 0; // 黒
        public const int FILL_COLOR_WHITE = 1; // 白
        public const int FILL_COLOR_REVERSE = 2; // 反転

        // 用紙設定画面
        public const int PAPER_WIDTH_MIN = 1;
        /// <summary>
        /// Width has one range for all printers, while the height maximum differs by printer
        /// family, from 60 for BL2 up to 350 for SK4.
        /// </summary>
        public const int PAPER_WIDTH_MAX = 104;
        public const int PAPER_HEIGHT_MIN = 1;
        public const int PAPER_HEIGHT_MAX_SM2 = 200;
        public const int PAPER_HEIGHT_MAX_SK1 = 250;
        public const int PAPER_HEIGHT_MAX_BL2 = 60;
        public const int PAPER_HEIGHT_MAX_SM3 = 300;
        public const int PAPER_HEIGHT_MAX_SK4 = 350;
        public const int PAPER_GRID_MIN = 1;
        public const int PAPER_GRID_MAX = 10;

        // プリンタ種類
        public const int PRINTER_SK1_21 = 0;
        /// <summary>
        /// Printer ids run without gaps from 0 to 13.
        /// </summary>
        public const int PRINTER_SK1_31 = 1;
        public const int PRINTER_SK1_41 = 2;
        public const int PRINTER_SK4_21 = 3;
        public const int PRINTER_SK4_31 = 4;
        public const int PRINTER_BL2_58 = 5;
        public const int PRINTER_SD3_21 = 6;
        public const int PRINTER_SD3_22 = 7;
        public const int PRINTER_SM1_21 = 8;
        public const int PRINTER_BLM_80 = 9;
        public const int PRINTER_SM2_41 = 10;
        public const int PRINTER_SM3_21 = 11;
        public const int PRINTER_SM4_21 = 12;
        public const int PRINTER_SM4_31 = 13;

        // イメージ設定
        public const int IMAGE_PRINT_OFF = 0;
        /// <summary>
        /// On and off switches use 1 and 0; the aspect-ratio pair lists KEEP first, but it follows
        /// the same values.
        /// </summary>
        public const int IMAGE_PRINT_ON = 1;
        public const int IMAGE_CONVERT_SIMPLE = 0;
        public const int IMAGE_CONVERT_DITHER = 1;
        public const int IMAGE_CONVERT_ERROR_DIFFUSION_METHOD = 2;
        public const int ASPECT_RATIO_KEEP = 1;
        public const int ASPECT_RATIO_NON_KEEP = 0;
        public const int BARCODE_HEIGHT_MAX = 255;
        public const int AUTO_SAVE_OFF = 0;
        public const int AUTO_SAVE_ON = 1;
        public const int COMPRESS_PRINT_OFF = 0;
        public const int COMPRESS_PRINT_ON = 1;
        public const int CHECK_LIST_MOUSE_MASK = 0;
        public const int CHECK_LIST_VIEW_MASK = 1;
        public const int CHECK_LIST_OBJECT_SELECT = 2;
        public const int SELECT_VIEW_EDIT = 0;
        public const int SELECT_VIEW_PRINT = 1;
        public const int SELECT_VIEW_PREVIEW = 2;

        /// <summary>
        /// Key strings for the image-print, auto-save and compress-print settings, whose on and off
        /// values are the 0 and 1 constants above.
        /// </summary>
        public const string INIFILE_IMP = "image-print";
        public const string INIFILE_ATS = "auto-save";
        public const string INIFILE_CMP = "compress-print";
        public const string INI_FILE_NAME = "layout2.ini";
        /// <summary>
        /// Close to 4/3; DEFAULT_FONT_SIZE 10 multiplied by it gives 13.333.
        /// </summary>
        public const double FONT_SIZE_CONV = 1.3333;

        /// <summary>
        /// File name read by the standalone macro form at load and by its LOAD button, and written
        /// by its SAVE button.
        /// </summary>
        public const string STANDALONE_MACRO_NAME = "standalone_macro.dat";
        /// <summary>
        /// Per-slot limit checked by StandaloneModeMacro.edit_add; adding to a slot that already
        /// holds 30 commands does nothing.
        /// </summary>
        public const int STANDARD_MODE_MAX_REGIST = 30;
        public const int SK5_WIDTH = 80;

    }
}
