// Stand-in for the program's library screens: the dialog in which a library name is given.
using System.Windows.Forms;
using ATSIICore.Library;

namespace LibraryUI
{
    /// <summary>
    /// A dialog holding a name control, titled with the control's title.
    /// </summary>
    public class FrmChangeName : Form
    {
        private readonly INameUserControl m_nameUserControl;

        public FrmChangeName(INameUserControl nameUserControl)
        {
            m_nameUserControl = nameUserControl;
            Control control = (Control)nameUserControl;
            Text = control.Text;
            ClientSize = control.Size;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(control);
        }

        public INameUserControl NameUserControl
        {
            get { return m_nameUserControl; }
        }
    }
}
