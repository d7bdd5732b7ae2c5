using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;
using System;
using System.Runtime.InteropServices;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
   internal static class modHook
    {

       #region Hookproc delegate
        public delegate int HookProc(int uMsg, int wParam, int lParam);
        #endregion 
        #region Global Variables 
        /// <summary>
        /// WH_CBT hook codes: HCBT_ACTIVATE fires just before a window such as a message box
        /// becomes active.
        /// </summary>
        const short WH_CBT = 5;
        const short IDOK = 1;
        const short IDCANCEL = 2;
        const short IDABORT = 3;
        const short IDRETRY = 4;
        const short IDIGNORE = 5;
        const short IDYES = 6;
        const short IDNO = 7;
        const short HCBT_CREATEWND = 3;
        const short HCBT_ACTIVATE = 5;

        static int ghHook;
        /// <summary>
        /// A field that keeps the hook callback alive while the hook is installed.
        /// </summary>
        private static HookProc myCallbackDelegate = null;

        #endregion  Global Variables 

        #region DLL IMPORT STATMENTS 
         /// <summary>
         /// This method is used to Message box hooking
         /// </summary>
         /// <param name="idHook"></param>
         /// <param name="lpfn"></param>
         /// <param name="hInstance"></param>
         /// <param name="threadId"></param>
         /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

         /// <summary>
         /// This method is used to Message box unhooking
         /// </summary>
         /// <param name="idHook"></param>
         /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool UnhookWindowsHookEx(int idHook);

         /// <summary>
         /// This method is used to Call next hook
         /// </summary>
         /// <param name="idHook"></param>
         /// <param name="nCode"></param>
         /// <param name="wParam"></param>
         /// <param name="lParam"></param>
         /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int CallNextHookEx(int idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImportAttribute("user32", EntryPoint = "SetDlgItemTextA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int SetDlgItemText(
            [InAttribute()] int hDlg,
            int nIDDlgItem,
            string lpString);

        [DllImportAttribute("user32", EntryPoint = "GetDlgItem", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetDlgItem(
            [InAttribute()] int hDlg,
            int nIDDlgItem);

        [DllImportAttribute("Kernel32.dll", EntryPoint = "GetLastError", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetLastError();

        #endregion DLL IMPORT STATMENTS 

        #region MSGBOX HOOK FUNCTIONALITY METHOD
        public static void MsgBoxHook()
        {

            // Hooks only the calling thread, so the message box must be shown on this same thread
            // after the call.
            myCallbackDelegate = new HookProc(CBTProc);
            ghHook = SetWindowsHookEx(WH_CBT, myCallbackDelegate, System.IntPtr.Zero, AppDomain.GetCurrentThreadId());


        }



        /// <summary>
        /// This method is used to Message box un hooking
        /// </summary>
        public static void MsgBoxUnHook()
        {
            // Removes the hook installed by MsgBoxHook.
            UnhookWindowsHookEx(ghHook);
            

        }


        /// <summary>
        /// This method is called while unhooking
        /// </summary>
        /// <param name="uMsg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        public static int CBTProcdefault(int uMsg, int wParam, int lParam)
        {

            // On activation, wParam holds the dialog handle; the Cancel button text is replaced
            // and the hook is removed so later windows are left alone.
            if (uMsg == HCBT_ACTIVATE)
            {
                // SetDlgItemTextA is the ANSI entry point, so characters outside the system code
                // page may not show correctly.
                SetDlgItemText(wParam, IDCANCEL,  StringResources.export_accessdenied_host);
                UnhookWindowsHookEx(ghHook);
            }

            // Returning 0 lets the window activate normally; CallNextHookEx is not called, so
            // other hooks in the chain are skipped.
            return 0;
        }

        /// <summary>
        /// This method is called while hooking
        /// </summary>
        /// <param name="uMsg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        public static int CBTProc(int uMsg, int wParam, int lParam)
        {

            if (uMsg == HCBT_ACTIVATE)
            {
                SetDlgItemText(wParam, IDCANCEL,  StringResources.export_accessdenied_host);
                UnhookWindowsHookEx(ghHook);
            }

           return 0;
        }
        #endregion MSGBOX HOOK FUNCTIONALITY METHOD
    }
}
