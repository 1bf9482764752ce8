/*
 * Builds the label editor's startup state, turns the rendered label into printer command bytes,
 * sends them over TCP, BLE or to a file, and steps per-object serial counters between copies.
 * MainForm.form_load picks the language from the thread UI culture, resets shared GlobalData edit
 * and mouse state, loads the ini file, then either starts a new layout or loads the file named in
 * EditInfo.arg, and finally reads three embedded binary resources into GlobalData.
 * PrintData.MakeImageToData has ViewData render the label, packs print_image into a bit buffer
 * padded to 24-row bands, and wraps it in a command envelope picked by the printer index. The send
 * methods rebuild that job for every copy, then call EditData2.TextSerialUpdate and, if enabled,
 * overwrite the saved file. SerialNumber copies one object's counter fields into static fields,
 * steps or resets them, and writes them back, so those fields only ever hold the state of the
 * object being processed.
 */
using System;
using System.IO;
using UIKit;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Globalization;


namespace LayoutDesignerSDK
{
	public class MainForm
	{
		/// <summary>
		/// Current palette tool, kept as an int cast from GlobalData.DID so it can be compared with
		/// OldEditType.
		/// </summary>
		private int EditType = (int)GlobalData.DID.SELECT;             // パレット選択
		/// <summary>
		/// Stays -1 until form_load records the tool that was active before it forces SELECT.
		/// </summary>
		private int OldEditType = -1;

		private Point paste_point = new Point(0, 0);

		/// <summary>
		/// Only the two Debug_Language values override the thread UI culture; any other value keeps
		/// the system culture. This has to happen before form_load, which reads CurrentUICulture.
		/// </summary>
		public MainForm ()
		{
			if (GlobalData.Debug_Language == "ENGLISH") {
				Thread.CurrentThread.CurrentUICulture = new CultureInfo ("en-US", true);
			} else if (GlobalData.Debug_Language == "JAPANESE") {
				Thread.CurrentThread.CurrentUICulture = new CultureInfo ("ja-JP", true);
			}

		}

		/// <summary>
		/// The order matters: the language is read before Lang_Initialize, state is reset before
		/// GlobalData.Initialize, and the ini file is loaded before deciding between a new layout
		/// and loading a file.
		/// </summary>
		public void form_load ()
		{
			// CultureInfo.ToString returns the culture name, so SelectLang becomes a string such
			// as "ja-JP" or "en-US".
			GlobalData.SelectLang = Thread.CurrentThread.CurrentUICulture.ToString();
			GlobalData.Lang_Initialize ();
			GlobalData.MouseUI.start = GlobalData.MouseUI.end = false;
			GlobalData.MouseUI.select = false;
            GlobalData.MouseUI.move_chg = -1;
            GlobalData.MouseUI.move_chg_select = "";
            GlobalData.EditInfo.select_item = "";

			// Saves the tool in use before switching to SELECT, so OldEditType holds the previous
			// tool.
			OldEditType = EditType;
			EditType = (int)GlobalData.DID.SELECT;

			GlobalData.Initialize ();
			GlobalData.UsePrinterName = "";

			EditData2.HeaderInit ();

            FileData.ini_file_load(DefineData.INI_FILE_NAME);

            // A null arg means no file was given at startup, so a blank layout is created and the
            // screen is sized from the header's page width and height.
            if (GlobalData.EditInfo.arg == null) {
                EditData2.NewEdit();

                ViewData.ScreenSet((int)GlobalData.HeaderInfo.PageWidth, (int)GlobalData.HeaderInfo.PageHeight);
            }
            else
            {
                FileData data = new FileData();
                data.FileLoad(GlobalData.EditInfo.arg);

                // Stores how many objects exist right after loading as the undo limit.
                GlobalData.UndoLimitCount = GlobalData.ObjectAllList.Count;
                // file_name is set only in this branch; a new layout keeps whatever value the
                // earlier initialization left.
                GlobalData.EditInfo.file_name = GlobalData.EditInfo.arg;
            }


            // Each resource is looked up by its namespace-qualified manifest name. If a name is
            // not found, GetManifestResourceStream returns null and reading Length then throws.
            Assembly myAssembly = Assembly.GetExecutingAssembly();
			Stream myStream = myAssembly.GetManifestResourceStream ("LayoutDesignerSDK.Resources.Printer_Cgrom24GM.bin");
			using (Stream strm = myStream)
			{
				// Reads the whole resource into a byte array. The long stream length is cast to
				// int, which is enough for embedded resources of this size.
				BinaryReader bin = new BinaryReader(strm);
				int size = (int)strm.Length;
				GlobalData.Printer_Cgrom24GM = bin.ReadBytes(size);
				// Closing the reader also closes the stream; disposing it again when the using
				// block ends has no further effect.
				bin.Close ();
			}

			myStream = myAssembly.GetManifestResourceStream ("LayoutDesignerSDK.Resources.font24_katakana1.bin");
			using (Stream strm = myStream)
			{
				BinaryReader bin = new BinaryReader(strm);
				int size = (int)strm.Length;
				GlobalData.font24_katakana1 = bin.ReadBytes(size);
				bin.Close ();
			}
			myStream = myAssembly.GetManifestResourceStream ("LayoutDesignerSDK.Resources.font16_katakana1.bin");
			using (Stream strm = myStream)
			{
				BinaryReader bin = new BinaryReader(strm);
				int size = (int)strm.Length;
				GlobalData.font16_katakana1 = bin.ReadBytes(size);
				bin.Close ();
			}

		}
	}

