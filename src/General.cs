/*
 * Holds shared array sizes, INI section and key names, the INI file path, and the Win32
 * declarations used to read and write that file.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AquosRemocon
{
    class General
    {
        /// <summary>
        /// Number of selector groups; the channel buttons are stored constChNum per group.
        /// </summary>
        public const int constSelNum = 5;
        public const int constChNum = 12;
        /// <summary>
        /// The size of the btChannel array in StdRemocon.
        /// </summary>
        public const int constChSelNum = constSelNum * constChNum;// = 60
        public const int constExtNum = 30;
        public const int constKeyNum = 17;

        public static string secGeneral = "General";
        public static string secDigit = "DigitArea";
        public static string secBS = "BSChannel";
        public static string secCS = "CSChannel";
        public static string secCtrl = "CTRLCode";
        public static string keySel = "SEL";
        public static string keyCh = "CH";
        public static string keyExt = "EXT";
        /// <summary>
        /// The INI file is kept in the application's start-up folder.
        /// </summary>
        public static string sIniFile = Application.StartupPath + @"\AquosRemocon.ini";

        /// <summary>
        /// GetPrivateProfileString fills the StringBuilder with up to nSize characters and uses
        /// lpDefault when the key is missing.
        /// </summary>
        [DllImport("KERNEL32.DLL")]
        public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, System.Text.StringBuilder lpReturnedString, uint nSize, string lpFileName);

        [DllImport("KERNEL32.DLL")]
        public static extern uint GetPrivateProfileInt(string lpAppName, string lpKeyName, Int32 nDefault, string lpFileName);

        [DllImport("KERNEL32.DLL")]
        public static extern uint WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);
    }
}
