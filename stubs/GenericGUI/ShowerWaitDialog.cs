// Stand-in for the program's generic GUI library: long tasks and the window shown while they run.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GenericGUI
{
    /// <summary>
    /// Work that a wait window is shown for.
    /// </summary>
    public interface ILongTask
    {
        void DoTask(object obj);
    }

    /// <summary>
    /// A long task that runs a delegate.
    /// </summary>
    public class GenericLongTask : ILongTask
    {
        private readonly Action<object> m_task;

        public GenericLongTask(Action<object> task)
        {
            m_task = task;
        }

        public void DoTask(object obj)
        {
            m_task(obj);
        }
    }

    /// <summary>
    /// A shower that can also show a wait window while a long task runs.
    /// </summary>
    public class ShowerWaitDialog : Shower
    {
        public ShowerWaitDialog(Form owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Shows a window with the title while the task runs on this thread, then closes it; the
        /// task's exception goes on to the caller.
        /// </summary>
        public virtual void ShowWaitDialog(ILongTask longTask, object obj, string strTitle)
        {
            using (Form waitForm = new Form { Text = strTitle, Size = new Size(320, 90), FormBorderStyle = FormBorderStyle.FixedDialog, ControlBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent })
            {
                waitForm.Controls.Add(new Label { Text = strTitle, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
                waitForm.Show(m_owner);
                waitForm.Refresh();
                longTask.DoTask(obj);
            }
        }
    }
}
