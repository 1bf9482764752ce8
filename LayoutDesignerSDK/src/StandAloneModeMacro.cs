/*
 * Edits and sends standalone macros: three numbered slots of printer commands, each slot a list of
 * entries with a command number, up to six byte parameters, an optional string and a repeat count.
 * State lives in static fields that stand for form controls, and the handlers work on it in place:
 * listBoxLeft holds one display line per entry of the slot chosen by comboBoxSelectNo, and every
 * add, change, delete and move updates both at the same index. Parameter text flows in through
 * get_param into edit_add or the change handler and back out through param_view_update, while
 * view_screen rebuilds the display lines from a slot. buttonOK_Click turns a slot into a byte
 * stream for the printer, and FileData loads and saves all slots. init must run first, since the
 * slot array starts with null elements.
 */
using System;
using System.Linq;
using System.Text;
using BarcodeLibrary;
using static LayoutDesignerSDK.StructData;
using System.Collections;

namespace LayoutDesignerSDK
{
    public static class StandaloneModeMacro
    {
        /// <summary>
        /// One ArrayList of _StdDocMacroDestList entries per slot, indexed 0..2; the printer
        /// receives slot n as macro number n + 1.
        /// </summary>
        public static ArrayList[] sort_list = new ArrayList[3];
        /// <summary>
        /// Display text per slot, sent alongside the slot's commands and saved with them.
        /// </summary>
        public static string[] select_display_str = new string[3];

        /// <summary>
        /// When false, the next selection-change handler of either list skips refreshing the
        /// parameter fields and then sets the flag back to true. param_view_update clears it before
        /// moving listBoxRight_SelectedIndex, so fields just filled from a left entry are not
        /// replaced by the table defaults of its command.
        /// </summary>
        private static bool param_change_flag = true;
        /// <summary>
        /// Data text for the QR command (QR_CMD) and the string-variable command (STRVAL_CMD); no
        /// other command reads these.
        /// </summary>
        public static string textBox_qrdata = "";
        public static string textBox_vrdata = "";
        /// <summary>
        /// Text of the six parameter fields; get_param parses them into bytes and writes the
        /// normalized text back, and param_view_update fills them, leaving unused ones empty.
        /// </summary>
        private static string textBox_param1 = "";
        private static string textBox_param2 = "";
        private static string textBox_param3 = "";
        private static string textBox_param4 = "";
        private static string textBox_param5 = "";
        private static string textBox_param6 = "";
        /// <summary>
        /// Index 0..2 of the slot being edited; view_screen does nothing when it is -1.
        /// </summary>
        public static int comboBoxSelectNo = 0;
        /// <summary>
        /// Slot number as text, which buttonOK_Click parses instead of using comboBoxSelectNo; it
        /// must be 0, 1 or 2 because it indexes select_display_str.
        /// </summary>
        public static string comboBoxSelectNo_Text = "";
        /// <summary>
        /// Repeat count text; the add and change handlers accept 1..256 and fall back to 1
        /// otherwise.
        /// </summary>
        public static string textBox_quant = "";
        public static string textBox_initial_value = "";
        private static string textBoxDisplayText = "";
        /// <summary>
        /// Display lines of the current slot, kept in the same order and count as
        /// sort_list[comboBoxSelectNo] so that one index addresses both; -1 in
        /// listBoxLeft_SelectedIndex means no line is selected.
        /// </summary>
        public static ArrayList listBoxLeft = new ArrayList();
        public static int listBoxLeft_SelectedIndex = 0;
        /// <summary>
        /// Titles of the command table in table order, so listBoxRight_SelectedIndex doubles as the
        /// command number passed to edit_add.
        /// </summary>
        public static ArrayList listBoxRight = new ArrayList();
        public static int listBoxRight_SelectedIndex = 0;

        /// <summary>
        /// Printer endpoint used by buttonOK_Click; StandaloneModeMacro_Load resets both fields to
        /// these starting values.
        /// </summary>
        public static string ipaddress_str = "192.168.4.1";
        public static int port_no = 9100;

        /// <summary>
        /// Command numbers, as indices into the command table, whose entries carry a string after
        /// their byte parameters.
        /// </summary>
        public const int QR_CMD = 15;
        public const int STRVAL_CMD = 20;

