// Stand-in for the program's library screens: the name control and the factory of dialog parts.
using System.Drawing;
using System.Windows.Forms;

namespace ATSIICore.Library
{
    /// <summary>
    /// A control in which the user gives a name.
    /// </summary>
    public interface INameUserControl
    {
        string ItemName { get; set; }
    }

    /// <summary>
    /// Makes the parts of the library dialogs.
    /// </summary>
    public class UIFactory
    {
        /// <summary>
        /// A name control whose done button says doneText.
        /// </summary>
        public virtual INameUserControl CreateNameUserControl(string title, string name, bool bNameEditable, string doneText)
        {
            return new NameUserControl(title, name, bNameEditable, doneText);
        }

        /// <summary>
        /// A name control whose done button says OK.
        /// </summary>
        public virtual INameUserControl CreateNameUserControl(string title, string name, bool bNameEditable)
        {
            return CreateNameUserControl(title, name, bNameEditable, "OK");
        }
    }

    /// <summary>
    /// The title (as the control's Text), a name box, a done button and Cancel; the buttons close
    /// the dialog that holds the control with OK or Cancel.
    /// </summary>
    public class NameUserControl : UserControl, INameUserControl
    {
        private readonly TextBox m_txtName;

        public NameUserControl(string title, string name, bool bNameEditable, string doneText)
        {
            Text = title;
            Size = new Size(320, 80);
            m_txtName = new TextBox { Text = name, ReadOnly = !bNameEditable, Location = new Point(10, 10), Width = 300 };
            Controls.Add(m_txtName);
            Controls.Add(new Button { Text = doneText, DialogResult = DialogResult.OK, Location = new Point(150, 45) });
            Controls.Add(new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 45) });
        }

        public string ItemName
        {
            get { return m_txtName.Text; }
            set { m_txtName.Text = value; }
        }
    }
}
