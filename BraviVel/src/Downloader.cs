using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;

namespace BraviVel
{
    /// <summary>
    /// Passes the Downloader itself, letting one handler serve several downloaders.
    /// </summary>
    public delegate void TaskDoneHandler(Downloader obj, string error);

    /// <summary>
    /// Opens a drive file: downloads it into the working directory, opens it with its application
    /// and, when that application exits having changed the file, puts it back to the same path.
    /// </summary>
    public class Downloader
    {
        private static int lastId = 0;

        public int id;
        public string ShortFileName;
        public string ApplicationName;
        public string ApplicationPath;

        public event DownloadProgressChangedEventHandler DownloadProgressChanged;
        public event TaskDoneHandler TaskDone;

        private string url;
        private string localPath;
        private byte[] downloadedHash;

        public Downloader(string logicalPath)
        {
            this.id = Interlocked.Increment(ref lastId);
            this.ShortFileName = logicalPath.Substring(logicalPath.LastIndexOf('/') + 1);
            this.url = WebDavClient.UrlEncodeUri(logicalPath, true);
            this.localPath = Path.Combine(GetWorkingDir(), this.ShortFileName);
        }

        /// <summary>
        /// The folder that downloads and uploads go through, created when missing.
        /// </summary>
        public static string GetWorkingDir()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Tallanor Working Directory");
            Directory.CreateDirectory(dir);
            return dir;
        }

        public bool IsGood()
        {
            return this.ShortFileName.Length != 0;
        }

        public void StartIt()
        {
            WebClient client = new WebClient();
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.client_DownloadProgressChanged);
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(this.client_DownloadFileCompleted);
            client.DownloadFileAsync(new Uri(this.url), this.localPath);
        }

        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (this.DownloadProgressChanged != null)
            {
                this.DownloadProgressChanged(this, e);
            }
        }

        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                this.Done(e.Error.Message);
                return;
            }

            Process process;
            try
            {
                this.downloadedHash = HashFile(this.localPath);
                process = OpenFile(this.localPath);
            }
            catch (Exception x)
            {
                this.Done(x.Message);
                return;
            }

            // With no process to watch (the file went to an application already running), the
            // file cannot be put back.
            if (process == null)
            {
                this.Done(null);
                return;
            }

            try
            {
                this.ApplicationName = process.ProcessName;
                this.ApplicationPath = process.MainModule.FileName;
            }
            catch (Exception x)
            {
                Trace.WriteLine(x.Message);
            }

            BackgroundWorker watcher = new BackgroundWorker();
            watcher.DoWork += new DoWorkEventHandler(this.watcher_DoWork);
            watcher.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.watcher_RunWorkerCompleted);
            watcher.RunWorkerAsync(process);
        }

        /// <summary>
        /// Windows opens a file with the application its type is associated with; elsewhere the
        /// desktop's opener, xdg-open, does (Mono's shell execute does not reach it).
        /// </summary>
        private static Process OpenFile(string path)
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                return Process.Start(path);
            }
            ProcessStartInfo info = new ProcessStartInfo("xdg-open", "\"" + path + "\"");
            info.UseShellExecute = false;
            return Process.Start(info);
        }

        private void watcher_DoWork(object sender, DoWorkEventArgs e)
        {
            ((Process)e.Argument).WaitForExit();

            byte[] hash = HashFile(this.localPath);
            if (Convert.ToBase64String(hash) != Convert.ToBase64String(this.downloadedHash))
            {
                new WebClient().UploadFile(this.url, "PUT", this.localPath);
            }
        }

        private void watcher_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Done(e.Error == null ? null : e.Error.Message);
        }

        private void Done(string error)
        {
            if (this.TaskDone != null)
            {
                this.TaskDone(this, error);
            }
        }

        private static byte[] HashFile(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return MD5.Create().ComputeHash(stream);
            }
        }
    }
}