        //------------------------------------------------------------------------------
        // リストへの追加
        //     パラメータ
        //         $1 // リストNo
        //         $2 // コマンドタイプ
        //         $3 // パラメータ配列
        //         $4 // 枚数
        //     戻り値
        //          なし
        //------------------------------------------------------------------------------
        public static void edit_add(int sel, int cmd_type, int[] para, int quant)
        {
            // Appends one command to slot sel with up to six byte parameters and a repeat count.
            // Only the first num parameters, as given by the command table, appear in the display
            // text, but all six are stored. A slot holds at most 30 commands.
            int i;
            int cmd_no;
            int num;
            string msg;

            cmd_no = cmd_type;
            num = GlobalData.StandaloneModeMacro[cmd_no].num;
            msg = GlobalData.StandaloneModeMacro[cmd_no].command;

            // Nothing is added once the slot holds 30 entries; the call is then silently
            // ignored.
            if (sort_list[sel].Count < DefineData.STANDARD_MODE_MAX_REGIST)
            {
                for (i = 0; i < 6; i++)
                {
                    if (num > i)
                    {
                        msg = msg + "," + para[i].ToString();
                    }
                }
                // Only the QR and string-variable commands append their data text; the others end
                // after the parameters.
                if (cmd_no == QR_CMD)
                {
                    msg = msg + "," + textBox_qrdata;
                }
                else if (cmd_no == STRVAL_CMD)
                {
                    msg = msg + "," + textBox_vrdata;
                }
                // Worked through: command text C with num 2, parameters 5 and 7 and quant 3 gives
                // the line C,5,7 x 3; a QR entry also gets its data text after the parameters,
                // even when that text is empty.
                msg = msg + " x " + quant.ToString();
                // リストを追加
                listBoxLeft.Add(msg);
                // データを追加
                if (cmd_no == QR_CMD)
                {
                    StructData._StdDocMacroDestList sort = new StructData._StdDocMacroDestList(cmd_no, num, para[0], para[1], para[2], para[3], para[4], para[5], textBox_qrdata, quant);
                    sort_list[sel].Add(sort);
                }
                else if (cmd_no == STRVAL_CMD)
                {
                    StructData._StdDocMacroDestList sort = new StructData._StdDocMacroDestList(cmd_no, num, para[0], para[1], para[2], para[3], para[4], para[5], textBox_vrdata, quant);
                    sort_list[sel].Add(sort);
                }
                else
                {
                    // Entries of other commands store an empty string, which view_screen and
                    // buttonOK_Click treat as no string.
                    StructData._StdDocMacroDestList sort = new StructData._StdDocMacroDestList(cmd_no, num, para[0], para[1], para[2], para[3], para[4], para[5], "", quant);
                    if (sort.src == cmd_no)
                    {
                        sort_list[sel].Add(sort);
                    }
                }
            }
        }

        //------------------------------------------------------------------------------
        // バイト数値の取得
        //     パラメータ
        //         $1 // 
        //     戻り値
        //         なし
        //------------------------------------------------------------------------------
        private static void get_param(ref int[] para)
        {
            // Each of the six fields goes through the same steps: empty text becomes 0, a parsed
            // value above 255 is capped at 255, and the field text is rewritten to the result, so
            // 300 becomes 255 and an empty field shows 0. Only the upper bound is applied. Text
            // that is not an integer makes int.Parse throw out of the method, leaving later fields
            // unparsed.
            if (textBox_param1 != "")
            {
                para[0] = int.Parse(textBox_param1);
                if (para[0] > 255)
                {
                    para[0] = 255;
                }
            }
            else
            {
                para[0] = 0;
            }
            textBox_param1 = para[0].ToString();

            if (textBox_param2 != "")
            {
                para[1] = int.Parse(textBox_param2);
                if (para[1] > 255)
                {
                    para[1] = 255;
                }
            }
            else
            {
                para[1] = 0;
            }
            textBox_param2 = para[1].ToString();

            if (textBox_param3 != "")
            {
                para[2] = int.Parse(textBox_param3);
                if (para[2] > 255)
                {
                    para[2] = 255;
                }
            }
            else
            {
                para[2] = 0;
            }
            textBox_param3 = para[2].ToString();

            if (textBox_param4 != "")
            {
                para[3] = int.Parse(textBox_param4);
                if (para[3] > 255)
                {
                    para[3] = 255;
                }
            }
            else
            {
                para[3] = 0;
            }
            textBox_param4 = para[3].ToString();

            if (textBox_param5 != "")
            {
                para[4] = int.Parse(textBox_param5);
                if (para[4] > 255)
                {
                    para[4] = 255;
                }
            }
            else
            {
                para[4] = 0;
            }
            textBox_param5 = para[4].ToString();

            if (textBox_param6 != "")
            {
                para[5] = int.Parse(textBox_param6);
                if (para[5] > 255)
                {
                    para[5] = 255;
                }
            }
            else
            {
                para[5] = 0;
            }
            textBox_param6 = para[5].ToString();
        }

