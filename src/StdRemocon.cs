/*
 * Keeps the settings read from the INI file in static arrays: selector buttons, channel and
 * external-input commands, the COM port and seventeen key bindings. ReadIniFile fills them in one
 * pass. The set methods update an entry and, when writeIni is true, write it back under the
 * matching key, so reading and writing use the same key names. getKeyCommand maps a key
 * combination from the keyboard hook to a binding index. Functions and NameCommand fill ComboBoxes
 * from tab-separated name and command values.
 */
using System;
using System.Windows.Forms;
using System.Text;

namespace AquosRemocon
{
    enum KeyMode
    {
        KeyThrow,		// キー入力を破棄
        KeyDirect,		// キー入力を、このプログラムで処理する
        KeyToWindow,	// キー入力を、ウィンドウプロシージャへ解放
    }

    static class StdRemocon
    {
        private class InfSelButton
        {
            public string sName;
            public bool bActive;
        }

        private class InfCmdButton
        {
            public string sName;
            public string sCmd;
        }

        private class InfKey
        {
            public int[] kKey=new int[4];// {Shift,Alt,Control,KeyCode}
        }

        // INIファイルから読込んだデータの保存領域
        private static InfSelButton[] btSel = new InfSelButton[General.constSelNum];
        /// <summary>
        /// A flat array of constSelNum groups of constChNum channels; an entry's index is sel *
        /// constChNum + ch.
        /// </summary>
        private static InfCmdButton[] btChannel = new InfCmdButton[General.constChSelNum];
        private static InfCmdButton[] btExt = new InfCmdButton[General.constExtNum];
        private static InfKey[] infkey=new InfKey[General.constKeyNum];
        public static string sCOM;
        /// <summary>
        /// Starts as KeyDirect until something assigns another mode.
        /// </summary>
        public static KeyMode kMode = KeyMode.KeyDirect;

        //コンストラクタ
        static StdRemocon()
        {
            // Every element is created here, so the set and get methods and iniRead can use any
            // index in range without a null check.
            int i;
            for (i = 0; i < General.constSelNum; i++)
            {
                btSel[i] = new InfSelButton();
            }
            for (i = 0; i < General.constChSelNum; i++)
            {
                btChannel[i] = new InfCmdButton();
            }
            for (i = 0; i < General.constExtNum; i++)
            {
                btExt[i] = new InfCmdButton();
            }
            for (i = 0; i < General.constKeyNum; i++)
            {
                infkey[i] = new InfKey();
            }
        }

        // 設定・取得メソッド定義

        public static void setSel(int num, string name, bool active, bool writeIni)
        {
            // 切替
            btSel[num].sName = name;
            btSel[num].bActive = active;

            if (writeIni)
            {
                string sKey, sData;
                // Keys are numbered from 1: num 0 writes "SEL1" with data such as "name\tTrue".
                sKey = string.Format("{0}{1}", General.keySel, num + 1);
                sData = string.Format("{0}\t{1}", name, active.ToString());
                General.WritePrivateProfileString(General.secGeneral, sKey, sData, General.sIniFile);
            }
        }
        public static string getSelName(int num)
        {
            return btSel[num].sName;
        }
        public static bool getSelActive(int num)
        {
            return btSel[num].bActive;
        }

        public static void setChannel(int sel, int ch, string name, string cmd, bool writeIni)
        {
            // CS,BS
            btChannel[sel * General.constChNum + ch].sName = name;
            btChannel[sel * General.constChNum + ch].sCmd = cmd;

            if (writeIni)
            {
                string sKey, sData;
                // sel 2 and ch 3 give index 27 and key "CH28"; the two-digit format matches the
                // "00" form iniRead uses.
                sKey = string.Format("{0}{1:00}", General.keyCh, sel * General.constChNum + ch + 1);
                sData = string.Format("{0}\t{1}", name, cmd.Trim());
                General.WritePrivateProfileString(General.secGeneral, sKey, sData, General.sIniFile);
            }
        }
        public static string getChannelName(int sel, int ch)
        {
            return btChannel[sel * General.constChNum + ch].sName;
        }
        public static string getChannelCmd(int sel, int ch)
        {
            return btChannel[sel * General.constChNum + ch].sCmd;
        }

