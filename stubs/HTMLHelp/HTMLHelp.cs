// Stand-in for the Windows HTML Help viewer (hhctrl.ocx's HtmlHelp), which is not on this
// system: it shows which help file and context it was asked for.
using System.Windows.Forms;

namespace ElroRix
{
    public static class HTMLHelp
    {
        public static int HtmlHelp(int hwndCaller, string pszFile, uint uCommand, uint dwData)
        {
            MessageBox.Show("Help file: " + pszFile + "\r\nCommand: " + uCommand + "\r\nContext: " + dwData, "IXSATO Help");
            return 0;
        }
    }
}