        //------------------------------------------------------------------------------
        // パラメータ欄の更新
        //     パラメータ
        //         $1 // コマンドタイプ
        //         $2 // 呼び出し元 true .. RightView / false .. LeftView
        //     戻り値
        //         なし
        //------------------------------------------------------------------------------
        private static void param_view_update(int cmd_type, bool select)
        {
            // Loads the parameter fields from one of two sources: with select true, the default
            // parameters of the command table entry picked in listBoxRight; with select false, the
            // stored entry picked in listBoxLeft. Fields past the command's num are cleared, and
            // the data text is filled only for QR_CMD and STRVAL_CMD. In the true branch cmd_type
            // decides the data field, so callers pass the right list index; the false branch
            // ignores it and uses the entry's own src.
            int index;
            int num;

            if (select == true)
            {
                index = listBoxRight_SelectedIndex;
                num = GlobalData.StandaloneModeMacro[index].num;
                if (num > 0)
                {
                    textBox_param1 = GlobalData.StandaloneModeMacro[index].parameter[0].ToString();
                }
                else
                {
                    textBox_param1 = "";
                }
                if (num > 1)
                {
                    textBox_param2 = GlobalData.StandaloneModeMacro[index].parameter[1].ToString();
                }
                else
                {
                    textBox_param2 = "";
                }
                if (num > 2)
                {
                    textBox_param3 = GlobalData.StandaloneModeMacro[index].parameter[2].ToString();
                }
                else
                {
                    textBox_param3 = "";
                }
                if (num > 3)
                {
                    textBox_param4 = GlobalData.StandaloneModeMacro[index].parameter[3].ToString();
                }
                else
                {
                    textBox_param4 = "";
                }
                if (num > 4)
                {
                    textBox_param5 = GlobalData.StandaloneModeMacro[index].parameter[4].ToString();
                }
                else
                {
                    textBox_param5 = "";
                }
                if (num > 5)
                {
                    textBox_param6 = GlobalData.StandaloneModeMacro[index].parameter[5].ToString();
                }
                else
                {
                    textBox_param6 = "";
                }
                if (cmd_type == QR_CMD)
                {
                    textBox_qrdata = GlobalData.StandaloneModeMacro[index].str;
                }
                else if (cmd_type == STRVAL_CMD)
                {
                    textBox_vrdata = GlobalData.StandaloneModeMacro[index].str;
                }
            }
            else
            {
                int sel;
                int index2;

                sel = comboBoxSelectNo;
                index2 = listBoxLeft_SelectedIndex;

                // With no left selection (-1) the fields keep their current values.
                if (listBoxLeft_SelectedIndex != -1)
                {
                    StructData._StdDocMacroDestList sort = (StructData._StdDocMacroDestList)sort_list[sel][index2];
                    num = sort.num;
                    index = sort.src;
                    if (num > 0)
                    {
                        textBox_param1 = sort.parameter[0].ToString();
                    }
                    else
                    {
                        textBox_param1 = "";
                    }
                    if (num > 1)
                    {
                        textBox_param2 = sort.parameter[1].ToString();
                    }
                    else
                    {
                        textBox_param2 = "";
                    }
                    if (num > 2)
                    {
                        textBox_param3 = sort.parameter[2].ToString();
                    }
                    else
                    {
                        textBox_param3 = "";
                    }
                    if (num > 3)
                    {
                        textBox_param4 = sort.parameter[3].ToString();
                    }
                    else
                    {
                        textBox_param4 = "";
                    }
                    if (num > 4)
                    {
                        textBox_param5 = sort.parameter[4].ToString();
                    }
                    else
                    {
                        textBox_param5 = "";
                    }
                    if (num > 5)
                    {
                        textBox_param6 = sort.parameter[5].ToString();
                    }
                    else
                    {
                        textBox_param6 = "";
                    }
                    if (index == QR_CMD)
                    {
                        textBox_qrdata = sort.str;
                    }
                    else if (index == STRVAL_CMD)
                    {
                        textBox_vrdata = sort.str;
                    }

                    // Cleared so the right-list handler, reacting to the selection moved on the
                    // next line, keeps these values; the quantity field then shows the entry's
                    // count.
                    param_change_flag = false;
                    listBoxRight_SelectedIndex = index;
                    textBox_quant = sort.quant.ToString();
                }
            }
        }

