/*
 * Shows an exception in a modal dialog with two views of it: a tree with one node per exception in
 * the chain, and a text box with a greeting followed by a flat text report of the innermost
 * exception. The constructor builds both views. AddException walks the InnerException chain into
 * the tree, and AddField adds each field, trimming labels and tooltips through TrimToTextString
 * and TrimToToolTipString. Both of those collapse whitespace through StripHtmlMultipleSpaces.
 * AppendException and AppendStackTrace produce the flat report, which the text box, the Email
 * button (by way of strException and the clipboard) and the Report button (posted as a form item)
 * all use. The constructor stores _e and strException for the button handlers to read later.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;


namespace BraviVel
{
	/// <summary>
	/// Summary description for DlgExceptionViewer.
	/// </summary>
	public class DlgExceptionViewer : System.Windows.Forms.Form
	{
        /// <summary>
        /// Blocks until the user closes the dialog.
        /// </summary>
        static public void ShowException(Exception e)
        {
            // The constructor fills the tree and the report text before ShowDialog, so the dialog
            // opens already populated and ShowDialog returns once Close or Cancel ends it.
            DlgExceptionViewer dlg = new DlgExceptionViewer(e);
            dlg.ShowDialog();
        }
        /// <summary>
        /// Holds the exception given to the constructor, so btnReport_Click can walk the same chain
        /// again when the user clicks Report.
        /// </summary>
        Exception _e = null;
		public DlgExceptionViewer(Exception e)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // A single root node holds the whole chain, and each inner exception nests under the
            // node of the exception that wraps it.
            TreeNode root = new TreeNode("Root");
            this.treeView1.Nodes.Add(root);

            _e = e;
            this.AddException(root, e);

            this.StartPosition = FormStartPosition.CenterParent;

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Dear Nimbusware Cloud Explorer User,");
            sb.AppendLine("");
            sb.AppendLine("    Sorry that the program has generated an exception.");
            sb.AppendLine("    Please email the text here to support@nimbusware.example or simply click the Report! button. ");
            sb.AppendLine("");
            sb.AppendLine("Thanks,");
            sb.AppendLine("Nimbusware Team");
            sb.AppendLine("");
            sb.AppendLine("--------------------------");
            sb.AppendLine("");

            // Walk to the innermost exception. The report below covers only that one: if A wraps B
            // and B wraps C, only C is written, because C has no inner exception to recurse into.
            Exception lastException = e;
            while (lastException != null && lastException.InnerException != null)
                lastException = lastException.InnerException;

            if (lastException != null)
            {
                StringBuilder sbs = new StringBuilder();
                AppendException(sbs, lastException);
                // Report text without the greeting, kept for the Email button. It stays null when
                // e is null.
                strException = sbs.ToString();

                // The same report is appended after the greeting and dashed separator, so the text
                // box shows both while strException holds only the report.
                AppendException(sb, lastException);
            }

            this.txtException.Text = sb.ToString();
		}
        string strException = null;
        /// <summary>
        /// Adds a node for e under Parent, then six field children, then the inner exception's node
        /// as the last child of e's node. As a result, if A wraps B the tree reads Root &gt; A &gt;
        /// (six fields, B). Depth grows by one level per exception in the chain.
        /// </summary>
        private void AddException(TreeNode Parent, Exception e)
        {
            // Type of exception
            TreeNode node = new TreeNode(e.GetType().ToString());
            node.Tag = e;
            // Image indexes follow the order of imageList1 set in InitializeComponent. Index 0 is
            // the exception icon.
            node.ImageIndex = node.SelectedImageIndex = 0;
            Parent.Nodes.Add(node);

            // add all exception data
            this.AddField(node, e.GetType().ToString(), "Type", 2);
            this.AddField(node, e.Message, "Message", 6);
            this.AddField(node, e.Source, "Source", 1);
            this.AddField(node, e.StackTrace, "StackTrace", 4);
            // TargetSite can be null, and AddField turns a null value into the text "null".
            this.AddField(node, e.TargetSite != null ? e.TargetSite.ToString() : null, "TargetSite", 3);
            this.AddField(node, e.HelpLink, "HelpLink", 5);

            // Go get the inner exception with recursion
            if (e.InnerException != null)
                AddException(node, e.InnerException);
        }

        public static Regex patWhiteSpace;

        /// <summary>
        /// Turns CR and LF into spaces, then collapses every run of whitespace into one space. For
        /// example, "a\r\n  b" becomes "a" followed by four whitespace characters, which collapse
        /// to "a b". Leading and trailing whitespace is reduced to a single space but not removed.
        /// A null input returns null.
        /// </summary>
        public static string StripHtmlMultipleSpaces(string html)
        {
            if (html == null)
                return null;

            html = html.Replace('\r', ' ');
            html = html.Replace('\n', ' ');

            // The regex is built on first use and reused on every later call.
            if (patWhiteSpace == null)
            {
                patWhiteSpace = new Regex(@"\s+");
            }

            html = patWhiteSpace.Replace(html, " ");

            return html;
        }

        public static string TrimToToolTipString(string nodeValue)
        {
            if (nodeValue == null)
                return "";

            nodeValue = StripHtmlMultipleSpaces(nodeValue);

            // Tooltips are capped at 100 characters plus " ...", so they are at most 104
            // characters long.
            if (nodeValue.Length > 100)
                nodeValue = nodeValue.Substring(0, 100) + " ...";

            return nodeValue;
        }

        public static string TrimToTextString(string nodeValue)
        {
            if (nodeValue == null)
                return "";

            nodeValue = StripHtmlMultipleSpaces(nodeValue);

            // Node labels are capped at 50 characters plus " ...", so they are at most 54
            // characters long.
            if (nodeValue.Length > 50)
                nodeValue = nodeValue.Substring(0, 50) + " ...";

            return nodeValue;
        }

        /// <summary>
        /// The node's visible text is the field name, such as "Message". The value appears only in
        /// the tooltip and the Tag. A null Name or Value becomes the text "null" before trimming,
        /// so the tooltip is never empty for a missing value. imageindex selects the icon from
        /// imageList1.
        /// </summary>
        private void AddField(TreeNode Parent, string Value, string Name, int imageindex)
        {
            if (Name == null)
                Name = "null";

            if (Value == null)
                Value = "null";

            Name = TrimToTextString(Name);
            TreeNode node = new TreeNode(Name);
            node.ToolTipText = TrimToToolTipString(Value);
            node.ImageIndex = node.SelectedImageIndex = imageindex;
            // The tooltip is trimmed, but Tag keeps the full untrimmed value.
            node.Tag = Value;

            Parent.Nodes.Add(node);
        }

        private void ctsiCopy_Click(object sender, System.EventArgs e)
        {
            TreeNode node = this.treeView1.SelectedNode;
            // SelectedNode is null when nothing in the tree is selected, so the copy is skipped.
            if (node == null)
                return;

            // Copies the visible label only. The full field value is kept in the node's Tag.
            Clipboard.SetText(node.Text);
        }

        private void btnReport_Click(object sender, EventArgs e)
        {
            // Disabled so a second click cannot submit again while the post is running.
            this.btnReport.Enabled = false;

            Application.UseWaitCursor = true;

            try
            {
                // Form items are added to PostItems before Post is called. The client version,
                // when known, goes under keys v and n, and the report goes under key c.
                PostSubmitter post = new PostSubmitter("http://www.nimbusware.example/p/umfeedback.aspx");
                if (WebDavClient.siClientVersion != null)
                {
                    post.PostItems.Add("v", WebDavClient.siClientVersion);
                    post.PostItems.Add("n", WebDavClient.siClientVersion);
                }

                post.PostItems.Add("_postback", "1");

                Exception lastException = _e;
                while (lastException != null && lastException.InnerException != null)
                    lastException = lastException.InnerException;

                // Nothing is posted when there is no exception.
                if (lastException != null)
                {
                    StringBuilder sb = new StringBuilder();
                    // The posted text is the same report shown in the text box, without the
                    // greeting.
                    AppendException(sb, lastException);

                    post.PostItems.Add("c", sb.ToString());
                    post.Post();
                }
            }
            catch(Exception eb)
            {
                // Any failure, including one from Post, is only written to trace output. Execution
                // then continues, so the dialog still closes.
                System.Diagnostics.Trace.WriteLine(eb.Message);
            }

            // Placed after the catch so the wait cursor is cleared whether or not the post
            // succeeded.
            Application.UseWaitCursor = false;

            // Closing ends the ShowDialog call in ShowException. The Report button is never
            // re-enabled, because the dialog is gone.
            this.Close();
        }

        public static void AppendStackTrace(StringBuilder sb, Exception e)
        {
            string[] seperators = new string[]{"\\r\\n", " in ", " at ", "\r", "\n"};
            string stackTrace = e.StackTrace ?? "";
            string[] starray = stackTrace.Split(seperators, StringSplitOptions.None);

            sb.AppendLine("  StackTrace=");
            foreach (string st in starray)
            {
                string strim = st.Trim();
                // Adjacent separators and the text before a leading " at " leave empty or blank
                // pieces, so they are dropped.
                if (strim.Length <= 0) // empty line
                    continue;

                sb.AppendLine("    " + strim);
            }
        }

        /// <summary>
        /// Writes the type name, then Message, Source and TargetSite each only when not null, then
        /// the stack trace. For an inner exception it adds a dashed line and recurses, so each
        /// wrapped exception follows the one that wraps it in the same builder.
        /// </summary>
        public static void AppendException(StringBuilder sb, Exception e)
        {
            sb.AppendLine(e.GetType().ToString());
            if (e.Message != null)
                sb.AppendLine(" Message=" + e.Message);            
            if (e.Source != null)
                sb.AppendLine(" Source=" + e.Source);
            if (e.TargetSite != null)
                sb.AppendLine(" TargetSite=" + e.TargetSite.ToString());
            
            AppendStackTrace(sb, e);
            
            if (e.InnerException != null)
            {
                sb.AppendLine("------------------------------------------------");
                AppendException(sb, e.InnerException);
            }
        }

        private void DlgExceptionViewer_Load(object sender, EventArgs e)
        {
            // Expanded on load so the whole exception chain is visible without clicking.
            this.treeView1.ExpandAll();
        }

        private void btnEmail_Click(object sender, EventArgs e)
        {
            // The report travels through the clipboard, prefixed with "version:" when a version is
            // known.
            if (WebDavClient.siClientVersion != null)
                Clipboard.SetText(WebDavClient.siClientVersion + ":" + strException);
            else
                Clipboard.SetText(strException);

            string to = "support@nimbusware.example";
            string subject = "Nimbusware Cloud Explorer Exception Report";
            // The mailto body only tells the user to paste. The report itself is on the clipboard.
            string body = @"Please paste the text here or simply hit Ctrl-V";
            string mailto = string.Format("mailto:{0}?subject={1}&body={2}", to, subject, body);
            // Process.Start hands the mailto link to the shell, which opens the user's default
            // mail handler with the subject and the paste hint filled in.
            System.Diagnostics.Process.Start(mailto);
        }       

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region GENERATED CODE
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgExceptionViewer));
            this.qPanel1 = new Qios.DevSuite.Components.QPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnReport = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.qPanel2 = new Qios.DevSuite.Components.QPanel();
            this.txtException = new System.Windows.Forms.TextBox();
            this.qPanel3 = new Qios.DevSuite.Components.QPanel();
            this.btnEmail = new System.Windows.Forms.Button();
            this.qPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.qPanel2.SuspendLayout();
            this.qPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // qPanel1
            // 
            this.qPanel1.Controls.Add(this.btnEmail);
            this.qPanel1.Controls.Add(this.pictureBox1);
            this.qPanel1.Controls.Add(this.label1);
            this.qPanel1.Controls.Add(this.btnReport);
            this.qPanel1.Controls.Add(this.btnOK);
            this.qPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.qPanel1.Location = new System.Drawing.Point(0, 334);
            this.qPanel1.Name = "qPanel1";
            this.qPanel1.Size = new System.Drawing.Size(747, 52);
            this.qPanel1.TabIndex = 0;
            this.qPanel1.Text = "qPanel1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BraviVel.Properties.Resources.info;
            this.pictureBox1.Location = new System.Drawing.Point(12, 8);
            this.pictureBox1.MaximumSize = new System.Drawing.Size(32, 32);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(50, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(423, 34);
            this.label1.TabIndex = 2;
            this.label1.Text = "Nimbusware Cloud Explorer has generated an exception. You can help improve the qual" +
                "ity of this program by reporting the issue.  Thanks!";
            // 
            // btnReport
            // 
            this.btnReport.Location = new System.Drawing.Point(479, 16);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(75, 23);
            this.btnReport.TabIndex = 1;
            this.btnReport.Text = "&Report !";
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.Location = new System.Drawing.Point(659, 16);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&Cancel";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "bug.ico");
            this.imageList1.Images.SetKeyName(1, "bullet_red.ico");
            this.imageList1.Images.SetKeyName(2, "email.ico");
            this.imageList1.Images.SetKeyName(3, "target.ico");
            this.imageList1.Images.SetKeyName(4, "application_cascade.ico");
            this.imageList1.Images.SetKeyName(5, "help.ico");
            this.imageList1.Images.SetKeyName(6, "comment.ico");
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.Size = new System.Drawing.Size(313, 332);
            this.treeView1.TabIndex = 2;
            // 
            // qPanel2
            // 
            this.qPanel2.Controls.Add(this.txtException);
            this.qPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.qPanel2.Location = new System.Drawing.Point(315, 0);
            this.qPanel2.Name = "qPanel2";
            this.qPanel2.Size = new System.Drawing.Size(432, 334);
            this.qPanel2.TabIndex = 2;
            this.qPanel2.Text = "qPanel2";
            // 
            // txtException
            // 
            this.txtException.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtException.Location = new System.Drawing.Point(0, 0);
            this.txtException.Multiline = true;
            this.txtException.Name = "txtException";
            this.txtException.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtException.Size = new System.Drawing.Size(430, 332);
            this.txtException.TabIndex = 0;
            // 
            // qPanel3
            // 
            this.qPanel3.Controls.Add(this.treeView1);
            this.qPanel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.qPanel3.Location = new System.Drawing.Point(0, 0);
            this.qPanel3.Name = "qPanel3";
            this.qPanel3.Size = new System.Drawing.Size(315, 334);
            this.qPanel3.TabIndex = 3;
            this.qPanel3.Text = "qPanel3";
            // 
            // btnEmail
            // 
            this.btnEmail.Location = new System.Drawing.Point(569, 16);
            this.btnEmail.Name = "btnEmail";
            this.btnEmail.Size = new System.Drawing.Size(75, 23);
            this.btnEmail.TabIndex = 4;
            this.btnEmail.Text = "&Email";
            this.btnEmail.UseVisualStyleBackColor = true;
            this.btnEmail.Click += new System.EventHandler(this.btnEmail_Click);
            // 
            // DlgExceptionViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(747, 386);
            this.Controls.Add(this.qPanel2);
            this.Controls.Add(this.qPanel3);
            this.Controls.Add(this.qPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DlgExceptionViewer";
            this.Text = "Exception Viewer";
            this.Load += new System.EventHandler(this.DlgExceptionViewer_Load);
            this.qPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.qPanel2.ResumeLayout(false);
            this.qPanel2.PerformLayout();
            this.qPanel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private Qios.DevSuite.Components.QPanel qPanel1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ImageList imageList1;
        private Qios.DevSuite.Components.QPanel qPanel2;
        private Qios.DevSuite.Components.QPanel qPanel3;
        /// <summary>
        /// btnReport is public, unlike the other controls, so code outside the form can reach it.
        /// </summary>
        public System.Windows.Forms.Button btnReport;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox txtException;
        private System.Windows.Forms.Button btnEmail;
    }
}
