/*
 * Extends BackgroundWorker as BackgroundTask and shows each created task as a ListView row whose
 * Tag points back to the task. CreateAsyncWorker wires the work delegate and this panel's progress
 * and completion handlers but does not start the worker, so the caller must run it. Progress and
 * completion update the row's Status column, found by matching Tag. The Cancel menu item flags and
 * cancels the selected tasks.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Qios.DevSuite.Components;

namespace BraviVel
{
    /// <summary>
    /// A worker that reports progress and can be cancelled, with the counters its work keeps.
    /// </summary>
    public class BackgroundTask : BackgroundWorker
    {
        public int ItemInQueue;
        public int ItemCompleted;
        public int CustomCount1;
        /// <summary>
        /// Set by the Cancel menu item. Completion then reports Cancelled even when the work did
        /// not set e.Cancel.
        /// </summary>
        internal bool cancelRequested;

        public BackgroundTask()
        {
            this.WorkerReportsProgress = true;
            this.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Items done plus items waiting, never zero, so that it can divide.
        /// </summary>
        public int ItemTotal
        {
            get
            {
                int total = this.ItemCompleted + this.ItemInQueue;
                // E.g. 2 done plus 3 waiting gives 5, while 0 plus 0 gives 1 instead of 0.
                return total == 0 ? 1 : total;
            }
        }
    }

    /// <summary>
    /// Lists the background tasks with their progress and lets the user cancel them.
    /// </summary>
    public class QdwTaskList : QDockingWindow
    {
        public event TaskAddedEventHandler TaskAdded;
        public event PercentageChangedEventHandler PercentageChanged;

        public QdwTaskList()
        {
            InitializeComponent();
        }

        public BackgroundTask CreateAsyncWorker(DoWorkEventHandler work, string name, string target)
        {
            BackgroundTask task = new BackgroundTask();
            task.DoWork += work;
            // BackgroundWorker raises these on the starting thread when it has a synchronization
            // context, such as the UI thread, so the handlers can touch rows directly.
            task.ProgressChanged += new ProgressChangedEventHandler(this.task_ProgressChanged);
            task.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.task_RunWorkerCompleted);

            ListViewItem row = new ListViewItem(new string[] { name, target, "Running" });
            row.Tag = task;
            this.lvTasks.Items.Add(row);

            if (this.TaskAdded != null)
            {
                // Raised after the row is added, so listeners already see the new task in the
                // list.
                this.TaskAdded();
            }
            return task;
        }

        public bool hadRunningTask()
        {
            foreach (ListViewItem row in this.lvTasks.Items)
            {
                // Rows stay after completion, so IsBusy, not the row count, tells whether anything
                // still runs.
                if (((BackgroundTask)row.Tag).IsBusy)
                {
                    return true;
                }
            }
            return false;
        }

        private ListViewItem FindRow(object task)
        {
            foreach (ListViewItem row in this.lvTasks.Items)
            {
                // Matches by reference, since each row's Tag is its own task instance.
                if (row.Tag == task)
                {
                    return row;
                }
            }
            return null;
        }

        private void task_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The status becomes the reported state plus the percent, e.g. state "file1" at 40
            // gives "file1 (40%)".
            this.FindRow(sender).SubItems[2].Text = e.UserState + " (" + e.ProgressPercentage + "%)";
            if (this.PercentageChanged != null)
            {
                this.PercentageChanged(e.ProgressPercentage);
            }
        }

        private void task_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string status = "Done";
            // An error takes precedence over cancellation in the status text.
            if (e.Error != null)
            {
                status = "Error: " + e.Error.Message;
            }
            else if (e.Cancelled || ((BackgroundTask)sender).cancelRequested)
            {
                status = "Cancelled";
            }
            this.FindRow(sender).SubItems[2].Text = status;
        }

        private void cancelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem row in this.lvTasks.SelectedItems)
            {
                BackgroundTask task = (BackgroundTask)row.Tag;
                task.cancelRequested = true;
                // CancelAsync only sets CancellationPending; the work must check it, so a task can
                // still finish its current step.
                task.CancelAsync();
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lvTasks = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // lvTasks
            // 
            this.lvTasks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lvTasks.ContextMenuStrip = this.contextMenuStrip1;
            this.lvTasks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvTasks.FullRowSelect = true;
            this.lvTasks.Name = "lvTasks";
            this.lvTasks.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Task";
            this.columnHeader1.Width = 120;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Target";
            this.columnHeader2.Width = 300;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Status";
            this.columnHeader3.Width = 300;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cancelToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // cancelToolStripMenuItem
            // 
            this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            this.cancelToolStripMenuItem.Text = "&Cancel";
            this.cancelToolStripMenuItem.Click += new System.EventHandler(this.cancelToolStripMenuItem_Click);
            // 
            // QdwTaskList
            // 
            this.Controls.Add(this.lvTasks);
            this.Name = "QdwTaskList";
            this.Text = "Tasks";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView lvTasks;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
    }
}
