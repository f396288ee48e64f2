/*
 * Covers the exception viewer in three ways. First, an exception escaping a handler run by the
 * message loop reaches the program's thread-exception handler and opens the viewer. Second, Report
 * posts the innermost exception to a feedback page and hides the dialog, even when the post cannot
 * be delivered. Third, Email puts the report on the clipboard before handing a mailto to the
 * shell. Viewer builds a dialog for an outer exception that wraps an InvalidOperationException, so
 * the tests can tell which level each action uses.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using BraviVel.AmazonS3;
using Xunit;

namespace BraviVel.Tests
{
    public class ExceptionViewerTests
    {
        private static DlgExceptionViewer Viewer()
        {
            DlgExceptionViewer dlg = new DlgExceptionViewer(new Exception("outer", new InvalidOperationException("inner")));
            dlg.Show();
            return dlg;
        }

        [Fact]
        public void ReportedExceptionFromAHandlerOpensTheViewer()
        {
            Ui.Run(delegate
            {
                // Application_ThreadException is private and static on Program. It is found by
                // reflection and attached for this test only, then detached in finally.
                MethodInfo handler = typeof(FormMain).Assembly.GetType("BraviVel.Program").GetMethod("Application_ThreadException", BindingFlags.Static | BindingFlags.NonPublic);
                ThreadExceptionEventHandler programHandler = (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler), handler);
                Application.ThreadException += programHandler;
                try
                {
                    File.WriteAllText(Drive.Local("/S3/sample-bucket/doomed.txt"), "");
                    AmazonObject o = (AmazonObject)AmazonObject.CreateAmazonObjectFunc("/S3/sample-bucket/doomed.txt", false);
                    AmazonAccessControl dlg = new AmazonAccessControl(o, AmazonKeyStore.GetKey("s3-card"));
                    dlg.Show();
                    // Waits for the ACL to load, then deletes the object. The later SetACLBackToS3
                    // call therefore fails with a missing-key S3 exception.
                    Ui.WaitFor(delegate { return ((AccessListView)Ui.Field(dlg, "access")).listView.Items.Count == 3; });
                    File.Delete(Drive.Local("/S3/sample-bucket/doomed.txt"));

                    string tree = null;
                    string text = null;
                    // The message shown first is answered Yes, after which the viewer appears and
                    // its answer below reads the tree and text.
                    Ui.Answer("Message", delegate(Form f) { f.DialogResult = DialogResult.Yes; });
                    Ui.Answer("DlgExceptionViewer", delegate(Form f)
                    {
                        TreeNode root = ((TreeView)Ui.Field(f, "treeView1")).Nodes[0];
                        tree = root.Text + ">" + root.Nodes[0].Text;
                        text = ((TextBox)Ui.Field(f, "txtException")).Text;
                        f.Close();
                    });
                    // A handler run by the message loop, as a click's is.
                    Panel panel = new Panel();
                    bool painted = false;
                    // The painted flag makes the failing call run once, however many times the
                    // panel repaints.
                    panel.Paint += delegate
                    {
                        if (!painted)
                        {
                            painted = true;
                            dlg.SetACLBackToS3();
                        }
                    };
                    dlg.Controls.Add(panel);
                    // Invalidate queues a paint, so the call happens inside the message loop
                    // rather than on this stack.
                    panel.Invalidate();
                    Ui.WaitFor(delegate { return text != null; });
                    // The tree's root node is "Root", and its first child is the exception type.
                    Assert.Equal("Root>Amazon.S3.AmazonS3Exception", tree);
                    // Line endings are normalised so the comparison does not depend on the
                    // platform's newline.
                    Assert.Contains("Amazon.S3.AmazonS3Exception\r\n Message=The specified key does not exist.", text.Replace(Environment.NewLine, "\r\n"));
                    dlg.Close();
                }
                finally
                {
                    Application.ThreadException -= programHandler;
                }
            });
        }

        [Fact]
        public void ReportPostsTheInnermostExceptionAndCloses()
        {
            Ui.Run(delegate
            {
                HttpListener listener = new HttpListener();
                // A local listener on port 9679 stands in for the proxy. It records the Host
                // header and path the request was sent for, and the form body.
                listener.Prefixes.Add("http://*:9679/");
                listener.Start();
                string body = null;
                string address = null;
                listener.BeginGetContext(delegate(IAsyncResult ar)
                {
                    HttpListenerContext context = listener.EndGetContext(ar);
                    address = context.Request.Headers["Host"] + context.Request.Url.AbsolutePath;
                    body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    context.Response.Close();
                }, null);

                IWebProxy proxy = WebRequest.DefaultWebProxy;
                // Every WebRequest now goes through the listener. The original proxy is restored
                // in finally.
                WebRequest.DefaultWebProxy = new WebProxy("http://localhost:9679/");
                try
                {
                    DlgExceptionViewer dlg = Viewer();
                    Ui.Call(dlg, "btnReport_Click", dlg, EventArgs.Empty);
                    // Report hides the dialog once it has posted.
                    Assert.False(dlg.Visible);
                    Assert.Equal("www.nimbusware.example/p/umfeedback.aspx", address);
                    System.Collections.Specialized.NameValueCollection form = HttpUtility.ParseQueryString(body);
                    // v and n both carry the version string, and _postback is "1". c starts with
                    // the inner exception's type, not the outer one.
                    Assert.Equal("2.4.1", form["v"]);
                    Assert.Equal("2.4.1", form["n"]);
                    Assert.Equal("1", form["_postback"]);
                    Assert.StartsWith("System.InvalidOperationException", form["c"]);

                    // With the listener closed the second post cannot be delivered, yet the dialog
                    // still hides.
                    listener.Close();
                    dlg = Viewer();
                    Ui.Call(dlg, "btnReport_Click", dlg, EventArgs.Empty);
                    Assert.False(dlg.Visible);
                }
                finally
                {
                    WebRequest.DefaultWebProxy = proxy;
                }
            });
        }

        [Fact]
        public void EmailCopiesTheReportAndHandsTheSystemAMailto()
        {
            Ui.Run(delegate
            {
                DlgExceptionViewer dlg = Viewer();
                // The exception arrives wrapped in TargetInvocationException by the reflective
                // call. Its inner Win32Exception comes from handing the mailto to the shell.
                TargetInvocationException handedOn = Assert.Throws<TargetInvocationException>(delegate { Ui.Call(dlg, "btnEmail_Click", dlg, EventArgs.Empty); });
                Assert.IsType<Win32Exception>(handedOn.InnerException);
                // The clipboard was filled before the shell call failed. Its text starts with the
                // version, a colon and the inner exception's type.
                Assert.StartsWith("2.4.1:System.InvalidOperationException", Clipboard.GetText());
                dlg.Close();
            });
        }
    }
}