    public static class PrintData
	{
		//--------------------------------------
		public static byte[] PRINTER_ID_GET = {0x1D, 0x49, 0x42};
		public static byte[] PRINTER_INFO_GET = {0x1b, 0x5A};
		/// <summary>
		/// Opens a connection and sends the status request msg1. It sends data only if the first
		/// reply byte is 0, then sends msg1 again and waits for one more reply byte. A refused
		/// connection or a closed stream throws instead of returning false.
		/// </summary>
		public static bool TcpPrint(string ip, int port, Byte[] data, int size)
		{

			// This status request is sent once before the job and once after it.
			byte[] msg1 = {0x1b,0x76};
			bool result = false;

			//TcpClient setup
			using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient(ip, port))
			{
				using (System.Net.Sockets.NetworkStream stream = client.GetStream())
				using (BinaryReader r = new BinaryReader(stream))
				using (BinaryWriter w = new BinaryWriter(stream))
				{
                    //Printer Status
					w.Write(msg1);
					// The flush pushes the request out before ReadByte blocks waiting for the
					// reply.
					w.Flush();
					// Any reply byte other than 0 counts as not ready, so nothing is sent and the
					// result stays false.
					if ( (r.ReadByte()) == 0)
					{
                        //Data Send
						w.Write(data, 0, size);

                        //Printer Status
						w.Write(msg1);
						w.Flush();
						// The value of this reply is ignored, but waiting for it keeps the socket
						// open until the printer answers after the data.
						r.ReadByte();
						result = true;
					}
				}
			}
			// True only when the first status byte was 0 and the trailing reply arrived.
			return result;

		}

		//**********************************************
		//Ble印刷
		public static async System.Threading.Tasks.Task<bool> BlePrintAsync(string blename, byte[] data, int leng)		//非同期処理
        {
			// Always returns true once BleData.BLE finishes; the result depends only on whether
			// that call throws.
			BleData ble = new BleData ();
			await ble.BLE (blename, data, leng);
			return true;
		}
		private static async System.Threading.Tasks.Task<int> RunTaskBAsync(string blename, byte[] data, int leng)
		{
			BleData ble = new BleData ();
			// Always copies exactly 5000 bytes, so data shorter than 5000 bytes throws
			// IndexOutOfRangeException, and bytes past 5000 are dropped.
			Byte[] barray = new Byte[5000];
			for (int i = 0; i < 5000; i++) {
				barray [i] = data [i];
			}
			await ble.BLE (blename, barray, 5000);
			return 6;
		}

		//--------------------------------------
		//ネイティブコードチェック
		public static bool isDATECS()
		{
			// HeaderInfo.Printer is one-based while the _select methods take a zero-based index:
			// Printer 9 becomes index 8, which counts as DATECS.
			return isDATECS_select( (int)GlobalData.HeaderInfo.Printer - 1);
		}
		public static bool isDATECS_select (int printer)
		{
			// Only indexes 8 to 11 match.
			bool bFlag = printer switch
			{
				8 or 9 or 10 or 11 => true,
				_ => false,
			};
			return bFlag;
		}
		public static bool isVELNERIX()
		{
			return isVELNERIX_select( (int)GlobalData.HeaderInfo.Printer - 1);
		}
		public static bool isVELNERIX_select (int printer)
		{
			// Indexes 0 to 7, 12 and 13 match. Indexes in neither set (negative, or 14 and up) get
			// no image envelope in MakeImageToData.
			bool bFlag = printer switch
			{
				0 or 1 or 2 or 3 or 4 or 5 or 6 or 7 or 12 or 13 => true,
				_ => false,
			};
			return bFlag;
		}

		//--------------------------------
		//Data Conversion
		public static Byte reverse_bit(Byte data)
		{
			// Mirrors the bit order so that bit i moves to bit 7-i: 0x01 becomes 0x80, and 0x06
			// (bits 1 and 2) becomes 0x60 (bits 6 and 5).
			int i;
			Byte revByte = 0;

			for (i = 0; i < 8; ++i) {
				if ( ((int)data & (1 << i)) != 0) {
					revByte |= (Byte)(0x80 >> i);
				}
			}
			return revByte;
		}

		//--------------------------------
		public static UIImage MakeImageToBitmap()
        {
			// PrinterPlotData is called only for its rendering side effect. The serial and plot
			// buffers it fills are discarded, and the image returned is GlobalData's edit_image.
			int plot_size, rev_size;
			Byte[] bigbuff = new Byte[256*16];
			Byte[] revData = new Byte[64];
			Byte[] plotData = new Byte[64];
			int big_size = 0;

			rev_size = 0;
			big_size = 0;
			plot_size = 0;

			//Normal plot
			ViewData.PrinterPlotData(ref revData, ref rev_size, ref bigbuff, ref big_size, ref plotData, ref plot_size);
			return GlobalData.EditInfo.edit_image;
		}