        //------------------------------------------------------------------------------
        // 画面の表示
        //     パラメータ
        //         なし.
        //     戻り値
        //         なし
        //------------------------------------------------------------------------------
        private static void view_screen()
        {
            int i, j;
            int num;
            string msg;
            StructData._StdDocMacroDestList sort;

            // Rebuilds listBoxLeft from the chosen slot in entry order, in the same C,p1,...,pn x
            // quant form as edit_add. Unlike edit_add and the change handler, it appends the data
            // text only when it is non-empty, so a QR entry with empty data shows as C,1,2 x 1
            // here but as C,1,2, x 1 right after it was added.
            int sel = comboBoxSelectNo;
            if (sel != -1)
            {
                listBoxLeft.Clear();
                // The display text field follows the chosen slot as well as the list.
                textBoxDisplayText = select_display_str[sel];
                for (j = 0; j < sort_list[sel].Count; j++)
                {
                    sort = (StructData._StdDocMacroDestList)sort_list[sel][j];
                    msg = GlobalData.StandaloneModeMacro[sort.src].command;
                    num = sort.num;
                    for (i = 0; i < num; i++)
                    {
                        msg = msg + "," + sort.parameter[i].ToString();
                    }
                    if (sort.str != null && sort.str != "")
                    {
                        msg = msg + "," + sort.str;
                    }
                    msg = msg + " x " + sort.quant.ToString();
                    listBoxLeft.Add(msg);
                }
            }
        }

        //------------------------------------------------------------------------------
        // 初期化
        //     パラメータ
        //         なし.
        //     戻り値
        //         なし
        //------------------------------------------------------------------------------
        public static void init()
        {
            // The slot array starts with three null elements, so this must run before any method
            // that indexes sort_list; it gives each slot an empty list and a blank display string.
            for (int i = 0; i < 3; i++)
            {
                select_display_str[i] = "";
                sort_list[i] = new ArrayList();
            }
        }