        public static void setExt(int num, string name, string cmd, bool writeIni)
        {
            // 外部入力
            btExt[num].sName = name;
            btExt[num].sCmd = cmd;

            if (writeIni)
            {
                string sKey, sData;
                // num 0 writes "EXT01"; the command is trimmed before saving but kept untrimmed in
                // memory.
                sKey = string.Format("{0}{1:00}", General.keyExt, num + 1);
                sData = string.Format("{0}\t{1}", name, cmd.Trim());
                General.WritePrivateProfileString(General.secGeneral, sKey, sData, General.sIniFile);
            }
        }
        public static string getExtName(int num)
        {
            return btExt[num].sName;
        }
        public static string getExtCmd(int num)
        {
            return btExt[num].sCmd;
        }

        public static void setCOM(string com)
        {
            sCOM = com;
            // Unlike the other setters, this one always writes to the INI file.
            General.WritePrivateProfileString(General.secGeneral, "COM", com, General.sIniFile);
        }

        // キーコードは、Window のキーコードです
        public static void getKeyCode(int num, out int kShift, out int kAlt, out int kControl, out int kCode)
        {
            // Slots 0 to 3 of kKey hold Shift, Alt, Control and the key code.
            kShift = infkey[num].kKey[0];
            kAlt = infkey[num].kKey[1];
            kControl = infkey[num].kKey[2];
            kCode = infkey[num].kKey[3];
        }
        public static void setKeyCode(int num, int[] kKey, bool writeIni)
        {
            string sKey, sData;
            sKey = string.Format("KEY{0:00}", num + 1);
            sData = string.Format("{0}\t{1}\t{2}\t{3}", kKey[0], kKey[1], kKey[2], kKey[3]);
            // Copies the four values, so later changes to the caller's array do not affect the
            // stored binding.
            infkey[num].kKey[0] = kKey[0];
            infkey[num].kKey[1] = kKey[1];
            infkey[num].kKey[2] = kKey[2];
            infkey[num].kKey[3] = kKey[3];

            if (writeIni)
            {
                General.WritePrivateProfileString(General.secGeneral, sKey, sData, General.sIniFile);
            }
        }
        // 一致する場合、コマンド番号を返す
        // 一致しない場合は-1
        public static int getKeyCommand(int kShift, int kAlt, int kControl, int kCode)
        {
            // Returns the lowest-numbered binding whose four codes all match, or -1 when none do.
            for (int i = 0; i < General.constKeyNum; i++)
            {
                if (infkey[i].kKey[0] == kShift && infkey[i].kKey[1] == kAlt && infkey[i].kKey[2] == kControl && infkey[i].kKey[3] == kCode)
                {
                    return i;
                }
            }
            return -1;
        }

        // iniファイルへの読書きメソッド

        // 切替用
        private static void iniRead(ref InfSelButton[] obj, int num, string sec, string key, string defName, bool defSel)
        {
            int i;
            StringBuilder sb = new StringBuilder(1024);

            for (i = 0; i < num; i++)
            {
                string[] sArray;
                // A missing key yields defName, so an unset selector takes that default name and
                // is active.
                General.GetPrivateProfileString(sec, key + (i + 1).ToString(), defName, sb, (uint)sb.Capacity, General.sIniFile);
                sArray = sb.ToString().Split('\t');
                obj[i].sName = sArray[0];
                if (sArray.Length > 1)
                {
                    // An empty second field counts as active; any other text goes to bool.Parse,
                    // which accepts only true or false in any letter case and throws otherwise.
                    obj[i].bActive = sArray[1].Length == 0 ? true : bool.Parse(sArray[1]);
                }
                else
                {
                    obj[i].bActive = true;
                }
            }
        }