		/// <summary>
		/// The returned array is bigger than the job. Only the first size bytes are valid, so
		/// callers must pass size along with the array.
		/// </summary>
		public static Byte[] MakeImageToData(ref int size)
		{
			int width, bit_width;
			int height;
			int send_size;
			int byte_width, colum;
			Byte[] bigbuff = new Byte[256*16];
			Byte[] revData = new Byte[64];
			Byte[] plotData = new Byte[64];
			int rev_size, big_size, plot_size;
			size = 0;

			rev_size = big_size = plot_size = 0;

			//Normal plot
			ViewData.PrinterPlotData(ref revData, ref rev_size, ref bigbuff, ref big_size, ref plotData, ref plot_size);

			// print_image is read only after PrinterPlotData, so it holds the rendering that call
			// produced.
			UIImage bitmap = GlobalData.EditInfo.print_image;      //イメージ

			//Bitmapに色データを取り出す
			width = (int)bitmap.Size.Width;
			height = (int)bitmap.Size.Height;
			// Rounds the width up to whole bytes, at 8 dots per byte. A width of 203 gives 25 with
			// remainder 3, so bit_width is 26.
			bit_width = width / 8;							//1bitごと
			if (width % 8 != 0)
				bit_width++;
			//枠をいれるため解像度は24の倍数
			colum =  height / 24;
			// Rounds the height up to whole 24-row bands. A height of 100 gives 4 with remainder
			// 4, so 5 bands and 120 rows; with bit_width 26, byte_width is 26*120 = 3120.
			if (height % 24 != 0)
				colum++;

			//行単位で処理するのでサイズは解像度24ドット*bit幅
			byte_width = bit_width * (colum * 24);

			// Holds the whole padded bitmap at one bit per dot, including the padding rows below
			// the image.
			Byte[] rawData = new Byte[byte_width];
			// Adds 2048 spare bytes on top of the raw bitmap and the serial tail bigbuff. These
			// cover the fixed command bytes plus the revData and plotData prefix and suffix.
			Byte[] sendData = new Byte[byte_width+2048+big_size];

			
			// Fills rawData row by row, each row bit_width bytes long.
			ViewData.GetBitmap (bitmap, bit_width, ref rawData);
	

			//開始ヘッダ
			send_size = 0;

			//前セリアル
			int cnt;
			// The rev_size bytes from revData always come first, ahead of any printer header.
			for (cnt = 0; cnt < rev_size; ++cnt) {
				sendData [send_size++] = revData [cnt];
			}

			// The area header has a zero left and top origin, then width and height as
			// little-endian 16-bit values.
			if (isVELNERIX ()) {
				sendData [send_size++] = 0x1B;	//ESC
				sendData [send_size++] = 0x4c;	//ESC 'L'
                sendData [send_size++] = 0x1b;  //ESC
                sendData [send_size++] = 0x57;  //ESC 'W'
                sendData [send_size++] = (Byte)0; //left=0
                sendData [send_size++] = (Byte)0;
                sendData [send_size++] = (Byte)0; //top=0
                sendData [send_size++] = (Byte)0;
                // Little-endian split: a width of 384 (0x180) is sent as 0x80 then 0x01.
                sendData [send_size++] = (Byte)(width & 0xff);//Bit幅
				sendData [send_size++] = (Byte)((width>>8)&0xff);
				sendData [send_size++] = (Byte)(height&0xff);
				sendData [send_size++] = (Byte)((height>>8)&0xff);
                sendData [send_size++] = (Byte)'\x1b'; //ESC
                sendData [send_size++] = (Byte)'T';
                sendData[send_size++] = (Byte)(0x00);
                // With image printing off, the header and trailer are still sent but no bitmap
                // bytes go between them.
                if (GlobalData.EditInfo.image_print == DefineData.IMAGE_PRINT_ON)
                {
                    //白黒反転
                    for (cnt = 0; cnt < rawData.Length; cnt++)
                    {
                        // XOR with 0xff flips every bit, including the padding bits past the width
                        // and below the height.
                        rawData[cnt] ^= 0xff;
                    }
                    // The page width is given in bytes: a PageWidth of 384 gives 48. The Compress
                    // routines write into sendData starting at send_size and move send_size past
                    // what they wrote.
                    Compress.SetPrintWidth((int)GlobalData.HeaderInfo.PageWidth / 8);
                    if (GlobalData.EditInfo.compress_print == DefineData.COMPRESS_PRINT_ON)
                        Compress.CompressBitmap((int)bitmap.Size.Width, (int)bitmap.Size.Height, bit_width, rawData, ref sendData, ref send_size);
                    else
                        Compress.NormalBitmap((int)bitmap.Size.Width, (int)bitmap.Size.Height, bit_width, rawData, ref sendData, ref send_size);
                }
                //後セリアル
                for (cnt = 0; cnt < big_size; ++cnt) {
					// The serial tail buffer goes after the image and before the closing commands.
					sendData [send_size++] = bigbuff [cnt];
				}
				//終了
				sendData [send_size++] = (Byte)'\x1B';	//ESC
				// The closing sequence for this family is ESC FF followed by ESC 'S'.
				sendData [send_size++] = (Byte)'\x0c';	//FF

                sendData[send_size++] = (Byte)0x1b; // ESC
                sendData[send_size++] = (Byte)'S'; //
            }
			else if (isDATECS ()) {
				// Same area header as the other branch. The image command here is GS 'T', and the
				// Datecs variants of the Compress routines are used.
				sendData [send_size++] = 0x1B;	//ESC
				sendData [send_size++] = 0x4c;	//ESC 'L'
                sendData[send_size++] = 0x1b;  //ESC
                sendData[send_size++] = 0x57;  //ESC 'W'
                sendData[send_size++] = (Byte)0; //left=0
                sendData[send_size++] = (Byte)0;
                sendData[send_size++] = (Byte)0; //top=0
                sendData[send_size++] = (Byte)0;
                sendData [send_size++] = (Byte)(width & 0xff);	//Bit幅
				sendData [send_size++] = (Byte)((width>>8)&0xff);
				sendData [send_size++] = (Byte)(height&0xff);
				sendData [send_size++] = (Byte)((height>>8)&0xff);
				sendData [send_size++] = (Byte)'\x1D';	//GS
				sendData [send_size++] = (Byte)'\x54';	//T 
				sendData [send_size++] = (Byte)'\x00';
                if (GlobalData.EditInfo.image_print == DefineData.IMAGE_PRINT_ON)
                {
                    //白黒反転
                    for (cnt =0 ;cnt < rawData.Length; cnt++)
                    {
                        rawData[cnt] ^= 0xff;
                    }
                        Compress.SetPrintWidth((int)GlobalData.HeaderInfo.PageWidth / 8);
                    if (GlobalData.EditInfo.compress_print == DefineData.COMPRESS_PRINT_ON)
                        Compress.CompressBitmapDatecs((int)bitmap.Size.Width, (int)bitmap.Size.Height, bit_width, rawData, ref sendData, ref send_size);
                    else
                        Compress.NormalBitmapDatecs ((int)bitmap.Size.Width, (int)bitmap.Size.Height, bit_width, rawData, ref sendData, ref send_size);
                }
                //後セリアル
                for (cnt=0;cnt < big_size;++cnt) {
					sendData [send_size++] = bigbuff [cnt];
				}
				//終了
				sendData [send_size++] = (Byte)'\x1B';	//ESC
				// The trailer repeats the ESC 'W' area command with the same zero origin and size,
				// then ends with GS 0x0c.
				sendData [send_size++] = (Byte)'\x57';	//'W'
				sendData [send_size++] = (Byte)'\x00';	//エリアリセット 不要
				sendData [send_size++] = (Byte)'\x00';	//
				sendData [send_size++] = (Byte)'\x00';	//
				sendData [send_size++] = (Byte)'\x00';
				sendData [send_size++] = (Byte)(width & 0xff);
				sendData [send_size++] = (Byte)((width>>8) & 0xff);
				sendData [send_size++] = (Byte)(height & 0xff);
				sendData [send_size++] = (Byte)((height>>8) &0xff);

				sendData [send_size++] = (Byte)'\x1D';	//GS
				sendData [send_size++] = (Byte)'\x0c';	//end
			}


			//以下各機種共通
			for (cnt = 0; cnt < plot_size; ++cnt) {
				// plotData is appended for every printer index. For an index in neither family,
				// the whole job is just revData followed by plotData.
				sendData [send_size++] = plotData [cnt];
			}

			//終了を返す
			size = send_size;
			return sendData;
		}

