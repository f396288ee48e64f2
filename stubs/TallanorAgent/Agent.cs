// Stand-in for the local agent that serves the drive at http://localhost:9678/, another program
// that can't be had here. It answers the program's requests from one settings file (see
// stubs/sample/agent.xml): each vdir's contents are the folder of the same name beside that file.
// The agent's own dialogs (mount, about, feedback, management console) are host UI that is not
// rebuilt: their commands are only written on the console.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace TallanorAgent
{
    public class Agent
    {
        public const string Prefix = "http://localhost:9678/";

        private HttpListener listener = new HttpListener();
        private XmlDocument settings = new XmlDocument();
        private string root;
        private Dictionary<string, string> vdirs = new Dictionary<string, string>();

        public Agent(string settingsFile)
        {
            this.settings.Load(settingsFile);
            this.root = Path.GetDirectoryName(Path.GetFullPath(settingsFile));
            foreach (XmlElement vdir in this.settings.DocumentElement.GetElementsByTagName("VDir"))
            {
                string name = vdir["Name"].InnerText;
                this.vdirs[name] = Path.Combine(this.root, name);
            }
        }

        public static void Main(string[] args)
        {
            new Agent(args[0]).Start();
            Console.WriteLine("Serving " + args[0] + " at " + Prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            this.listener.Prefixes.Add(Prefix);
            this.listener.Start();
            Thread thread = new Thread(new ThreadStart(this.Listen));
            thread.IsBackground = true;
            thread.Start();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.Handle), context);
            }
        }

        private void Handle(object state)
        {
            HttpListenerContext context = (HttpListenerContext)state;
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            string url = request.RawUrl;
            try
            {
                if (url.StartsWith("/resources"))
                {
                    this.HandleResource(request, response, this.ToLogicalPath(url.Substring("/resources".Length)));
                }
                else if (url.StartsWith("/sysinfo/url"))
                {
                    string path = Uri.UnescapeDataString(url.Substring("/sysinfo/url".Length));
                    string local = this.ToLocalPath(path);
                    string info = local != null && (File.Exists(local) || Directory.Exists(local)) ? Prefix + "resources" + Escape(path) : "";
                    Reply(response, 200, "<UrlInfo>" + SecurityElement.Escape(info) + "</UrlInfo>");
                }
                else if (url == "/sysinfo")
                {
                    XmlElement drive = this.settings.DocumentElement["SysLocalName"];
                    Reply(response, 200, "<SysInfo>" + (drive != null ? drive.OuterXml : "") + this.settings.DocumentElement["ClientVersion"].OuterXml + "</SysInfo>");
                }
                else if (url == "/profile" && request.Headers["PMCMethod"] == "GetVdirList")
                {
                    Reply(response, 200, this.TableXml("VDir", new string[] { "Name", "SPId", "SafeCardId" }));
                }
                else if (url == "/mysafe" && request.Headers["PMCMethod"] == "enumcards")
                {
                    Reply(response, 200, this.TableXml("SafeCard", new string[] { "SafeCardId", "UserName", "Password" }));
                }
                else if (url == "/schedule/drop" && request.HttpMethod == "POST")
                {
                    this.Drop(ReadBody(request));
                    Reply(response, 200, "");
                }
                else if (url == "/message" && request.HttpMethod == "POST")
                {
                    Console.WriteLine("message: " + ReadBody(request));
                    Reply(response, 200, "");
                }
                else
                {
                    Reply(response, 404, "");
                }
            }
            catch (Exception x)
            {
                Console.WriteLine(request.HttpMethod + " " + url + ": " + x.Message);
                Reply(response, 500, "");
            }
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static void Reply(HttpListenerResponse response, int status, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>
        /// "/HOME" is the root when rebranded; each segment is percent-decoded.
        /// </summary>
        private string ToLogicalPath(string encoded)
        {
            if (encoded == "/HOME" || encoded.StartsWith("/HOME/"))
            {
                encoded = encoded.Substring("/HOME".Length);
            }
            StringBuilder sb = new StringBuilder();
            foreach (string segment in encoded.Split('/'))
            {
                if (segment.Length != 0)
                {
                    sb.Append("/" + Uri.UnescapeDataString(segment));
                }
            }
            return sb.Length == 0 ? "/" : sb.ToString();
        }

        private static string Escape(string logicalPath)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string segment in logicalPath.Split('/'))
            {
                if (segment.Length != 0)
                {
                    sb.Append("/" + Uri.EscapeDataString(segment));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The folder or file behind a drive path; null for the root or an unknown vdir.
        /// </summary>
        private string ToLocalPath(string logicalPath)
        {
            string[] parts = logicalPath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string folder;
            if (parts.Length == 0 || !this.vdirs.TryGetValue(parts[0], out folder))
            {
                return null;
            }
            for (int i = 1; i < parts.Length; i++)
            {
                if (parts[i] == "..")
                {
                    return null;
                }
                folder = Path.Combine(folder, parts[i]);
            }
            return folder;
        }

        private string TableXml(string name, string[] columns)
        {
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add(name);
            foreach (string column in columns)
            {
                table.Columns.Add(column);
            }
            foreach (XmlElement e in this.settings.DocumentElement.GetElementsByTagName(name))
            {
                DataRow row = table.NewRow();
                foreach (string column in columns)
                {
                    row[column] = e[column] != null ? e[column].InnerText : "";
                }
                table.Rows.Add(row);
            }
            StringWriter writer = new StringWriter();
            ds.WriteXml(writer);
            return writer.ToString();
        }

        private void HandleResource(HttpListenerRequest request, HttpListenerResponse response, string path)
        {
            string local = this.ToLocalPath(path);
            string method = request.HttpMethod;
            if (method == "PROPFIND" && (path == "/" || (local != null && Directory.Exists(local))))
            {
                Reply(response, 207, this.PropFind(path, local));
                return;
            }
            if (local == null)
            {
                Reply(response, 404, "");
                return;
            }
            if (method == "MKCOL")
            {
                Directory.CreateDirectory(local);
                Reply(response, 201, "");
                return;
            }
            else if (method == "PUT")
            {
                using (FileStream file = File.Create(local))
                {
                    request.InputStream.CopyTo(file);
                }
                Reply(response, 201, "");
                return;
            }
            else if (method == "GET" && File.Exists(local))
            {
                byte[] body = File.ReadAllBytes(local);
                response.ContentType = "application/octet-stream";
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
                return;
            }
            else if (method == "DELETE" && (File.Exists(local) || Directory.Exists(local)))
            {
                if (Directory.Exists(local))
                {
                    Directory.Delete(local, true);
                }
                else
                {
                    File.Delete(local);
                }
                Reply(response, 204, "");
                return;
            }
            else if (method == "MOVE" && (File.Exists(local) || Directory.Exists(local)))
            {
                // Destination is a full URL; its path is read as a request path is.
                string destination = request.Headers["Destination"];
                destination = destination.Substring(destination.IndexOf('/', destination.IndexOf("//") + 2));
                string target = this.ToLocalPath(this.ToLogicalPath(destination.Substring("/resources".Length)));
                if (Directory.Exists(local))
                {
                    Directory.Move(local, target);
                }
                else
                {
                    File.Move(local, target);
                }
                Reply(response, 201, "");
                return;
            }
            Reply(response, 404, "");
        }

        /// <summary>
        /// Depth 1: the folder itself, then one response per child. The root lists the vdirs.
        /// Each child's href is the folder's href, "/" and its name, with "%" written as "%25".
        /// </summary>
        private string PropFind(string path, string local)
        {
            List<FileSystemInfo> children = new List<FileSystemInfo>();
            if (local == null)
            {
                foreach (string folder in this.vdirs.Values)
                {
                    children.Add(new DirectoryInfo(folder));
                }
            }
            else
            {
                children.AddRange(new DirectoryInfo(local).GetFileSystemInfos());
            }

            string href = path.Replace("%", "%25");
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><a:multistatus xmlns:a=\"DAV:\">");
            sb.Append("<a:response><a:href>" + SecurityElement.Escape(href) + "</a:href></a:response>");
            foreach (FileSystemInfo child in children)
            {
                bool folder = child is DirectoryInfo;
                sb.Append("<a:response><a:href>" + SecurityElement.Escape(href.TrimEnd('/') + "/" + child.Name.Replace("%", "%25")) + "</a:href><a:propstat><a:prop>");
                sb.Append("<a:getcontentlength>" + (folder ? 0 : ((FileInfo)child).Length) + "</a:getcontentlength>");
                sb.Append("<a:creationdate>" + XmlConvert.ToString(child.CreationTimeUtc, XmlDateTimeSerializationMode.Utc) + "</a:creationdate>");
                sb.Append("<a:getlastmodified>" + child.LastWriteTimeUtc.ToString("r") + "</a:getlastmodified>");
                sb.Append("<a:iscollection>" + (folder ? 1 : 0) + "</a:iscollection>");
                sb.Append("<a:ishidden>" + ((child.Attributes & FileAttributes.Hidden) != 0 ? 1 : 0) + "</a:ishidden>");
                sb.Append("<a:isreadonly>" + ((child.Attributes & FileAttributes.ReadOnly) != 0 ? 1 : 0) + "</a:isreadonly>");
                sb.Append("</a:prop></a:propstat></a:response>");
            }
            sb.Append("</a:multistatus>");
            return sb.ToString();
        }

        /// <summary>
        /// The first line is the target, each other a source; "@:\a\b" names drive path "/a/b",
        /// anything else a local path. Each source is copied into the target.
        /// </summary>
        private void Drop(string body)
        {
            string[] lines = body.Split('\n');
            string target = this.FromDropPath(lines[0]);
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length != 0)
                {
                    string source = this.FromDropPath(lines[i]);
                    Copy(source, Path.Combine(target, Path.GetFileName(source.TrimEnd(Path.DirectorySeparatorChar))));
                }
            }
        }

        private string FromDropPath(string line)
        {
            if (line.StartsWith("@:"))
            {
                return this.ToLocalPath(line.Substring(2).Replace('\\', '/'));
            }
            return line;
        }

        private static void Copy(string source, string target)
        {
            if (File.Exists(source))
            {
                File.Copy(source, target, true);
                return;
            }
            Directory.CreateDirectory(target);
            foreach (string entry in Directory.GetFileSystemEntries(source))
            {
                Copy(entry, Path.Combine(target, Path.GetFileName(entry)));
            }
        }
    }
}