        // チャンネル用
        private static void iniRead(ref InfCmdButton[] obj, int num, string sec, string key, string keyForm)
        {
            int i;
            StringBuilder sb = new StringBuilder(1024);

            for (i = 0; i < num; i++)
            {
                string[] sArray;
                // keyForm "00" builds keys "CH01", "CH02" and so on, matching the setters.
                General.GetPrivateProfileString(sec, key + (i + 1).ToString(keyForm), "", sb, (uint)sb.Capacity, General.sIniFile);
                sArray = sb.ToString().Split('\t');
                obj[i].sName = sArray[0];
                if (sArray.Length > 1)
                {
                    // A missing or empty command field leaves sCmd as an empty string, never null.
                    obj[i].sCmd = sArray[1].Length == 0 ? "" : sArray[1];
                }
                else
                {
                    obj[i].sCmd = "";
                }
            }
        }

        public static void ReadIniFile()
        {
            // Loads every stored setting; the get methods return INI values only after this has
            // run.
            iniRead(ref btSel, General.constSelNum, General.secGeneral, General.keySel, "切替", true);
            iniRead(ref btChannel, General.constChSelNum, General.secGeneral, General.keyCh, "00");
            iniRead(ref btExt, General.constExtNum, General.secGeneral, General.keyExt, "00");
            
            StringBuilder sb = new StringBuilder(1024);
            General.GetPrivateProfileString(General.secGeneral, "COM", "", sb, (uint)sb.Capacity, General.sIniFile);
            // An absent COM key yields the empty default, and sCOM is then "".
            if (sb.Length > 0)
            {
                sCOM = sb.ToString();
            }
            else
            {
                sCOM = "";
            }

            // キーコード格納用
            // ※文字列は たとえば "000\t000\t000\t000" (コントロールキーの値 '\t' キーコード)	の 17個
            for (int i = 0; i < General.constKeyNum; i++)
            {
                // sb is reused, and each call replaces its contents with the new value.
                General.GetPrivateProfileString(General.secGeneral, "KEY" + (i + 1).ToString("00"), "", sb, (uint)sb.Capacity, General.sIniFile);
                string[] sArray = sb.ToString().Split('\t');
                for (int k = 0; k < 4; k++)
                {
                    // A field missing from a short value leaves that slot's earlier value, and a
                    // field that is not a number becomes 0 through TryParse; an absent key gives
                    // "" and so zeroes only the first slot.
                    if (sArray.Length > k)
                    {
                        int.TryParse(sArray[k], out infkey[i].kKey[k]);
                    }
                }
            }
        }
    }


    // 各 ComboBox の ITEM生成
    static class Functions
    {
        /// <summary>
        /// Clears the ComboBox, then reads key1, key2 and onward in keyForm format until the first
        /// missing or empty value, so entries after a gap are never loaded.
        /// </summary>
        public static void SetIniToCombo(ComboBox obj, string key, string keyForm)
        {
            int i = 0;
            StringBuilder sb = new StringBuilder(1024);
            obj.Items.Clear();
            do {
                i = i + 1;
                General.GetPrivateProfileString(General.secGeneral, key + i.ToString(keyForm), "", sb, (uint)sb.Capacity, General.sIniFile);
                if (sb.Length > 0)
                {
                    // Each value is split by NameCommand as "name\tcommand".
                    obj.Items.Add(new NameCommand(sb.ToString()));
                }
            }
            while (sb.Length > 0);
        }
    }

    class NameCommand
    {
        public string sName;
        public string sCommand;
		
        public NameCommand(string param)
        {
            String[] sList=param.Split('\t');
            // Exactly two tab-separated fields are required; any other count gives an empty name
            // and an empty command.
            if (sList.Length == 2)
            {
                sName = sList[0];
                sCommand = sList[1];
            }
            else
            {
                sName = "";
                sCommand = "";
            }
        }

        public NameCommand(string name, string cmd)
        {
            sName = name;
            sCommand = cmd;
        }

        /// <summary>
        /// The ComboBox shows this text, so each item displays only its name.
        /// </summary>
        public override string ToString()
        {
            return sName;
        }
    }
}