        public static bool buttonOK_Click() // CmdOK
        {
            // Encodes the slot named by comboBoxSelectNo_Text and sends it to the printer as macro
            // number slot+1, and returns whether the printer took it. Each entry is written quant
            // times as its hex code bytes, then its num parameter bytes, then any string bytes.
            // The buffer starts at 2048 bytes and grows to hold each entry, and m is the length
            // sent.
            int i, j, k, m;
            byte[] databuf = new byte[2048];
            int num;
            byte[] str_bytes = null;

            // num is the slot index parsed from the combo text, and a non-integer throws here; the
            // same value later supplies the extra byte after code 1C2F and, plus one, the macro
            // number.
            num = int.Parse(comboBoxSelectNo_Text);
            int sel = num;

            textBoxDisplayText = select_display_str[num];
            m = 0;
            for (i = 0; i < sort_list[sel].Count; i++)
            {
                StructData._StdDocMacroDestList sort = (StructData._StdDocMacroDestList)sort_list[sel][i];
                string code = GlobalData.StandaloneModeMacro[sort.src].code;
                if (sort.str != null && sort.str != "")
                {
                    // str_bytes is set only for entries with a string and is never reset, but it is
                    // read only under the same non-empty check, so a stale value is not written.
                    str_bytes = Encoding.ASCII.GetBytes(sort.str);
                }
                // Grows the buffer before each entry so all quant repetitions fit: per repetition,
                // code.Length / 2 code bytes, 4 spare bytes (enough for the 1C2F byte or the QR
                // framing of two leading zeros and one trailing zero), num parameter bytes and the
                // string, whose ASCII byte count equals its length. For code 1C2F, num 1, no
                // string and quant 3 that is 3 × (2 + 4 + 1) = 21 bytes past m. Math.Max keeps it
                // from shrinking, and Array.Resize keeps the bytes already written.
                Array.Resize(ref databuf, Math.Max(databuf.Length, m + sort.quant * (code.Length / 2 + 4 + sort.num + (sort.str ?? "").Length)));
                for (k = 0; k < sort.quant; k++)
                {
                    for (j = 0; j < code.Length; j += 2)
                    {
                        string code_byte = code.Substring(j, 2);
                        // Each pair of hex digits becomes one byte, so 1C gives 28 and 2F gives
                        // 47; the code string must have even length for Substring to succeed.
                        databuf[m++] = (byte)int.Parse(code_byte, System.Globalization.NumberStyles.HexNumber);
                    }
                    if (code == "1C2F") // マクロ再生コマンドは枚数情報もUSB版に合わせる
                    {
                        // The extra byte comes from num, the slot index: slots 0 and 1 write 0 and
                        // 1, slot 2 writes 3.
                        if (num < 2)
                        {
                            databuf[m++] = (byte)num;
                        }
                        else
                        {
                            databuf[m++] = 3;
                        }
                    }
                    for (j = 0; j < sort.num; j++)
                    {
                        databuf[m++] = (byte)sort.parameter[j];
                    }
                    if (sort.str != null && sort.str != "")
                    {
                        // QR data is written as two zero bytes, the ASCII text and a closing zero;
                        // string-variable data has no leading zeros, only the closing zero.
                        // Encoding.ASCII turns any non-ASCII character into a question mark.
                        if (sort.src == QR_CMD) // QRコマンド.
                        {
                            if (str_bytes != null)
                            {
                                databuf[m++] = 0;
                                databuf[m++] = 0;

                                for (j = 0; j < str_bytes.Length; j++)
                                {
                                    databuf[m++] = str_bytes[j];
                                }
                                databuf[m++] = 0;
                            }
                        }
                        else if (sort.src == STRVAL_CMD) // 文字列変数コマンド.
                        {
                            if (str_bytes != null)
                            {
                                for (j = 0; j < str_bytes.Length; j++)
                                {
                                    databuf[m++] = str_bytes[j];
                                }
                                databuf[m++] = 0;
                            }
                        }
                    }
                }
            }
            // Only the first m bytes of databuf are meaningful, as the buffer may be longer; slot
            // 0 goes out as macro 1.
            return PrintData.SendStandaloneModeMacroToPrinter(ipaddress_str, port_no, num + 1, textBoxDisplayText, textBox_initial_value, databuf, m);
        }

        //------------------------------------------------------------------------------
        // buttonStartAdd_Click                           ShortSample-LDT (4-8)
        // buttonStartAdd click イベント処理              Longsample-XXXX (4-16)
        //------------------------------------------------------------------------------
        private static void buttonStartAdd_Click(object sender, EventArgs e) // CmdAdd
        {
            int num;
            int[] para = new int[6];
            int sel = comboBoxSelectNo;

            // A quantity that fails to parse or lies outside 1..256 becomes 1 and the field is
            // rewritten, so 0 and abc both end as 1 while 256 is kept. The parameters are then
            // normalized by get_param and the entry appended to the current slot under the command
            // selected in listBoxRight.
            try
            {
                num = int.Parse(textBox_quant);
                if (num < 1 || num > 256)
                {
                    num = 1;
                }
            }
            catch
            {
                num = 1;
            }
            textBox_quant = num.ToString();

            get_param(ref para);
            edit_add(sel, listBoxRight_SelectedIndex, para, num);
        }

