// Stand-in for the program's library screens: the base of the controllers that join a library
// model to its screen.
using System;
using System.Collections;
using System.Windows.Forms;
using AlraLio.Help.UI;
using ATSIICore.Library;
using ATSIICore.Library.Model;
using ATSIICore.Util;
using GenericGUI;

namespace LibraryUI
{
    /// <summary>
    /// Joins the screen's buttons and list to the handlers and keeps the list in step with the
    /// model.
    /// </summary>
    public abstract class LibraryController
    {
        protected readonly ILibraryUserControl m_userControl;
        protected readonly LibraryModel m_model;
        protected readonly Shower m_shower;

        /// <summary>
        /// Joins the control to the handlers and loads the list once.
        /// </summary>
        protected LibraryController(ILibraryUserControl userControl, LibraryModel model, Shower shower, HelpEvent helpEvent, ATS2IniFile ats2INIFile, InstrumentOptions instrumentOptions)
        {
            m_userControl = userControl;
            m_model = model;
            m_shower = shower;
            userControl.CreateClick += delegate { SelectItem(CreateEventHandler()); };
            userControl.RenameClick += delegate { RenameEventHandler(); };
            userControl.EditClick += delegate { EditEventHandler(); };
            userControl.DuplicateClick += delegate { DuplicateEventHandler(); };
            userControl.DeleteClick += delegate { DeleteEventHandler(); };
            userControl.ReportClick += delegate { ReportEventHandler(); };
            userControl.ImportClick += delegate { ImportEventHandler(); };
            userControl.ExportClick += delegate { ExportEventHandler(); };
            userControl.SelectedIndexChanged += delegate
                {
                    m_model.ItemListIndex = m_userControl.SelectedIndex;
                    RefreshWidgetsEnabled();
                };
            ReloadSelectionList();
            RefreshWidgetsEnabled();
        }

        /// <summary>
        /// Reloads the model's names into the list, keeping the selection while it is in range.
        /// </summary>
        public virtual void ReloadSelectionList()
        {
            m_model.ReloadItemNames();
            ArrayList names = m_model.GetItemNames();
            if (m_model.ItemListIndex >= names.Count)
                m_model.ItemListIndex = -1;
            m_userControl.ReloadSelectionList(names, m_model.ItemListIndex);
        }

        private void SelectItem(string name)
        {
            int index = m_model.GetItemNames().IndexOf(name);
            if (index >= 0)
                m_userControl.SelectedIndex = index;
        }

        /// <summary>
        /// Shows the name dialog until its name is neither blank nor already a library; false
        /// when the user cancels.
        /// </summary>
        protected virtual bool GetGoodItemNameInformation(INameUserControl nameControl)
        {
            FrmChangeName form = new FrmChangeName(nameControl);
            while (m_shower.PopupDialogAndBlock(form) == DialogResult.OK)
            {
                string name = nameControl.ItemName;
                if (string.IsNullOrWhiteSpace(name))
                    m_shower.PopupMessageBox("Please enter a name.");
                else if (m_model.IsItemInLibrary(name))
                    m_shower.PopupMessageBox(string.Format("{0} [ {1} ] already exists.", m_model.GetLibraryType(), name));
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Renames the selected library to the name the user gives.
        /// </summary>
        protected virtual void RenameEventHandler()
        {
            string currentName = (string)m_model.GetItemNames()[m_model.ItemListIndex];
            INameUserControl nameControl = new UIFactory().CreateNameUserControl("Rename: " + m_model.GetLibraryType(), currentName, true);
            if (GetGoodItemNameInformation(nameControl))
            {
                try
                {
                    m_model.RenameLibraryItem(currentName, nameControl.ItemName);
                }
                catch (Exception ex)
                {
                    m_shower.PopupErrorMessageBox(ex);
                }
                ReloadSelectionList();
                RefreshWidgetsEnabled();
            }
        }

        /// <summary>
        /// Creates a library; returns its name, or an empty string when none was created.
        /// </summary>
        protected abstract string CreateEventHandler();
        protected abstract void EditEventHandler();
        protected abstract void DuplicateEventHandler();
        protected abstract void DeleteEventHandler();
        protected abstract void ReportEventHandler();
        protected abstract void ImportEventHandler();
        protected abstract void ExportEventHandler();
        protected abstract void RefreshWidgetsEnabled();
    }
}
