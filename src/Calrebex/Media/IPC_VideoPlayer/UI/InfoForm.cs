using System.Windows.Forms;

namespace Calrebex.Media.IPC_VideoPlayer.UI
{
    /// <summary>
    /// MainForm keeps one of these; nothing shows it yet.
    /// </summary>
    public class InfoForm : Form
    {
    }
}