        //------------------------------------------------------------------------------
        // buttonStartChg_Click                           ShortSample-LDT (4-9)
        // buttonStartChg click イベント処理              Longsample-XXXX (4-17)
        //------------------------------------------------------------------------------
        private static void buttonStartChg_Click(object sender, EventArgs e) // CmdMod
        {
            // Replaces the selected entry with the current field values and keeps its command and
            // parameter count. Unlike the add path, bad quantity text throws here; a count outside
            // 1..256 falls back to 1 as there.
            int i;
            int sel = comboBoxSelectNo;
            string msg;
            string str = "";

            if (listBoxLeft_SelectedIndex != -1)
            {
                int[] para = new int[6];
                int index = listBoxLeft_SelectedIndex;
                int num = int.Parse(textBox_quant);
                if (num < 1 || num > 256)
                {
                    num = 1;
                }
                StructData._StdDocMacroDestList sort = (StructData._StdDocMacroDestList)sort_list[sel][index];
                StructData._StdDocMacroDestList sort2 = new StructData._StdDocMacroDestList();
                get_param(ref para);
                msg = GlobalData.StandaloneModeMacro[sort.src].command;
                // Only QR and string-variable entries take data text; for others str stays empty,
                // which later readers treat as no string.
                if (sort.src == QR_CMD)
                {
                    str = textBox_qrdata;
                }
                else if (sort.src == STRVAL_CMD)
                {
                    str = textBox_vrdata;
                }
                for (i = 0; i < 6; i++)
                {
                    if (i < sort.num)
                    {
                        msg = msg + "," + para[i].ToString();
                    }
                }
                if (sort.src == QR_CMD || sort.src == STRVAL_CMD)
                {
                    msg = msg + "," + str;
                }
                msg = msg + " x " + num.ToString();
                param_change_flag = false;
                listBoxLeft[index] = msg;
                param_change_flag = true;
                sort2.num = sort.num;
                sort2.src = sort.src;
                // para is a new array on each call, so the stored entry shares its parameter array
                // with no other entry.
                sort2.parameter = para;
                sort2.str = str;
                sort2.quant = num;
                sort_list[sel][index] = sort2;
                // Refreshes the fields from the stored entry; param_view_update leaves the flag
                // false, and the next line sets it back so that the next right-list selection
                // change does reload table defaults.
                param_view_update(listBoxLeft_SelectedIndex, false);
                param_change_flag = true;
            }
        }

        //------------------------------------------------------------------------------
        // buttonStartDel_Click                            ShortSample-LDT (4-10)
        // buttonStartDel click イベント処理               Longsample-XXXX (4-18)
        //------------------------------------------------------------------------------
        private static void buttonStartDel_Click(object sender, EventArgs e) // CmdDel
        {
            int sel = comboBoxSelectNo;

            // The line and the entry are removed at the same index so the display list and the
            // slot stay aligned.
            if (listBoxLeft_SelectedIndex != -1)
            {
                int index = listBoxLeft_SelectedIndex;
                listBoxLeft.RemoveAt(index);
                sort_list[sel].RemoveAt(index);
                // As in a list box, nothing is selected once the selected line is gone.
                listBoxLeft_SelectedIndex = -1;
            }
        }

        //------------------------------------------------------------------------------
        // buttonStartUp_Click                              ShortSample-LDT (4-11)
        // buttonStartUp click イベント処理                 Longsample-XXXX (4-19)
        //------------------------------------------------------------------------------
        private static void buttonStartUp_Click(object sender, EventArgs e) // CmdUp
        {
            int index1 = listBoxLeft_SelectedIndex;
            int sel = comboBoxSelectNo;

            // Nothing moves for the first line (0) or no selection (-1); otherwise the line and
            // the slot entry swap with their predecessors and the selection follows, so a
            // selection at 2 swaps with 1 and becomes 1.
            if (index1 > 0)
            {
                int index2 = index1 - 1;
                object Temp;

                Temp = listBoxLeft[index2];
                listBoxLeft[index2] = listBoxLeft[index1];
                listBoxLeft[index1] = Temp;
                listBoxLeft_SelectedIndex = index2;

                Temp = sort_list[sel][index2];
                sort_list[sel][index2] = sort_list[sel][index1];
                sort_list[sel][index1] = Temp;
            }
        }

        //------------------------------------------------------------------------------
        // buttonStartDown_Click                      ShortSample-LDT (4-12)
        // buttonStartDown click イベント処理         Longsample-XXXX (4-20)
        //------------------------------------------------------------------------------
        private static void buttonStartDown_Click(object sender, EventArgs e) // CmdDown
        {
            int index1 = listBoxLeft_SelectedIndex;
            int sel = comboBoxSelectNo;

            object Temp;

            // Excludes no selection and the last line; the bound uses listBoxLeft.Count, which
            // equals the slot's count while both lists stay aligned.
            if (index1 > -1 && index1 < listBoxLeft.Count - 1)
            {
                int index2 = index1 + 1;

                Temp = listBoxLeft[index2];
                listBoxLeft[index2] = listBoxLeft[index1];
                listBoxLeft[index1] = Temp;
                listBoxLeft_SelectedIndex = index2;

                Temp = sort_list[sel][index2];
                sort_list[sel][index2] = sort_list[sel][index1];
                sort_list[sel][index1] = Temp;
            }
        }

