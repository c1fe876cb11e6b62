/*
 * Starts the Windows Forms application: it requests per-monitor DPI awareness, enables visual
 * styles and GDI text rendering, then runs MainForm's message loop until that form closes. Three
 * static properties serve as process-wide shared slots for a copied gradation, copied items and a
 * default viewer screen.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.Remoting.Messaging;

namespace Magjector
{
    internal static class Program
    {
        private enum PROCESS_DPI_AWARENESS
        {
            Process_DPI_Unaware = 0,
            Process_System_DPI_Aware = 1,
            Process_Per_Monitor_DPI_Aware = 2
        }
        [System.Runtime.InteropServices.DllImport("Shcore.dll")]
        static extern bool SetProcessDpiAwareness(
            PROCESS_DPI_AWARENESS awareness);

        public static Gradation CopiedGradation
        {
            get;
            set;
        }
        public static CopiedItemsInfo CopiedItems
        {
            get;
            set;
        }
        public static Screen DefaultViewerScreen
        {
            get;
            set;
        }

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // Done first, before any window exists; if Shcore.dll can't be loaded, startup
                // goes on with the default DPI awareness.
                SetProcessDpiAwareness(PROCESS_DPI_AWARENESS.Process_Per_Monitor_DPI_Aware);
            }
            catch (System.DllNotFoundException)
            {
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new MainForm());
        }
    }
}
