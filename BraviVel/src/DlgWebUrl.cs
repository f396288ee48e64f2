/*
 * Displays one address in a read-only text box, filled by the constructor only after
 * InitializeComponent has created it. The single Close button answers both Enter and Escape and
 * returns Cancel.
 */
using System.Windows.Forms;

namespace BraviVel
{
    /// <summary>
    /// Shows the web address of a drive item, read-only so that it can be selected and copied.
    /// </summary>
    public class DlgWebUrl : Form
    {
        public DlgWebUrl(string url)
        {
            InitializeComponent();
            this.txtUrl.Text = url;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.txtUrl = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtUrl
            // 
            this.txtUrl.Location = new System.Drawing.Point(12, 15);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.ReadOnly = true;
            this.txtUrl.Size = new System.Drawing.Size(460, 20);
            this.txtUrl.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(397, 50);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "&Close";
            // 
            // DlgWebUrl
            // 
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(484, 85);
            this.Controls.Add(this.txtUrl);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgWebUrl";
            this.ShowInTaskbar = false;
            this.Text = "Web Url";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.TextBox txtUrl;
        private System.Windows.Forms.Button btnClose;
    }
}
