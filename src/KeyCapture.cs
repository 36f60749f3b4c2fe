/*
 * Installs a system-wide low-level keyboard hook and reports each new non-modifier key press to
 * Form1.KeyInput, together with the modifier keys currently held. Modifier state lives in static
 * fields that are set on key down and cleared on key up. kCode suppresses auto-repeat, so a held
 * key is reported once. StartHook installs the hook only when none is present, and EndHook removes
 * it only when one is. Every event is passed on through CallNextHookEx, so other programs still
 * receive it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AquosRemocon
{
    static class KeyCapture
    {
        private static IntPtr s_hook = IntPtr.Zero;
        /// <summary>
        /// Keeps the delegate passed to SetWindowsHookEx reachable; without this reference the
        /// garbage collector could free it while Windows still calls it.
        /// </summary>
        private static Native.LowLevelKeyboardProc s_proc;
        /// <summary>
        /// Each modifier field holds the virtual-key code of the key that set it, or 0 once
        /// released; these codes are passed to KeyInput unchanged.
        /// </summary>
        private static int kShift = 0;
        private static int kAlt = 0;
        private static int kControl = 0;
        /// <summary>
        /// Last non-modifier key reported; used to skip auto-repeated key downs.
        /// </summary>
        private static int kCode = 0;

        public static void StartHook()
        {
            // Calling StartHook again while hooked does nothing, so at most one hook is installed.
            if (s_hook == IntPtr.Zero)
            {
                s_proc = new Native.LowLevelKeyboardProc(LowLevelKeyboardProc);
                // A thread id of 0 with the module handle makes this a global hook covering every
                // thread on the desktop.
                s_hook = Native.SetWindowsHookEx(
                    Native.WH_KEYBOARD_LL,
                    s_proc,
                    Marshal.GetHINSTANCE(typeof(KeyCapture).Module),
                    0);
            }
        }

        public static void EndHook()
        {
            if (s_hook != IntPtr.Zero)
            {
                Native.UnhookWindowsHookEx(s_hook);
                // Reset so that a later StartHook can install the hook again.
                s_hook = IntPtr.Zero;
            }
        }

        // 低レベルキーボードイベントハンドラ
        private static IntPtr LowLevelKeyboardProc(
            int nCode, IntPtr wParam, ref Native.KBDLLHOOKSTRUCT lParam)
        {
            if (nCode == Native.HC_ACTION)//nCode<0は対処しない(MSDN参照)
            {
                // Key downs and key ups are also accepted as system key messages, which is how
                // keys pressed together with Alt arrive.
                int nEventID = wParam.ToInt32();
                
                if (nEventID == Native.WM_KEYDOWN || nEventID == Native.WM_SYSKEYDOWN)
                {
                    // キーが押された
                    switch (lParam.vkCode)
                    {
                        case (int)Keys.ShiftKey:
                        case (int)Keys.LShiftKey:
                        case (int)Keys.RShiftKey:
                        case (int)Keys.Shift:
                            kShift = lParam.vkCode;
                            break;
                        case (int)Keys.Menu:
                        case (int)Keys.LMenu:
                        case (int)Keys.RMenu:
                        case (int)Keys.Alt:
                            kAlt = lParam.vkCode;
                            break;
                        case (int)Keys.ControlKey:
                        case (int)Keys.LControlKey:
                        case (int)Keys.RControlKey:
                        case (int)Keys.Control:
                            kControl = lParam.vkCode;
                            break;
                        default:
                            // Holding "A" sends repeated key downs with code 65; the first sets
                            // kCode to 65 and calls KeyInput, and later ones stop here until key
                            // up resets kCode.
                            if (kCode == lParam.vkCode)
                            {
                                break;
                            }
                            kCode = lParam.vkCode;
                           	// Windows calls this hook on the thread that installed it, so KeyInput
                           	// runs on that thread.
                           	Form1.Form1Instance.KeyInput(kShift, kAlt, kControl, kCode);
                            break;
                    }
                }
                else if (nEventID == Native.WM_KEYUP || nEventID == Native.WM_SYSKEYUP)
                {
                    // キーが離された
                    switch (lParam.vkCode)
                    {
                        case (int)Keys.ShiftKey:
                        case (int)Keys.LShiftKey:
                        case (int)Keys.RShiftKey:
                        case (int)Keys.Shift:
                            // Cleared only if the released key is the one stored, so releasing
                            // right Shift while left Shift is recorded leaves kShift set.
                            if (kShift == lParam.vkCode)
                            {
                                kShift=0;
                            }
                            break;
                        // Keys.Alt is matched on key down but not here, so kAlt keeps
                        // that value after release.
                        case (int)Keys.Menu:
                        case (int)Keys.LMenu:
                        case (int)Keys.RMenu:
                            if (kAlt == lParam.vkCode)
                            {
                                kAlt = 0;
                            }
                            break;
                        case (int)Keys.ControlKey:
                        case (int)Keys.LControlKey:
                        case (int)Keys.RControlKey:
                        case (int)Keys.Control:
                            if (kControl == lParam.vkCode)
                            {
                                kControl = 0;
                            }
                            break;
                        default:
                            // Clearing kCode lets the same key be reported again on its next
                            // press.
                            if (kCode == lParam.vkCode)
                            {
                                kCode = 0;
                            }
                            break;
                    }
                }
            }
            // Returns the next hook's result for every event, so the program only observes keys
            // and never blocks them.
            return Native.CallNextHookEx(s_hook, nCode, wParam, ref lParam);
        }

        // ネイティブ関数
	    internal class Native // internalはnamespaceで指定しても必要
	    {
            /// <summary>
            /// WH_KEYBOARD_LL selects the low-level keyboard hook; HC_ACTION marks an event the
            /// hook should process.
            /// </summary>
            public const int WH_KEYBOARD_LL = 13;
            public const int HC_ACTION = 0;

            public const int WM_KEYDOWN = 0x0100;
            public const int WM_KEYUP = 0x0101;
            public const int WM_SYSKEYDOWN = 0x0104;
            public const int WM_SYSKEYUP = 0x0105;

            /// <summary>
            /// The sequential layout matches the Win32 KBDLLHOOKSTRUCT the hook receives.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public struct KBDLLHOOKSTRUCT
            {
                public int vkCode;
                public int scanCode;
                public int flags;
                public int time;
                public IntPtr dwExtraInfo;
            }

            /// <summary>
            /// Called by the system with the stdcall (CALLBACK) convention.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            public delegate IntPtr LowLevelKeyboardProc(
                int nCode, IntPtr wParam, ref KBDLLHOOKSTRUCT lParam);

            [DllImport("kernel32.dll")]
            public static extern IntPtr GetModuleHandle(string lpModuleName);

            [DllImport("user32.dll")]
            public static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn, IntPtr hMod, int dwThreadId);

            [DllImport("user32.dll")]
            public static extern IntPtr CallNextHookEx(IntPtr hHook, int nCode, IntPtr wParam, ref KBDLLHOOKSTRUCT lParam);

            [DllImport("user32.dll")]
            public static extern bool UnhookWindowsHookEx(IntPtr hHook);
        }
    }
}