		/// <summary>
		/// Rebuilds and sends the job once per copy, because TextSerialUpdate changes the serial
		/// text between copies. The first failed send returns false right away, skipping the rest
		/// and the final PlotData call. A num of 0 or less sends nothing and still returns true.
		/// </summary>
		public static bool SendImageToWLAN(string ipaddress, int port, int num)
		{
			int size = 0;
			for (int x = 0; x < num; x++) {
				// Rebuilt for every copy so each copy prints the serial values as they stand after
				// the previous update.
				Byte[] data = MakeImageToData (ref size);
				if (!TcpPrint (ipaddress, port, data, size)) {
					return false;
				}
				EditData2.TextSerialUpdate ();

				// With auto-save on, the file is overwritten after each copy, so the saved
				// counters match what has been printed.
				if (GlobalData.EditInfo.auto_save == DefineData.AUTO_SAVE_ON)
				{
					FileData data2 = new FileData();
					data2.OverWrite();
				}
			}

			// Runs only after all copies were sent.
			ViewData.PlotData (0);
			return true;
		}

		/// <summary>
		/// Same loop as the WLAN version, but the BLE result is not checked. It returns true unless
		/// BleData.BLE throws.
		/// </summary>
		public static async System.Threading.Tasks.Task<bool> SendImageToBLEAsync(string blename, int num)
		{
			int size = 0;
            int cnt = 0;
            while(cnt < num)
			{
				Byte[] data = MakeImageToData (ref size);
				await BlePrintAsync (blename, data, size);
				EditData2.TextSerialUpdate ();

				if (GlobalData.EditInfo.auto_save == DefineData.AUTO_SAVE_ON) {
					FileData data2 = new FileData ();
					data2.OverWrite ();
				}
                cnt++;
			}

			ViewData.PlotData (0);
			return true;
		}

		/// <summary>
		/// Tries to create a new file first. If that throws for any reason, such as the file
		/// already existing, it opens with Truncate, which needs the file to exist, so errors from
		/// that second attempt propagate. Otherwise it always returns true.
		/// </summary>
		public static bool SendImageToFile(string file) 
		{
			//指定ファイルに保存する
			FileStream FileStr; 
			try
			{
				//新規
				FileStr = new FileStream(file, FileMode.CreateNew, FileAccess.Write);
					}
			catch 
			{
				//編集
				FileStr = new FileStream(file, FileMode.Truncate, FileAccess.Write);
			}

			int size = 0;
			// The job is built only after the file has been opened, and exactly size bytes are
			// written.
			Byte[] data = MakeImageToData(ref size); 
			FileStr.Write(data, 0, size);
			FileStr.Dispose();

			return true;
		}


