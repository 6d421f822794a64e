using System.Drawing;
using System.Windows.Forms;

namespace Calrebex.Controls
{
    /// <summary>
    /// Small modal dialog with a text, the caption as its title and one button that closes it with
    /// OK.
    /// </summary>
    public class CustomMessageBox : Form
    {
        public DialogResult Show(string text, string caption, string confirm)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 120);

            var label = new Label { Name = "lblText", Text = text, Location = new Point(12, 12), Size = new Size(296, 60) };
            var button = new Button { Name = "btnConfirm", Text = confirm, DialogResult = DialogResult.OK, Location = new Point(120, 80), Size = new Size(80, 28) };
            Controls.Add(label);
            Controls.Add(button);
            AcceptButton = button;
            return ShowDialog();
        }
    }
}
