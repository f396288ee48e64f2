/*
 * Shows a fixed dialog whose public lvOpenFile list, with Application and File columns and
 * 16-pixel icons from imageList1, is filled by the caller before showing. Enter and Escape both
 * give No, so only the Yes button returns DialogResult.Yes.
 */
using System.Windows.Forms;

namespace BraviVel
{
    /// <summary>
    /// Lists the files still open from the drive and asks whether to close anyway.
    /// </summary>
    public class DlgConfirmQuit : Form
    {
        public DlgConfirmQuit()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lvOpenFile = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(400, 30);
            this.lblMessage.Text = "These files opened from the drive are still in use. Close anyway?";
            // 
            // lvOpenFile
            // 
            this.lvOpenFile.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvOpenFile.Location = new System.Drawing.Point(12, 42);
            this.lvOpenFile.Name = "lvOpenFile";
            this.lvOpenFile.Size = new System.Drawing.Size(400, 150);
            this.lvOpenFile.SmallImageList = this.imageList1;
            this.lvOpenFile.TabIndex = 0;
            this.lvOpenFile.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Application";
            this.columnHeader1.Width = 150;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "File";
            this.columnHeader2.Width = 240;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // btnYes
            // 
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Location = new System.Drawing.Point(256, 203);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.TabIndex = 1;
            this.btnYes.Text = "&Yes";
            // 
            // btnNo
            // 
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Location = new System.Drawing.Point(337, 203);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.TabIndex = 2;
            this.btnNo.Text = "&No";
            // 
            // DlgConfirmQuit
            // 
            this.AcceptButton = this.btnNo;
            this.CancelButton = this.btnNo;
            this.ClientSize = new System.Drawing.Size(424, 238);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lvOpenFile);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgConfirmQuit";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Files Still Open";
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblMessage;
        public System.Windows.Forms.ListView lvOpenFile;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        public System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;
    }
}