		//マクロ呼び出し
		public static bool SendStandaloneModeMacroToPrinter (string ipaddress, int port, int sel, string display, string init, Byte[] native, int native_size)
		{
			// Builds one standalone macro job: the bitmap is stored under register x, a
			// native-code block is framed by FS 'O' and FS 'P', a command with display and length
			// fields follows, then an optional fixed-length init field, and the native block comes
			// last.
			const int INIT_SIZE = 6;
			// Exactly native_size plus 6 bytes: three for FS 'O' x, the native bytes, then three
			// for FS 'P' x.
			Byte[] cnative = new Byte[native_size + 6];
			// The one-based Printer field is turned into the zero-based index that the SM4
			// constants are compared against.
			int printer = (int)GlobalData.HeaderInfo.Printer - 1;	//機種選択
			int send_size = 0;
			int x = 0;
			// Maps sel 1, 2 and 3 to register x 0, 1 and 3; any other sel returns false before
			// anything is sent. The later FS 0x3a command writes sel itself, not x.
			if (sel == 1) {
				x = 0;
			} else if (sel == 2) {
				x = 1;
			} else if (sel == 3) {
				x = 3;
			} else {
				return false;
			}

			// Encoding.ASCII replaces non-ASCII characters with '?'. These bytes are only sent for
			// the SM4_21 and SM4_31 indexes.
			Byte[] bytearray1 = System.Text.Encoding.ASCII.GetBytes(display);
			//**************************************************
			//マクロを作成
			int width, bit_width;
			int height;

			//Normal plot
			ViewData.PlotData (1);

			// Here the image comes from PlotData(1) rather than PrinterPlotData. A null image
			// returns false before anything is sent.
			UIImage bitmap = GlobalData.EditInfo.print_image;      //イメージ
			if (bitmap == null) {
				return false;
			}

			//Bitmapに色データを取り出す
			width = (int)bitmap.Size.Width;
			height = (int)bitmap.Size.Height;
			// Only an image with zero width and zero height is rejected; a single zero dimension
			// still goes on.
			if (width == 0 && height == 0) {
				return false;
			}
			bit_width = width / 8;							//1bitごと
			if (width % 8 != 0)
				bit_width++;
			//枠をいれるため解像度は24の倍数
			int colum =  height / 24;
			if (height % 24 != 0)
				colum++;

			//行単位で処理するのでサイズは解像度24ドット*bit幅
			int byte_width = bit_width * (colum * 24);

			Byte[] rawData = new Byte[byte_width];
			// native_size is added to the size so the copy of cnative at the end fits alongside
			// the bitmap and the 2048 spare bytes.
			Byte[] sendData = new Byte[byte_width+2048+native_size];

			
			ViewData.GetBitmap (bitmap, bit_width, ref rawData);

			//開始ヘッダ
			send_size = 0;

			// The job starts with ESC '@', then FS 'Q' x opens the image for register x.
			sendData [send_size++] = 0x1B;	//ESC
			sendData [send_size++] = 0x40;	//'@'
			sendData [send_size++] = 0x1C;	//FS
			sendData [send_size++] = 0x51;	//'Q'
			sendData [send_size++] = (Byte)x;

			Compress.SetPrintWidth ((int)GlobalData.HeaderInfo.PageWidth / 8);
			// The inversion here is unconditional, unlike MakeImageToData, which inverts only when
			// image printing is on.
			for (int i = 0;i< rawData.Length;++i) {
				rawData [i] ^= 0xff;
			}
			// The non-Datecs Compress routines are used whatever the printer index is.
			if (GlobalData.EditInfo.compress_print == DefineData.COMPRESS_PRINT_ON)
				Compress.CompressBitmap((int)bitmap.Size.Width, (int)bitmap.Size.Height, bit_width, rawData, ref sendData, ref send_size);
			else
				Compress.NormalBitmap((int)bitmap.Size.Width, (int)bitmap.Size.Height, bit_width, rawData, ref sendData, ref send_size);
			//終了
			sendData [send_size++] = 0x1C;	//FS
			// FS 'R' x closes the image for the same register x.
			sendData [send_size++] = 0x52;	//end of image 
			sendData [send_size++] = (Byte)x;

			//14 印刷バッファトップ
			int setting_address2 = 0;
			// cnative is built in its own buffer because its length has to be written into the
			// header before the block itself is appended.
			cnative [setting_address2++] = 0x1C;	//FS
			cnative [setting_address2++] = 0x4F;	//'O'
			cnative [setting_address2++] = (Byte)x;

			//17 ネイティブコード
			for (int cnt = 0; cnt < native_size; ++cnt) {
				cnative [setting_address2++] = native [cnt];
			}

			cnative [setting_address2++] = 0x1C;	//FS
			cnative [setting_address2++] = 0x50;	//'P'
			cnative [setting_address2++] = (Byte)x;

			//コンポーザー裏面へ印刷コムを送る
			sendData [send_size++] = 0x1C;	//FS
			sendData [send_size++] = 0x3a;	//'0x3a'
			sendData [send_size++] = (Byte)(sel);	//1

			// For SM4_21 and SM4_31, a 1 is followed by the display bytes; other printers get the
			// fixed pair 3, 1. All printers then get a 2.
			if (printer == DefineData.PRINTER_SM4_21 || printer == DefineData.PRINTER_SM4_31) {
				sendData [send_size++] = (Byte)1;	//
				for (int cnt = 0; cnt < bytearray1.Length; ++cnt) {
					sendData [send_size++] = bytearray1 [cnt];
				}
			} else {
				sendData [send_size++] = (Byte)3;	//3
				sendData [send_size++] = 1;	//1
			}
			sendData [send_size++] = 2;	//2
			// The length covers cnative, plus 10 for the SM4 models to count the init block (4
			// command bytes plus INIT_SIZE 6). Example: native_size 20 makes cnative 26, plus 10
			// gives 36, sent as 0x24 0x00.
			int tailsize = setting_address2;
			if (printer == DefineData.PRINTER_SM4_21 || printer == DefineData.PRINTER_SM4_31) {
				tailsize += 10;
			}
			sendData [send_size++] = (Byte)(tailsize&0xff);
			sendData [send_size++] = (Byte)((tailsize>>8)&0xff);

			// Registering the code-pages provider makes code-page encodings available under .NET
			// Core. The Shift_JIS bytes themselves come from Portable.Text.Encoding.
			System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
			byte[] bytes;
			// An empty init string is replaced by "1", so the field never encodes as empty.
			if (init != "") {
				bytes = Portable.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(init);
			} else {
				bytes = Portable.Text.Encoding.GetEncoding("Shift_JIS").GetBytes("1");
			}
            // The init text is left-padded with '0' to INIT_SIZE bytes: "42" gives offset 4, so
            // "000042" is sent. If the text encodes to more than 6 bytes, offset is negative and
            // only its last six bytes are sent.
            int offset = INIT_SIZE - bytes.Length;
			if (printer == DefineData.PRINTER_SM4_21 || printer == DefineData.PRINTER_SM4_31) {
				sendData [send_size++] = 0x1d;	//固定長データ 初期化
				sendData [send_size++] = (Byte)'C';	//0x43
				sendData [send_size++] = (Byte)'3';	//0x33
				sendData [send_size++] = (Byte)'\x03';
				for (int cnt = 0; cnt < INIT_SIZE; ++cnt) {
					if (cnt < offset) {
						sendData [send_size++] = 0x30;	//'0'
					} else {
						sendData [send_size++] = bytes [cnt - offset];
					}
				}
			}

			//最後に印刷バッファを送る
			for (int cnt = 0; cnt < setting_address2; ++cnt) {
				// The native block framed by FS 'O' and FS 'P' is appended last, right after the
				// fixed-length fields.
				sendData [send_size++] = cnative [cnt];
			}

			// A single 0x00 byte follows the native block, and then the whole job goes out over
			// TCP.
			sendData [send_size++] = 0x00;

			// False when the printer does not answer ready.
			bool ret = TcpPrint (ipaddress, port, sendData, send_size);

			// False when the printer's first status byte is nonzero; connection errors throw from
			// TcpPrint instead.
			return ret;
		}
	}
	//-------------------------------------------
	public static class SerialNumber
	{
		/// <summary>
		/// The int parameter is ignored. new SerialStruct(0) gives step 1, a step on every print,
		/// range 1 to 1000, a starting serial of 1 and format "#". default(SerialStruct) leaves
		/// everything zero and the format null.
		/// </summary>
		public struct SerialStruct
		{
			public uint serial_number;
			public uint serial_number_type;
			public uint serial_incdec;
			public uint object_incdec;
			public uint counter;
			public string serial_format;
			public uint count_init;
			public uint count_max;
			public uint print_serial;
			public uint print_object;
			//コンストラクタ
			//変数初期化
			public SerialStruct(int dummy) {
				//初期化
				serial_number = 0;
				serial_number_type = 0;
				serial_incdec = 0;
				object_incdec = 1;
				counter = 1;
				serial_format = "#";
				count_init = 1;
				count_max = 1000;
				print_serial = 1;
				print_object = 0;
			}
		}

		/// <summary>
		/// Scratch copies of one object's counter fields. SerialUpdate and SerialInit overwrite all
		/// of them from the object before use and copy them back afterwards.
		/// </summary>
		private static uint serial_number = 0;
		private static uint serial_number_type = 0;
		private static uint serial_incdec = 0;
		private static uint object_incdec = 0;
		private static uint counter = 0;
		private static string serial_format = "";
		private static uint count_init = 0;
		private static uint count_max = 0;
		private static uint print_serial = 0;
		private static uint print_object = 0;

		/// <summary>
		/// Uses int.ToString, so "0000" zero-pads 7 to "0007". With the custom format "#", a value
		/// of 0 formats as an empty string.
		/// </summary>
		public static string SerialString(int serial, string fmt)
		{
			return serial.ToString(fmt);
		}

		/// <summary>
		/// print_object counts prints, and the serial steps once every object_incdec prints. With
		/// object_incdec 2, the first call only raises print_object to 1; the second reaches 2,
		/// resets it to 0 and steps the serial. An object_incdec of 0 or 1 steps on every call.
		/// </summary>
		public static string SerialUpdateCore()
		{
			//印刷ブロック回数更新
			print_object ++;
			if( print_object >= object_incdec) {
				print_object = 0;
				//カウンター更新
				if (serial_incdec == 0) {		//UP
					// Counting up: with step 1, maximum 1000 and start 1, a serial of 1000 becomes
					// 1001, which is over the maximum, so it restarts at 1.
					print_serial = print_serial + counter;
					if (print_serial > count_max) {
						print_serial = count_init;
					}
				} else {					//DOWN
					// When counting down, count_max acts as the lower limit. The values are compared
					// as int, so going below zero is below the limit too.
					print_serial = print_serial - counter;
					if ((int)print_serial < (int)count_max) {
						print_serial = count_init;
					}
				}
			}
			// The serial is formatted as an int with the object's format string.
			return SerialString((int)print_serial, serial_format);
		}

		/// <summary>
		/// Only the text, printer-text and 1D and 2D barcode types are handled; items of any other
		/// type are left unchanged. Each branch loads the static fields, steps them, stores the
		/// formatted string and writes every field back into variable_data.
		/// </summary>
		public static void SerialUpdate(ref StructData.StorageObjectItem obj_item)
		{
			if (obj_item.type == DefineData.OBJECT_TYPE_TEXT)
			{
				// The cast throws InvalidCastException if variable_data does not hold the type
				// that matches obj_item.type.
				StructData.SOP_OBJECT_TEXT data = (StructData.SOP_OBJECT_TEXT)(obj_item.variable_data);
				serial_number = data.SerialNumber;
				serial_number_type = data.SerialNumberType;
				serial_incdec = data.SerialIncDec;
				object_incdec = data.ObjectIncDec;
				counter = data.SerialCounter;
				serial_format = data.SerialFormat;
				count_init = data.CounterInit;
				count_max = data.CounterMax;
				print_serial = data.PrintSerial;
				print_object = data.PrintObject;

				// Only print_object and print_serial can change; the other fields are written back
				// with the values they were loaded with.
				string str = SerialUpdateCore();
				data.Text = str;
				data.SerialNumber = serial_number;
				data.SerialNumberType = serial_number_type;
				data.SerialIncDec = serial_incdec;
				data.ObjectIncDec = object_incdec;
				data.SerialCounter = counter;
				data.SerialFormat = serial_format;
				data.CounterInit = count_init;
				data.CounterMax = count_max;
				data.PrintSerial = print_serial;
				data.PrintObject = print_object;

				obj_item.variable_data = data;
			} 
			else if (obj_item.type == DefineData.OBJECT_TYPE_PTEXT) 
			{
				StructData.SOP_OBJECT_TEXT_PRINTER data = (StructData.SOP_OBJECT_TEXT_PRINTER)(obj_item.variable_data);
				serial_number = data.SerialNumber;
				serial_number_type = data.SerialNumberType;
				serial_incdec = data.SerialIncDec;
				object_incdec = data.ObjectIncDec;
				counter = data.SerialCounter;
				serial_format = data.SerialFormat;
				count_init = data.CounterInit;
				count_max = data.CounterMax;
				print_serial = data.PrintSerial;
				print_object = data.PrintObject;

				string str = SerialUpdateCore();
				data.Text = str;
				data.SerialNumber = serial_number;
				data.SerialNumberType = serial_number_type;
				data.SerialIncDec = serial_incdec;
				data.ObjectIncDec = object_incdec;
				data.SerialCounter = counter;
				data.SerialFormat = serial_format;
				data.CounterInit = count_init;
				data.CounterMax = count_max;
				data.PrintSerial = print_serial;
				data.PrintObject = print_object;

				obj_item.variable_data = data;
			} 
			else if (obj_item.type == DefineData.OBJECT_TYPE_BAR1) 
			{
				// Barcode objects take the formatted serial as BarcodeData instead of Text.
				StructData.SOP_OBJECT_BARCODE_1D data = (StructData.SOP_OBJECT_BARCODE_1D)(obj_item.variable_data);
				serial_number = data.SerialNumber;
				serial_number_type = data.SerialNumberType;
				serial_incdec = data.SerialIncDec;
				object_incdec = data.ObjectIncDec;
				counter = data.SerialCounter;
				serial_format = data.SerialFormat;
				count_init = data.CounterInit;
				count_max = data.CounterMax;
				print_serial = data.PrintSerial;
				print_object = data.PrintObject;

				string str = SerialUpdateCore();
				data.BarcodeData = str;
				data.SerialNumber = serial_number;
				data.SerialNumberType = serial_number_type;
				data.SerialIncDec = serial_incdec;
				data.ObjectIncDec = object_incdec;
				data.SerialCounter = counter;
				data.SerialFormat = serial_format;
				data.CounterInit = count_init;
				data.CounterMax = count_max;
				data.PrintSerial = print_serial;
				data.PrintObject = print_object;

				obj_item.variable_data = data;
			} 
			else if (obj_item.type == DefineData.OBJECT_TYPE_BAR2) 
			{
				StructData.SOP_OBJECT_BARCODE_2D data = (StructData.SOP_OBJECT_BARCODE_2D)(obj_item.variable_data);
				serial_number = data.SerialNumber;
				serial_number_type = data.SerialNumberType;
				serial_incdec = data.SerialIncDec;
				object_incdec = data.ObjectIncDec;
				counter = data.SerialCounter;
				serial_format = data.SerialFormat;
				count_init = data.CounterInit;
				count_max = data.CounterMax;
				print_serial = data.PrintSerial;
				print_object = data.PrintObject;

				string str = SerialUpdateCore();
				data.BarcodeData = str;
				data.SerialNumber = serial_number;
				data.SerialNumberType = serial_number_type;
				data.SerialIncDec = serial_incdec;
				data.ObjectIncDec = object_incdec;
				data.SerialCounter = counter;
				data.SerialFormat = serial_format;
				data.CounterInit = count_init;
				data.CounterMax = count_max;
				data.PrintSerial = print_serial;
				data.PrintObject = print_object;

				obj_item.variable_data = data;
			}
		}

		/// <summary>
		/// Restarts the sequence: the print counter goes back to 0 and the serial to count_init,
		/// and the formatted start value is returned.
		/// </summary>
		public static string SerialInitCore()
		{
			//印刷ブロック回数更新
			print_object = 0;
			print_serial = count_init;
			return SerialString((int)print_serial, serial_format);
		}

		/// <summary>
		/// Same load, update and write-back pattern as SerialUpdate, but it resets the counters
		/// instead of stepping them.
		/// </summary>
		public static void SerialInit(ref StructData.StorageObjectItem obj_item)
		{
			if (obj_item.type == DefineData.OBJECT_TYPE_TEXT)
			{
				StructData.SOP_OBJECT_TEXT data = (StructData.SOP_OBJECT_TEXT)(obj_item.variable_data);
				serial_number = data.SerialNumber;
				serial_number_type = data.SerialNumberType;
				serial_incdec = data.SerialIncDec;
				object_incdec = data.ObjectIncDec;
				counter = data.SerialCounter;
				serial_format = data.SerialFormat;
				count_init = data.CounterInit;
				count_max = data.CounterMax;
				print_serial = data.PrintSerial;
				print_object = data.PrintObject;

				string str = SerialInitCore();
				data.Text = str;
				data.SerialNumber = serial_number;
				data.SerialNumberType = serial_number_type;
				data.SerialIncDec = serial_incdec;
				data.ObjectIncDec = object_incdec;
				data.SerialCounter = counter;
				data.SerialFormat = serial_format;
				data.CounterInit = count_init;
				data.CounterMax = count_max;
				data.PrintSerial = print_serial;
				data.PrintObject = print_object;

				obj_item.variable_data = data;
			} 
			else if (obj_item.type == DefineData.OBJECT_TYPE_PTEXT) 
			{
				StructData.SOP_OBJECT_TEXT_PRINTER data = (StructData.SOP_OBJECT_TEXT_PRINTER)(obj_item.variable_data);
				serial_number = data.SerialNumber;
				serial_number_type = data.SerialNumberType;
				serial_incdec = data.SerialIncDec;
				object_incdec = data.ObjectIncDec;
				counter = data.SerialCounter;
				serial_format = data.SerialFormat;
				count_init = data.CounterInit;
				count_max = data.CounterMax;
				print_serial = data.PrintSerial;
				print_object = data.PrintObject;

				string str = SerialInitCore();
				data.Text = str;
				data.SerialNumber = serial_number;
				data.SerialNumberType = serial_number_type;
				data.SerialIncDec = serial_incdec;
				data.ObjectIncDec = object_incdec;
				data.SerialCounter = counter;
				data.SerialFormat = serial_format;
				data.CounterInit = count_init;
				data.CounterMax = count_max;
				data.PrintSerial = print_serial;
				data.PrintObject = print_object;

				obj_item.variable_data = data;
			} 
			else if (obj_item.type == DefineData.OBJECT_TYPE_BAR1) 
			{
				StructData.SOP_OBJECT_BARCODE_1D data = (StructData.SOP_OBJECT_BARCODE_1D)(obj_item.variable_data);
				serial_number = data.SerialNumber;
				serial_number_type = data.SerialNumberType;
				serial_incdec = data.SerialIncDec;
				object_incdec = data.ObjectIncDec;
				counter = data.SerialCounter;
				serial_format = data.SerialFormat;
				count_init = data.CounterInit;
				count_max = data.CounterMax;
				print_serial = data.PrintSerial;
				print_object = data.PrintObject;

				string str = SerialInitCore();
				data.BarcodeData = str;
				data.SerialNumber = serial_number;
				data.SerialNumberType = serial_number_type;
				data.SerialIncDec = serial_incdec;
				data.ObjectIncDec = object_incdec;
				data.SerialCounter = counter;
				data.SerialFormat = serial_format;
				data.CounterInit = count_init;
				data.CounterMax = count_max;
				data.PrintSerial = print_serial;
				data.PrintObject = print_object;

				obj_item.variable_data = data;
			} 
			else if (obj_item.type == DefineData.OBJECT_TYPE_BAR2) 
			{
				StructData.SOP_OBJECT_BARCODE_2D data = (StructData.SOP_OBJECT_BARCODE_2D)(obj_item.variable_data);
				serial_number = data.SerialNumber;
				serial_number_type = data.SerialNumberType;
				serial_incdec = data.SerialIncDec;
				object_incdec = data.ObjectIncDec;
				counter = data.SerialCounter;
				serial_format = data.SerialFormat;
				count_init = data.CounterInit;
				count_max = data.CounterMax;
				print_serial = data.PrintSerial;
				print_object = data.PrintObject;

				string str = SerialInitCore();
				data.BarcodeData = str;
				data.SerialNumber = serial_number;
				data.SerialNumberType = serial_number_type;
				data.SerialIncDec = serial_incdec;
				data.ObjectIncDec = object_incdec;
				data.SerialCounter = counter;
				data.SerialFormat = serial_format;
				data.CounterInit = count_init;
				data.CounterMax = count_max;
				data.PrintSerial = print_serial;
				data.PrintObject = print_object;

				obj_item.variable_data = data;
			}
		}
	}
}