        //------------------------------------------------------------------------------
        // comboBoxSelectNo_SelectedIndexChanged            ShortSample-LDT (4-13)
        // comboBoxMacroNo change コントロールイベント処理  Longsample-XXXX (4-21)
        //------------------------------------------------------------------------------
        private static void comboBoxSelectNo_SelectedIndexChanged(object sender, EventArgs e) // CmdMacroNoChange
        {
            // Only the display list and text change; the parameter fields keep whatever they held.
            view_screen();
        }

        //------------------------------------------------------------------------------
        // StandaloneModeMacro_Load(initMacroDialog)        ShortSample-LDT (4-14)
        // StandaloneModeMacro Form Load イベント処理       Longsample-XXXX (4-22)
        //------------------------------------------------------------------------------
        private static void StandaloneModeMacro_Load(object sender, EventArgs e) // initMacroDialog
        {
            int i;
            string initial_str = "";

            // Resets the endpoint and fills the right list with command titles, from the Japanese
            // table when SelectLang is ja-JP and otherwise from the English table at the same
            // index, which therefore needs at least as many entries as the Japanese one.
            ipaddress_str = "192.168.4.1";
            port_no = 9100;
            textBoxDisplayText = "";
            listBoxRight.Clear();
            for (i = 0; i < GlobalData.StandaloneModeMacro.Length; i++)
            {
                if (GlobalData.SelectLang == "ja-JP")
                {
                    listBoxRight.Add(GlobalData.StandaloneModeMacro[i].title);
                }
                else
                {
                    listBoxRight.Add(GlobalData.StandaloneModeMacro_eng[i].title);
                }
            }
            listBoxRight_SelectedIndex = 0;
            comboBoxSelectNo = 0;
            // If the load returns false, the initial value and listBoxLeft are left as they were,
            // though both selections have already been reset to 0.
            if (FileData.StandaloneMacroFileLoad(DefineData.STANDALONE_MACRO_NAME, ref sort_list, ref select_display_str, ref initial_str))
            {
                textBox_initial_value = initial_str;
                comboBoxSelectNo = 0;
                view_screen();
            }
        }

        //------------------------------------------------------------------------------
        // listBoxStartRight_SelectedIndexChanged                   ShortSample-LDT (4-15)
        // listBoxRight SelectedIndexChange コントロールイベント処理  Longsample-XXXX (4-23)
        //------------------------------------------------------------------------------
        private static void listBoxStartRight_SelectedIndexChanged(object sender, EventArgs e) // func_read_quant
        {
            // A cleared flag suppresses one refresh only; it is set again whatever the outcome.
            if (param_change_flag)
            {
                param_view_update(listBoxRight_SelectedIndex, true);
            }
            param_change_flag = true;
        }

        //------------------------------------------------------------------------------
        // listBoxStartLeft_SelectedIndexChanged                     ShortSample-LDT (4-16)
        // listBoxLeft SelectedIndexChange コントロールイベント処理    Longsample-XXXX (4-24)
        //------------------------------------------------------------------------------
        private static void listBoxStartLeft_SelectedIndexChanged(object sender, EventArgs e) // changelist_left
        {
            // Same rule as the right list; a left selection change loads the stored entry's
            // values, including moving the right list to its command.
            if (param_change_flag)
            {
                param_view_update(listBoxLeft_SelectedIndex, false);
            }
            param_change_flag = true;
        }

        //------------------------------------------------------------------------------
        // SAVE クリックによるファイル保存処理       ShortSample-LDT (4-17)
        //------------------------------------------------------------------------------
        private static void buttonSAVE_Click(object sender, EventArgs e) // CmdSAVE
        {
            string initial_str = textBox_initial_value;

            // Writes all three slots, their display strings and the initial value, not just the
            // slot on screen.
            FileData.StandaloneMacroFileSave(DefineData.STANDALONE_MACRO_NAME, sort_list, select_display_str, initial_str);
        }

        //------------------------------------------------------------------------------
        // LOAD クリックによるファイル読込処理       ShortSample-LDT (4-18)
        //------------------------------------------------------------------------------
        private static void buttonLOAD_Click(object sender, EventArgs e) // CmdLOAD
        {
            string initial_str = "";

            // Same reload as at form load, except the endpoint and the right list are left alone;
            // on success the view returns to slot 0.
            if (FileData.StandaloneMacroFileLoad(DefineData.STANDALONE_MACRO_NAME, ref sort_list, ref select_display_str, ref initial_str))
            {
                textBox_initial_value = initial_str;
                comboBoxSelectNo = 0;
                view_screen();
            }
        }
    }
}
