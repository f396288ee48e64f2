/*
 * Loads, edits and writes back the S3 access control list of one bucket, folder or object. When
 * the form is shown, a background worker builds the S3 client, reads the ACL into initACL and
 * records in requestKey the key it was read from. The completion handler then fills the grant
 * list, or on failure shows the message and disables the action buttons. Buttons and menu items
 * change grants only in the list view; SetACLBackToS3 writes them to the loaded key, and
 * SetACLBackToS3Folder_Async walks every key below a folder. Both write paths use client and
 * requestKey from the load step, so that step must have run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Qios.DevSuite.Components;
using System.Diagnostics;
using BraviVel.AmazonS3;
using Amazon.S3;
using Amazon.S3.Model;

namespace BraviVel.AmazonS3
{
    public class AmazonAccessControl : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Qios.DevSuite.Components.QPanel qPanel1;
        private Qios.DevSuite.Components.QPanel qPanel2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Grant list whose ACL property is what both write paths send to S3.
        /// </summary>
        private AccessListView access;
        private System.Windows.Forms.Button btnPrivate;
        private System.Windows.Forms.Button btnPublic;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAdd;
        private Qios.DevSuite.Components.QPanel qPanel3;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem anonymousReadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem anonymousReadWriteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem aWSUserReadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aWSUserReadWriteToolStripMenuItem;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lblNotification;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        /// <summary>
        /// Public so code outside the form can read it after the dialog closes; the constructor
        /// shows it only for folders.
        /// </summary>
        public System.Windows.Forms.CheckBox cbAllFolder;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires their events: Shown starts the ACL load,
        /// Validating blocks the form while a load error stands, and the Make Public button also
        /// carries the context menu with anonymous and AWS-user read or read/write choices.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AmazonAccessControl));
            this.qPanel1 = new Qios.DevSuite.Components.QPanel();
            this.lblNotification = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.qPanel2 = new Qios.DevSuite.Components.QPanel();
            this.cbAllFolder = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnPublic = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.anonymousReadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.anonymousReadWriteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.aWSUserReadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aWSUserReadWriteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnPrivate = new System.Windows.Forms.Button();
            this.qPanel3 = new Qios.DevSuite.Components.QPanel();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.access = new AccessListView();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.qPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.qPanel2.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.qPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // qPanel1
            // 
            this.qPanel1.Controls.Add(this.lblNotification);
            this.qPanel1.Controls.Add(this.pictureBox2);
            this.qPanel1.Controls.Add(this.linkLabel1);
            this.qPanel1.Controls.Add(this.pictureBox1);
            this.qPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.qPanel1.Location = new System.Drawing.Point(0, 0);
            this.qPanel1.Name = "qPanel1";
            this.qPanel1.Size = new System.Drawing.Size(659, 52);
            this.qPanel1.TabIndex = 1;
            this.qPanel1.Text = "qPanel1";
            // 
            // lblNotification
            // 
            this.lblNotification.AutoSize = true;
            this.lblNotification.BackColor = System.Drawing.Color.Transparent;
            this.lblNotification.ForeColor = System.Drawing.Color.Red;
            this.lblNotification.Location = new System.Drawing.Point(59, 32);
            this.lblNotification.Name = "lblNotification";
            this.lblNotification.Size = new System.Drawing.Size(70, 15);
            this.lblNotification.TabIndex = 3;
            this.lblNotification.Text = "Notification";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Image = Properties.Resources.bigfolder;
            this.pictureBox2.Location = new System.Drawing.Point(3, 3);
            this.pictureBox2.MaximumSize = new System.Drawing.Size(48, 48);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(48, 48);
            this.pictureBox2.TabIndex = 2;
            this.pictureBox2.TabStop = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel1.Location = new System.Drawing.Point(59, 4);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(60, 15);
            this.linkLabel1.TabIndex = 1;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "linkLabel1";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = Properties.Resources.logo_aws_48x48;
            this.pictureBox1.InitialImage = Properties.Resources.logo_aws_48x48;
            this.pictureBox1.Location = new System.Drawing.Point(606, 3);
            this.pictureBox1.MaximumSize = new System.Drawing.Size(48, 48);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // qPanel2
            // 
            this.qPanel2.Controls.Add(this.cbAllFolder);
            this.qPanel2.Controls.Add(this.btnCancel);
            this.qPanel2.Controls.Add(this.btnOK);
            this.qPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.qPanel2.Location = new System.Drawing.Point(0, 260);
            this.qPanel2.Name = "qPanel2";
            this.qPanel2.Size = new System.Drawing.Size(659, 52);
            this.qPanel2.TabIndex = 2;
            this.qPanel2.Text = "qPanel2";
            // 
            // cbAllFolder
            // 
            this.cbAllFolder.AutoSize = true;
            this.cbAllFolder.BackColor = System.Drawing.Color.Transparent;
            this.cbAllFolder.Location = new System.Drawing.Point(12, 15);
            this.cbAllFolder.Name = "cbAllFolder";
            this.cbAllFolder.Size = new System.Drawing.Size(195, 19);
            this.cbAllFolder.TabIndex = 2;
            this.cbAllFolder.Text = "Apply for all &subfolders and files";
            this.cbAllFolder.UseVisualStyleBackColor = false;
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(528, 15);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(105, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(380, 16);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(105, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            this.btnAdd.BackgroundImage = Properties.Resources.add1;
            this.btnAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnAdd.Location = new System.Drawing.Point(28, 20);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(129, 25);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "&Add User";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.BackgroundImage = Properties.Resources.remove1;
            this.btnDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnDelete.Location = new System.Drawing.Point(28, 59);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(129, 25);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "&Remove User";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnPublic
            // 
            this.btnPublic.BackgroundImage = Properties.Resources.public1;
            this.btnPublic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPublic.ContextMenuStrip = this.contextMenuStrip1;
            this.btnPublic.Location = new System.Drawing.Point(28, 98);
            this.btnPublic.Name = "btnPublic";
            this.btnPublic.Size = new System.Drawing.Size(129, 25);
            this.btnPublic.TabIndex = 2;
            this.btnPublic.Text = "&Make Public";
            this.btnPublic.UseVisualStyleBackColor = true;
            this.btnPublic.Click += new System.EventHandler(this.btnPublic_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.anonymousReadToolStripMenuItem,
            this.anonymousReadWriteToolStripMenuItem,
            this.toolStripSeparator1,
            this.aWSUserReadToolStripMenuItem,
            this.aWSUserReadWriteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(202, 98);
            // 
            // anonymousReadToolStripMenuItem
            // 
            this.anonymousReadToolStripMenuItem.Name = "anonymousReadToolStripMenuItem";
            this.anonymousReadToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.anonymousReadToolStripMenuItem.Text = "Anonymous Read";
            this.anonymousReadToolStripMenuItem.Click += new System.EventHandler(this.anonymousReadToolStripMenuItem_Click);
            // 
            // anonymousReadWriteToolStripMenuItem
            // 
            this.anonymousReadWriteToolStripMenuItem.Name = "anonymousReadWriteToolStripMenuItem";
            this.anonymousReadWriteToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.anonymousReadWriteToolStripMenuItem.Text = "Anonymous Read/Write";
            this.anonymousReadWriteToolStripMenuItem.Click += new System.EventHandler(this.anonymousReadWriteToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(198, 6);
            // 
            // aWSUserReadToolStripMenuItem
            // 
            this.aWSUserReadToolStripMenuItem.Name = "aWSUserReadToolStripMenuItem";
            this.aWSUserReadToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.aWSUserReadToolStripMenuItem.Text = "AWS User Read";
            this.aWSUserReadToolStripMenuItem.Click += new System.EventHandler(this.aWSUserReadToolStripMenuItem_Click);
            // 
            // aWSUserReadWriteToolStripMenuItem
            // 
            this.aWSUserReadWriteToolStripMenuItem.Name = "aWSUserReadWriteToolStripMenuItem";
            this.aWSUserReadWriteToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.aWSUserReadWriteToolStripMenuItem.Text = "AWS User Read/Write";
            this.aWSUserReadWriteToolStripMenuItem.Click += new System.EventHandler(this.aWSUserReadWriteToolStripMenuItem_Click);
            // 
            // btnPrivate
            // 
            this.btnPrivate.BackgroundImage = Properties.Resources.private1;
            this.btnPrivate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPrivate.Location = new System.Drawing.Point(28, 137);
            this.btnPrivate.Name = "btnPrivate";
            this.btnPrivate.Size = new System.Drawing.Size(129, 25);
            this.btnPrivate.TabIndex = 3;
            this.btnPrivate.Text = "Make &Private";
            this.btnPrivate.UseVisualStyleBackColor = true;
            this.btnPrivate.Click += new System.EventHandler(this.btnPrivate_Click);
            // 
            // qPanel3
            // 
            this.qPanel3.Controls.Add(this.btnPrivate);
            this.qPanel3.Controls.Add(this.btnPublic);
            this.qPanel3.Controls.Add(this.btnAdd);
            this.qPanel3.Controls.Add(this.btnDelete);
            this.qPanel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.qPanel3.Location = new System.Drawing.Point(485, 52);
            this.qPanel3.Name = "qPanel3";
            this.qPanel3.Size = new System.Drawing.Size(174, 208);
            this.qPanel3.TabIndex = 5;
            this.qPanel3.Text = "qPanel3";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "p2phost_1_401.png");
            // 
            // access
            // 
            this.access.Dock = System.Windows.Forms.DockStyle.Fill;
            this.access.Location = new System.Drawing.Point(0, 52);
            this.access.Name = "access";
            this.access.Size = new System.Drawing.Size(485, 208);
            this.access.TabIndex = 4;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // AmazonAccessControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(659, 312);
            this.Controls.Add(this.access);
            this.Controls.Add(this.qPanel3);
            this.Controls.Add(this.qPanel2);
            this.Controls.Add(this.qPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AmazonAccessControl";
            this.Text = "Amazon S3 Access Control";
            this.Shown += new System.EventHandler(this.AmazonAccessControl_Shown);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.AmazonAccessControl_Validating);
            this.qPanel1.ResumeLayout(false);
            this.qPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.qPanel2.ResumeLayout(false);
            this.qPanel2.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.qPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Set once by the constructor; the load worker returns without doing anything when either
        /// is null.
        /// </summary>
        AmazonObject _ao = null;
        AmazonKey _ak = null;

        public AmazonAccessControl(AmazonObject ao, AmazonKey key)
        {
            InitializeComponent();
            linkLabel1.Text = ao.AmazonUrl;
            _ao = ao;
            _ak = key;
            lblNotification.Text = "";

            // Only folders offer the subfolder option; anything that is not a folder switches the
            // header picture to the file icon.
            if (_ao.isFolder == true)
            {
                cbAllFolder.Visible = true;
            }
            else
            {
                cbAllFolder.Visible = false;
                this.pictureBox2.Image = Properties.Resources.bigfile;
            }
        }

        /// <summary>
        /// Written on the worker thread and read on the UI thread by the completion handler and
        /// isOwner; stays null until a GetACL call succeeds.
        /// </summary>
        Amazon.S3.Model.GetACLResponse initACL = null;

        private void AmazonAccessControl_Shown(object sender, EventArgs e)
        {
            // The ACL request runs off the UI thread, so the dialog is visible while the network
            // call is pending.
            backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Returns true only for a canonical-user grantee whose ID (First) equals the owner ID of
        /// the loaded ACL; an email or group grantee, or any null on the way, gives false.
        /// </summary>
        bool isOwner(Amazon.S3.Model.S3Grantee g)
        {
            if (g == null)
                return false;

            if (g.CanonicalUser == null)
                return false;

            if (initACL == null)
                return false;

            if (initACL.AccessControlList == null)
                return false;

            if (initACL.AccessControlList.Owner == null)
                return false;

            if (g.CanonicalUser.First == initACL.AccessControlList.Owner.Id)
                return true;

            return false;

        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_ao == null)
                return;

            if (_ak == null)
                return;

            // Reset before each load so the error text and SetACLBackToS3 see only the key tried
            // in this run.
            requestKey = "";

            try
            {
                CreateAmazonS3Client();

                Amazon.S3.Model.GetACLRequest getACLRequest = new Amazon.S3.Model.GetACLRequest();

                getACLRequest.WithBucketName(_ao.AmazonBucketRawName);

                if (_ao.AmazonObjectKey != null)
                    getACLRequest.WithKey(_ao.AmazonObjectKey);

                // Buckets and plain objects are read straight from the object key; when
                // AmazonObjectKey is null no key is set, so the bucket's own ACL is requested.
                if ((_ao.isBucket == true) || (_ao.isFolder == false))
                {
                    requestKey = getACLRequest.Key;
                    initACL = client.GetACL(getACLRequest);
                }
                else
                {
                    // A folder has no single object, so a marker key is tried first: folder key
                    // "photos" becomes "photos_$folder$". If that request throws anything, the
                    // code falls back to "photos/".
                    try
                    {
                        getACLRequest.WithKey(_ao.AmazonObjectKey + "_$folder$");
                        requestKey = getACLRequest.Key;
                        initACL = client.GetACL(getACLRequest);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            getACLRequest.WithKey(_ao.AmazonObjectKey + "/");
                            requestKey = getACLRequest.Key;
                            initACL = client.GetACL(getACLRequest);
                        }
                        catch (AmazonS3Exception aex)
                        {
                            // When "photos/" does not exist either, an empty object is created
                            // under that key so the folder has an object whose ACL can be read now
                            // and set later; requestKey stays "photos/".
                            if (aex.ErrorCode == "NoSuchKey")
                            {
                                Amazon.S3.Model.PutObjectRequest putObjectRequest = new Amazon.S3.Model.PutObjectRequest();
                                putObjectRequest.WithBucketName(_ao.AmazonBucketRawName);
                                putObjectRequest.WithKey(requestKey);
                                putObjectRequest.WithContentBody("");
                                client.PutObject(putObjectRequest);
                                initACL = client.GetACL(getACLRequest);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures not handled above land here; the key is appended in parentheses, e.g.
                // "Access Denied(photos/)", and the flag drives both the completion handler and
                // Validating.
                error = true;
                errorMessage = ex.Message +  "(" + requestKey + ")";
            }
        }

        /// <summary>
        /// Builds a new client from the stored key pair on each load, replacing any earlier client.
        /// </summary>
        void CreateAmazonS3Client()
        {
            AmazonS3Config config = new AmazonS3Config();
            
            // A bucket name with a dot, e.g. "my.bucket", switches the client to HTTP; other names
            // keep the config's default protocol.
            if(  _ao.AmazonBucketRawName != null && _ao.AmazonBucketRawName.Contains(".") == true)
                config.CommunicationProtocol = Amazon.S3.Model.Protocol.HTTP; //this is important

            client = new AmazonS3Client(_ak.AccessKeyId, _ak.SecretKey, config);
        }

        /// <summary>
        /// Null until the load step runs; SetACLBackToS3 and SetS3ACLForKey send nothing while it
        /// is null.
        /// </summary>
        AmazonS3Client client = null;
        String requestKey = "";

        String errorMessage = "";

        /// <summary>
        /// Set only by a failed load and never cleared, so the form keeps its error state for its
        /// lifetime.
        /// </summary>
        bool error = false;

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On a failed load the list stays unfilled and every action button, OK included, is
            // disabled; only Cancel still closes the dialog.
            if (error == true)
            {
                if (errorMessage != null)
                {
                    lblNotification.Text = errorMessage;
                }

                btnOK.Enabled = false;
                btnAdd.Enabled = false;
                btnDelete.Enabled = false;
                btnPublic.Enabled = false;
                btnPrivate.Enabled = false;
                return;
            }

            access.SplitEvenly();

            Amazon.S3.Model.S3AccessControlList rootACL = initACL.AccessControlList;

            if( (rootACL.Owner != null) && (rootACL.Owner.DisplayName != null))
            this.Text = this.Text + " - Owner (" + rootACL.Owner.DisplayName + ")";

            access.owner = rootACL.Owner; //Add owner to control

            // The owner becomes a canonical-user grantee so it can be shown like any other grant.
            // The owner and the authenticated-users and all-users groups are added with NONE
            // before the stored grants from rootACL.Grants.
            Amazon.S3.Model.S3Grantee ownerGrantee = new Amazon.S3.Model.S3Grantee();
            ownerGrantee.WithCanonicalUser(rootACL.Owner.Id, rootACL.Owner.DisplayName);

            //sometimes result is sophisticated, so we reset the control once again
            access.listView.Enabled = true;
            // Clearing first leaves no rows from an earlier result before the fixed three grantees
            // and the loaded grants go in.
            access.listView.Items.Clear();
            access.AddGrant(ownerGrantee, Amazon.S3.Model.S3Permission.NONE);
            access.AddGrant(Amazon.S3.Model.S3Grantee.AuthenticatedUserGroup, Amazon.S3.Model.S3Permission.NONE);
            access.AddGrant(Amazon.S3.Model.S3Grantee.AllUserGroup, Amazon.S3.Model.S3Permission.NONE);

            foreach (Amazon.S3.Model.S3Grant g in rootACL.Grants)
            {
                access.AddGrant(g.Grantee, g.Permission);
            }

        }

        //add user
        private void btnAdd_Click(object sender, EventArgs e)
        {
            DlgS3AddUser dlg = new DlgS3AddUser();
            dlg.StartPosition = FormStartPosition.CenterParent;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                String user = dlg.txtUser.Text;
                Amazon.S3.Model.S3Grantee grantee = new Amazon.S3.Model.S3Grantee();

                if (user.Contains("@") && user.Contains("."))
                {
                    grantee.WithEmailAddress(user);
                }
                else
                {
                    grantee.WithCanonicalUser(dlg.txtUser.Text, "Canonical ID");
                }

                // The new grantee starts with NONE; permissions are then set in the list.
                access.AddGrant(grantee, Amazon.S3.Model.S3Permission.NONE);
            }


        }

        //delete user
        private void btnDelete_Click(object sender, EventArgs e)
        {

            // Needs at least one selected row; otherwise the user is told and nothing changes.
            if (access.listView.SelectedItems.Count == 0)
            {
                MessageBox.Show("No user selected", "Message");
                return;
            }

            foreach (ListViewItem lvi in access.listView.SelectedItems)
            {
                AccessListViewItem avli = lvi as AccessListViewItem;

                if (avli == null)
                    continue;

                // Owner rows are kept and reported; every other selected row is removed from the
                // list only, not from S3.
                if (isOwner(avli.grantee) == true)
                {
                    MessageBox.Show("Owner will not be deleted", "Message");
                }
                else
                {
                    access.listView.Items.Remove(lvi);
                }
            }
        }

        //apply ACL from GUI back to S3

        public void SetACLBackToS3()
        {
            // Writes the list's ACL to the key the load step used; with no object key only the
            // bucket name is set, so the bucket's own ACL is replaced.
            try
            {
                Amazon.S3.Model.SetACLRequest setACLRequest = new Amazon.S3.Model.SetACLRequest();

                setACLRequest.WithBucketName(_ao.AmazonBucketRawName);
                if (_ao.AmazonObjectKey != null)
                {
                    if (requestKey != null)
                    {
                        // Example: folder "photos" loaded through "photos_$folder$" writes to that
                        // same marker key; if requestKey matches none of the three forms, the
                        // plain object key is used.
                        if ((requestKey == _ao.AmazonObjectKey) || (requestKey == _ao.AmazonObjectKey + "_$folder$") || (requestKey == _ao.AmazonObjectKey + "/"))
                        {
                            setACLRequest.WithKey(requestKey);
                        }
                        else
                        {
                            setACLRequest.WithKey(_ao.AmazonObjectKey);
                        }
                    }
                    else
                    {
                        setACLRequest.WithKey(_ao.AmazonObjectKey);
                    }
                }

                // S3 replaces the target's whole ACL with this list; it does not merge with the
                // grants already stored.
                setACLRequest.WithACL(access.ACL);

                if (client != null)
                    client.SetACL(setACLRequest);

            }
            catch (Exception ex)
            {
                // On failure the user chooses: Yes rethrows to the caller, No swallows the
                // exception and leaves S3 unchanged.
                if (MessageBox.Show(ex.Message + " (Would you like to report this issue to Tallanor?)", "Message", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    throw (ex);
                }

            }
        }

        /// <summary>
        /// Returns false only when building or sending the request throws; the message goes to
        /// trace output and the caller just counts the result.
        /// </summary>
        public bool SetS3ACLForKey(String ReqKey, S3AccessControlList ACL)
        {
            try
            {
                Amazon.S3.Model.SetACLRequest setACLRequest = new Amazon.S3.Model.SetACLRequest();

                setACLRequest.WithBucketName(_ao.AmazonBucketRawName);
                setACLRequest.WithKey(ReqKey);
                setACLRequest.WithACL(ACL);

                if (client != null)
                    client.SetACL(setACLRequest);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// S3 returns at most 1000 keys a call; the pages that follow start after NextMarker.
        /// </summary>
        private Amazon.S3.Model.ListObjectsResponse ListAllObjects(Amazon.S3.Model.ListObjectsRequest request)
        {
            // The same request object is moved forward with WithMarker, and the first response is
            // extended in place with the later pages' objects and prefixes, then returned.
            Amazon.S3.Model.ListObjectsResponse all = client.ListObjects(request);
            Amazon.S3.Model.ListObjectsResponse page = all;
            while (page.IsTruncated)
            {
                page = client.ListObjects(request.WithMarker(page.NextMarker));
                all.S3Objects.AddRange(page.S3Objects);
                all.CommonPrefixes.AddRange(page.CommonPrefixes);
            }
            return all;
        }

        //cascade change
        public void SetACLBackToS3Folder_Async()
        {
            // Runs aclworker_DoWork as a task in the global task list, labelled "SetACL" with this
            // item's URL.
            BackgroundTask task = FormMain.Global_TaskList.CreateAsyncWorker(new DoWorkEventHandler(aclworker_DoWork), "SetACL", this._ao.AmazonUrl);
            task.RunWorkerAsync();
        }

        private void aclworker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundTask task = sender as BackgroundTask;

            // Read once, so every key in the walk receives the same grant list.
            S3AccessControlList ACL = access.ACL;

            // Start prefix: a bucket with no key walks from the root (""); folder "photos" becomes
            // "photos/" so only keys below it match.
            String startKey = _ao.AmazonObjectKey;
            if (_ao.AmazonObjectKey == null && _ao.isBucket == true)
            {
                startKey = "";
            }
            else if (!startKey.EndsWith("/"))
            {
                startKey += "/";
            }

            // Breadth-first walk: each dequeued prefix is listed one level deep and its
            // sub-prefixes are queued for later.
            Queue<String> queue = new Queue<String>();
            queue.Enqueue(startKey);

            while (queue.Count > 0)
            {
                String rootKey = queue.Dequeue(); //already have / at the end

                task.ItemInQueue = queue.Count;

                try
                {
                    Amazon.S3.Model.ListObjectsRequest listRequest = new Amazon.S3.Model.ListObjectsRequest();
                    // With delimiter "/", S3 returns only keys directly under the prefix in
                    // S3Objects and deeper levels as CommonPrefixes, e.g. "photos/2020/".
                    listRequest.WithBucketName(_ao.AmazonBucketRawName).WithDelimiter("/");

                    //don't not include null or "" to Prefix, or Aws S3 client will throw a not found
                    if (!String.IsNullOrEmpty(rootKey))
                    {
                        listRequest.WithPrefix(rootKey);
                    }

                    Amazon.S3.Model.ListObjectsResponse response = ListAllObjects(listRequest);

                    int objectCount = 0;

                    foreach (Amazon.S3.Model.S3Object obj in response.S3Objects)
                    {
                        if (task.CancellationPending == true)
                        {
                            break;
                        }

                        // CustomCount1 counts only successful writes; failed keys show up only in
                        // trace output.
                        if (SetS3ACLForKey(obj.Key, ACL))
                            task.CustomCount1++;
                        objectCount++;

                        // Progress is reported every fifth object within a prefix, e.g. after
                        // objects 5, 10 and 15, plus once after each prefix.
                        if (objectCount % 5 == 0)
                        {
                            if (task != null)
                                task.ReportProgress(100 * task.ItemCompleted / task.ItemTotal, string.Format("{0}/{1} folders - ({2} ACLs set)", task.ItemCompleted, task.ItemTotal, task.CustomCount1));
                        }
                    }

                    // Cancellation ends the whole walk; prefixes still queued are left untouched.
                    if (task.CancellationPending == true)
                    {
                        break;
                    }

                    //key is already hierachical
                    foreach (String s in response.CommonPrefixes)
                    {
                        // Skipping the prefix being listed stops it from being queued again.
                        if (s != rootKey)
                        {
                            queue.Enqueue(s);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // A failed listing drops only this prefix and everything under it; the walk
                    // goes on with the rest of the queue.
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }

                // Counted as completed even after a failure, so the folder count keeps advancing.
                task.ItemCompleted++;

                if (task != null)
                {
                    task.ItemInQueue = queue.Count;
                    task.ReportProgress(100 * task.ItemCompleted / task.ItemTotal, string.Format("{0}/{1} folders - ({2} ACLs set)", task.ItemCompleted, task.ItemTotal, task.CustomCount1));
                }
            }
        }


        private void btnPublic_Click(object sender, EventArgs e)
        {

            // Adds a READ grant for all users in the list only; nothing reaches S3 until a write
            // method runs.
            access.AddGrant(Amazon.S3.Model.S3Grantee.AllUserGroup, Amazon.S3.Model.S3Permission.READ);
        }


        private void btnPrivate_Click(object sender, EventArgs e)
        {
            // Changes only the list view, like every edit button; S3 is updated only by a write
            // method.
            access.ClearNonOwnerRow();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            // The text is parsed as a Uri first, so a malformed URL throws and is traced instead
            // of being passed to Process.Start.
            String link = linkLabel1.Text;

            try
            {
                Uri uri = new Uri(link);

                System.Diagnostics.Process.Start(link);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void anonymousReadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            access.AddGrant(Amazon.S3.Model.S3Grantee.AllUserGroup, Amazon.S3.Model.S3Permission.READ);
        }

        private void anonymousReadWriteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Read/write adds two separate grants, READ and WRITE, for the same group.
            access.AddGrant(Amazon.S3.Model.S3Grantee.AllUserGroup, Amazon.S3.Model.S3Permission.READ);
            access.AddGrant(Amazon.S3.Model.S3Grantee.AllUserGroup, Amazon.S3.Model.S3Permission.WRITE);
        }

        private void aWSUserReadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            access.AddGrant(Amazon.S3.Model.S3Grantee.AuthenticatedUserGroup, Amazon.S3.Model.S3Permission.READ);
        }

        private void aWSUserReadWriteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            access.AddGrant(Amazon.S3.Model.S3Grantee.AuthenticatedUserGroup, Amazon.S3.Model.S3Permission.READ);
            access.AddGrant(Amazon.S3.Model.S3Grantee.AuthenticatedUserGroup, Amazon.S3.Model.S3Permission.WRITE);
        }

        /// <summary>
        /// Blocks the form while the load error stands and shows the notification text as the error
        /// beside OK.
        /// </summary>
        private void AmazonAccessControl_Validating(object sender, CancelEventArgs e)
        {
            if (error == true)
            {
                e.Cancel = true;
                errorProvider1.SetError(btnOK, lblNotification.Text);
            }
        }
    }
}
