using System.Windows.Forms;

namespace TalvoZo
{
    /// <summary>
    /// Message boxes shown over the utility's windows.
    /// </summary>
    static class MessageBoxEx
    {
        public static DialogResult Show(string sText)
        {
            return MessageBox.Show(sText, "QL-111 Maintenance Utility");
        }

        /// <param name="owner">The window the box belongs to; may be null.</param>
        public static DialogResult Show(IWin32Window owner, string sText, string sCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, sText, sCaption, buttons, icon);
        }
    }
}
