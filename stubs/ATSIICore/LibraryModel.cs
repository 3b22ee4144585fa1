// Stand-in for the program's library screens: the model behind a library list.
using System.Collections;

namespace ATSIICore.Library.Model
{
    /// <summary>
    /// The names of a kind of library and the one selected by index in their list.
    /// </summary>
    public abstract class LibraryModel
    {
        private int m_iItemListIndex = -1;

        /// <summary>
        /// The index of the selected name; -1 when none is selected.
        /// </summary>
        public virtual int ItemListIndex
        {
            get { return m_iItemListIndex; }
            set { m_iItemListIndex = value; }
        }

        public virtual bool IsItemSelectionListSelected
        {
            get { return ItemListIndex >= 0 && ItemListIndex < GetItemNames().Count; }
        }

        public virtual bool CanRemoveSelectedItem()
        {
            return CanRemoveLibraryItem(SelectedItemName);
        }

        public virtual void RemoveSelectedItem()
        {
            RemoveLibraryItem(SelectedItemName);
        }

        public virtual bool IsItemInLibrary(string name)
        {
            return GetItemNames().Contains(name);
        }

        private string SelectedItemName
        {
            get { return (string)GetItemNames()[ItemListIndex]; }
        }

        public abstract void RenameLibraryItem(string strCurrentName, string strNewName);
        public abstract string GetFileFilterString(bool bForImport);
        public abstract ArrayList GetItemNames();
        public abstract void ReloadItemNames();
        public abstract string GetLibraryType();
        public abstract void RemoveLibraryItem(string name);
        public abstract bool CanRemoveLibraryItem(string strName);
    }
}
