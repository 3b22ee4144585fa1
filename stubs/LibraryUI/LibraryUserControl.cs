// Stand-in for the program's library screens: the list of libraries and its eight buttons.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LibraryUI
{
    /// <summary>
    /// What a library controller sees of its screen.
    /// </summary>
    public interface ILibraryUserControl
    {
        event EventHandler CreateClick;
        event EventHandler RenameClick;
        event EventHandler EditClick;
        event EventHandler DuplicateClick;
        event EventHandler DeleteClick;
        event EventHandler ReportClick;
        event EventHandler ImportClick;
        event EventHandler ExportClick;
        event EventHandler SelectedIndexChanged;

        /// <summary>
        /// The index of the selected library; -1 when none is selected.
        /// </summary>
        int SelectedIndex { get; set; }

        void ReloadSelectionList(ArrayList list, int iIndexToSelect);

        bool CreateEnabled { set; }
        bool RenameEnabled { set; }
        bool EditEnabled { set; }
        bool DuplicateEnabled { set; }
        bool DeleteEnabled { set; }
        bool ReportEnabled { set; }
        bool ImportEnabled { set; }
        bool ExportEnabled { set; }
        bool CreateVisible { set; }
        bool RenameVisible { set; }
        bool EditVisible { set; }
        bool DuplicateVisible { set; }
        bool DeleteVisible { set; }
        bool ReportVisible { set; }
        bool ImportVisible { set; }
        bool ExportVisible { set; }
    }

    /// <summary>
    /// The library names in a list, with the buttons beside it.
    /// </summary>
    public class LibraryUserControl : UserControl, ILibraryUserControl
    {
        private readonly ListBox m_lstLibraries = new ListBox { Dock = DockStyle.Fill };
        private readonly FlowLayoutPanel m_pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, Width = 100 };
        private readonly Button m_btnCreate;
        private readonly Button m_btnRename;
        private readonly Button m_btnEdit;
        private readonly Button m_btnDuplicate;
        private readonly Button m_btnDelete;
        private readonly Button m_btnReport;
        private readonly Button m_btnImport;
        private readonly Button m_btnExport;

        public LibraryUserControl()
        {
            m_btnCreate = AddButton("Create");
            m_btnRename = AddButton("Rename");
            m_btnEdit = AddButton("Edit");
            m_btnDuplicate = AddButton("Duplicate");
            m_btnDelete = AddButton("Delete");
            m_btnReport = AddButton("Report");
            m_btnImport = AddButton("Import");
            m_btnExport = AddButton("Export");
            Controls.Add(m_lstLibraries);
            Controls.Add(m_pnlButtons);
        }

        private Button AddButton(string text)
        {
            Button button = new Button { Text = text, Size = new Size(90, 28) };
            m_pnlButtons.Controls.Add(button);
            return button;
        }

        public event EventHandler CreateClick { add { m_btnCreate.Click += value; } remove { m_btnCreate.Click -= value; } }
        public event EventHandler RenameClick { add { m_btnRename.Click += value; } remove { m_btnRename.Click -= value; } }
        public event EventHandler EditClick { add { m_btnEdit.Click += value; } remove { m_btnEdit.Click -= value; } }
        public event EventHandler DuplicateClick { add { m_btnDuplicate.Click += value; } remove { m_btnDuplicate.Click -= value; } }
        public event EventHandler DeleteClick { add { m_btnDelete.Click += value; } remove { m_btnDelete.Click -= value; } }
        public event EventHandler ReportClick { add { m_btnReport.Click += value; } remove { m_btnReport.Click -= value; } }
        public event EventHandler ImportClick { add { m_btnImport.Click += value; } remove { m_btnImport.Click -= value; } }
        public event EventHandler ExportClick { add { m_btnExport.Click += value; } remove { m_btnExport.Click -= value; } }
        public event EventHandler SelectedIndexChanged { add { m_lstLibraries.SelectedIndexChanged += value; } remove { m_lstLibraries.SelectedIndexChanged -= value; } }

        public int SelectedIndex
        {
            get { return m_lstLibraries.SelectedIndex; }
            set { m_lstLibraries.SelectedIndex = value; }
        }

        /// <summary>
        /// Shows the names and selects the one at the index (none for -1).
        /// </summary>
        public virtual void ReloadSelectionList(ArrayList list, int iIndexToSelect)
        {
            m_lstLibraries.Items.Clear();
            m_lstLibraries.Items.AddRange(list.ToArray());
            m_lstLibraries.SelectedIndex = iIndexToSelect;
        }

        public virtual bool CreateEnabled { set { m_btnCreate.Enabled = value; } }
        public virtual bool RenameEnabled { set { m_btnRename.Enabled = value; } }
        public virtual bool EditEnabled { set { m_btnEdit.Enabled = value; } }
        public virtual bool DuplicateEnabled { set { m_btnDuplicate.Enabled = value; } }
        public virtual bool DeleteEnabled { set { m_btnDelete.Enabled = value; } }
        public virtual bool ReportEnabled { set { m_btnReport.Enabled = value; } }
        public virtual bool ImportEnabled { set { m_btnImport.Enabled = value; } }
        public virtual bool ExportEnabled { set { m_btnExport.Enabled = value; } }
        public virtual bool CreateVisible { set { m_btnCreate.Visible = value; } }
        public virtual bool RenameVisible { set { m_btnRename.Visible = value; } }
        public virtual bool EditVisible { set { m_btnEdit.Visible = value; } }
        public virtual bool DuplicateVisible { set { m_btnDuplicate.Visible = value; } }
        public virtual bool DeleteVisible { set { m_btnDelete.Visible = value; } }
        public virtual bool ReportVisible { set { m_btnReport.Visible = value; } }
        public virtual bool ImportVisible { set { m_btnImport.Visible = value; } }
        public virtual bool ExportVisible { set { m_btnExport.Visible = value; } }
    }
}
