/*
 * A docking panel holding two link labels whose click handlers call static commands. One mounts a
 * virtual directory through FormMain; the other calls Win32Utils.OpenTaskManager.
 */
using System;
using System.Windows.Forms;
using Qios.DevSuite.Components;

namespace BraviVel
{
    /// <summary>
    /// Links to the management commands: mounting a virtual directory and the agent's console.
    /// </summary>
    public class QdwExplorerBar : QDockingWindow
    {
        public QdwExplorerBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handlers ignore sender and link data; both commands are static, so the panel needs
        /// no reference to a main form instance.
        /// </summary>
        private void lnkMount_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FormMain.MountVirtualDirectory();
        }

        private void lnkConsole_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Win32Utils.OpenTaskManager();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lnkMount = new System.Windows.Forms.LinkLabel();
            this.lnkConsole = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lnkMount
            // 
            this.lnkMount.AutoSize = true;
            this.lnkMount.Location = new System.Drawing.Point(12, 28);
            this.lnkMount.Name = "lnkMount";
            this.lnkMount.TabIndex = 0;
            this.lnkMount.Text = "Mount";
            this.lnkMount.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMount_LinkClicked);
            // 
            // lnkConsole
            // 
            this.lnkConsole.AutoSize = true;
            this.lnkConsole.Location = new System.Drawing.Point(12, 52);
            this.lnkConsole.Name = "lnkConsole";
            this.lnkConsole.TabIndex = 1;
            this.lnkConsole.Text = "Management Console";
            this.lnkConsole.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkConsole_LinkClicked);
            // 
            // QdwExplorerBar
            // 
            this.Controls.Add(this.lnkMount);
            this.Controls.Add(this.lnkConsole);
            this.Name = "QdwExplorerBar";
            this.Text = "Management Tools";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.LinkLabel lnkMount;
        private System.Windows.Forms.LinkLabel lnkConsole;
    }
}
