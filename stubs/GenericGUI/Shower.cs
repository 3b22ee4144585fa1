// Stand-in for the program's generic GUI library: message boxes and file dialogs on an owner
// window.
using System;
using System.IO;
using System.Windows.Forms;

namespace GenericGUI
{
    /// <summary>
    /// Shows message boxes and dialogs over the owner window.
    /// </summary>
    public class Shower
    {
        protected readonly Form m_owner;

        public Shower(Form owner)
        {
            m_owner = owner;
        }

        public virtual bool PopupYesNoMessageBox(string message, string title)
        {
            return MessageBox.Show(m_owner, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public virtual void PopupMessageBox(string message)
        {
            MessageBox.Show(m_owner, message);
        }

        public virtual void PopupErrorMessageBox(Exception ex)
        {
            PopupErrorMessageBox(ex.Message, ex.StackTrace);
        }

        /// <summary>
        /// Shows the error text; the detail (a stack trace) is left out of the box.
        /// </summary>
        public virtual void PopupErrorMessageBox(string strErrorText, string strErrorDetail)
        {
            MessageBox.Show(m_owner, strErrorText, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Asks for files of a library type to import; null when the user cancels.
        /// </summary>
        public virtual string[] PopupImportFilesDialog(string fileFilter, string libraryType, string importDirectory)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = true, Filter = fileFilter, Title = "Import " + libraryType })
            {
                if (Directory.Exists(importDirectory))
                    dialog.InitialDirectory = Path.GetFullPath(importDirectory);
                return dialog.ShowDialog(m_owner) == DialogResult.OK ? dialog.FileNames : null;
            }
        }

        /// <summary>
        /// Asks for the file to export to; null when the user cancels.
        /// </summary>
        public virtual string PopupExportFileDialogWithDefaultFileName(string fileFilter, string strDefaultFileName)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = fileFilter, FileName = strDefaultFileName })
            {
                return dialog.ShowDialog(m_owner) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        /// <summary>
        /// Shows the form as a modal dialog.
        /// </summary>
        public virtual DialogResult PopupDialogAndBlock(Form form)
        {
            return form.ShowDialog(m_owner);
        }
    }
}
