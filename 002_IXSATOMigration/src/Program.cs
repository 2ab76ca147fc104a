using System;
using System.Windows.Forms;

namespace IXSATO_Migration
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the Migration Tool.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Migrate());
        }
    }
}
