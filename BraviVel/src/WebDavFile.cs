/*
 * Talks over HTTP to a local service at a fixed localhost port, using WebDAV-style requests
 * (MKCOL, DELETE, MOVE, PROPFIND) under a resources root, GET requests for system info, virtual
 * directories and card lists, and a POST that schedules transfers. Paths are split on slashes and
 * each segment is percent-encoded byte by byte before being appended to HostUrl. The static query
 * methods store their results in public static fields, which the lookup methods read, so
 * GetVdirList must succeed before LookUpSPID or LookUpSCID can return anything. PropFind reports
 * each child entry through the FoundProperty event. Network and parse errors are caught and
 * traced, so callers see only unchanged state or null.
 */
using System;
using System.Net;
using System.Web;
using System.IO;
using System.Text;
using System.Xml;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Qios.DevSuite.Components;
using System.Data;
using System.Data.Odbc;

namespace BraviVel
{
   /// <summary>
   /// One entry reported by PropFind, filled from the href, content length, dates and 0/1 flags of
   /// a single response element.
   /// </summary>
   public class WebDavFile
   {
       public string  Name;
       public long Size;
       public DateTime LastWriteTime;
       public DateTime CreateTime;
       public bool isFolder, isHidden, isReadOnly;
   }

	/// <summary>
	/// A client representation of the WebDav protocol
	/// </summary>
	public class WebDavClient
	{
       public const string cDriveLetter = "@:";

           /// <summary>
           /// Static initializers run in textual order, so this must stay above the URLs built from
           /// it; otherwise they would concatenate null and become, for example, just "sysinfo".
           /// </summary>
           static string MasterHostUrl = "http://localhost:9678/";
           static string SysInfoUrl = MasterHostUrl + "sysinfo";
           static string ProfileUrl = MasterHostUrl + "profile";
           static string SafeCardUrl = MasterHostUrl + "mysafe";
           static string UrlInfoUrl = MasterHostUrl + "sysinfo/url";

           /// <summary>
           /// Set only by GetSysInfo, and null until a response contains the matching element.
           /// </summary>
           public static string siDriveLetter = null;
           public static string siClientVersion = null;
           /// <summary>
           /// Replaced by GetVdirList and scanned by LookUpSPID and LookUpSCID; SafeCardDS is
           /// replaced by GetSafeCardList.
           /// </summary>
           public static DataTable VdirsTable = null;
           public static DataSet  SafeCardDS = null;

        /// <summary>
        /// Handlers run synchronously on the thread calling PropFind, once per child entry; add and
        /// remove are synchronized on the instance.
        /// </summary>
        private FoundPropertyHandler foundPropertyHandler;
        public event FoundPropertyHandler FoundProperty
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add        { foundPropertyHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove     { foundPropertyHandler -= value; }
        }

        private static string HostUrl
        {
            get
            {
                if (!Rebranding.IsRebranded)
                    return MasterHostUrl + "resources";
                else
                    return MasterHostUrl + "resources/HOME";
            }
        }

        /// <summary>
        /// The body is desc followed by one line per entry, each ended by '\n'. For example, "up"
        /// with {"a","b"} gives "up\na\nb\n". Non-string entries append nothing but still add a
        /// line break. Errors are only traced.
        /// </summary>
        public static void ScheduleUploadDownload(string desc, Array fileList)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(desc);
                sb.Append('\n');

                string fileName;
                foreach (object obj in fileList)
                {
                    fileName = obj as string;
                    sb.Append(fileName);
                    sb.Append('\n');
                }

                string data = sb.ToString();
                // ContentLength must be the UTF-8 byte count, not the char count: "é" is one char
                // but two bytes.
                byte[] utf8Str = Encoding.UTF8.GetBytes(data);

                string schedUrl = MasterHostUrl + "schedule/drop";
                
                HttpWebRequest req = (HttpWebRequest) HttpWebRequest.Create(schedUrl);
                
                req.Method = "POST";

                req.ContentType = "text/html; charset=utf-8";

                req.ContentLength = utf8Str.Length;

                using (Stream strmRequest = req.GetRequestStream())
                {
                    strmRequest.Write(utf8Str, 0, utf8Str.Length);
                }
                // The response is read only to complete the request, and it is closed to release
                // the connection.
                req.GetResponse().Close();
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.Message);
            }
        }
		/// <summary>
		/// GetResponse throws for HTTP error statuses, and that is only traced, so the caller
		/// cannot tell whether the collection was created. Encoding runs outside the try, so a null
		/// folder throws to the caller.
		/// </summary>
		public void MkCol(string folder)
		{
			string sURI = UrlEncodeUri(folder, true);

			try
			{
				HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(sURI);
				req.Method = "MKCOL";
				HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
				resp.Close();
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine(exc.Message);
			}
		}

		/// <summary>
		/// Same pattern as MkCol: an error status is traced, not reported, and a null path throws
		/// before the try.
		/// </summary>
		public void Delete(string FolderOrFile)
		{
			string sURI = UrlEncodeUri(FolderOrFile, true);

			try
			{
				HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(sURI);
				req.Method = "DELETE";
				HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
				resp.Close();
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine(exc.Message);
			}
		}

		public void Move(string srcPath, string destPath)
		{
			try
			{
				// Here the encoding is inside the try, so a null path is traced rather than
				// thrown.
				string srcUrl  = UrlEncodeUri(srcPath, true);
				string destUrl = UrlEncodeUri(destPath, true);

				HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(srcUrl);
				req.Method = "MOVE";
				// Destination carries the full encoded URL including the host, not a relative
				// path.
				req.Headers.Add("Destination", destUrl);
				HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
				resp.Close();
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine(exc.Message);
			}
		}

        /// <summary>
        /// Reads the first SysLocalName and ClientVersion elements and stores their trimmed text; a
        /// missing element leaves the previous static value in place.
        /// </summary>
        public static void GetSysInfo()
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(SysInfoUrl);
                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();

                Stream strm = resp.GetResponseStream();
                using (StreamReader sr = new StreamReader(strm))
                {
                    string xml = sr.ReadToEnd();

                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, DTDs and external entities in the response are not
                    // fetched.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(xml);

                    // Drive letter for mounted drive
                    XmlNodeList nl = xmlDoc.GetElementsByTagName("SysLocalName");
                    if ((nl != null) && (nl.Count != 0))
                    {
                        XmlNode nd = nl[0];
                        siDriveLetter = nd.InnerText.Trim();
                    }

                    // Client version 
                    nl = xmlDoc.GetElementsByTagName("ClientVersion");
                    if ((nl != null) && (nl.Count != 0))
                    {
                        XmlNode nd = nl[0];
                        siClientVersion = nd.InnerText.Trim();
                    }
                }
                resp.Close();
            }
            catch (Exception exx)
            {
                System.Diagnostics.Trace.WriteLine(exx.Message);
            }
        }

        /// <summary>
        /// Maps 0–15 to a lowercase hex digit, for example 11 → 'b', and any other value to '?'.
        /// WOSUrlEncodeUTF8 only stays within range for chars below 256, which UrlEncodeUtf8Str
        /// guarantees.
        /// </summary>
        public static char toHex(int c)
        {
            if ((c >= 0) && (c <= 9))
                return (char) ('0'+c);
            if ((c >= 10) && (c <= 15))
                return (char) ('a' +c-10);
            return '?';
        }

        
        // replace all non-escape-able chars to its hex form in the form of %HH
        public static string WOSUrlEncodeUTF8(string sUtf8)
        {
            // Two passes: the first computes the exact output length, so the second can fill a
            // fixed array without resizing.
            char[] arr = sUtf8.ToCharArray();
            
            // get size of the string to copy to
            int nSize = 0;
            int i;
            for (i = 0; i < arr.Length; i++)
            {
                char c = arr[i];
                // Only ASCII letters and digits pass through; everything else, including '-', '.',
                // '_' and space, becomes %HH, so "a b" → "a%20b".
                if((c < 0x7f) && Char.IsLetterOrDigit(c))
                    nSize++;
                else
                    nSize += 3;
            }
        
            // make up new string
            char[] arrEsc = new char[nSize];
            int nCur = 0;
            for (i = 0; i < arr.Length; i++)
            {
                char c = arr[i];
                if((c < 0x7f) && Char.IsLetterOrDigit(c)) 
                {
                    arrEsc[nCur] = c;
                    nCur++;
                }
                else 
                {
                    arrEsc[nCur] = '%';  nCur++; 
                    // byt is the high nibble and rem the low one: '/' (0x2F) gives 2 and 15, so
                    // "%2f".
                    int byt = c/16;
                    int rem = c%16;
                    arrEsc[nCur] = toHex(byt);  nCur++; 
                    arrEsc[nCur] = toHex(rem);  nCur++; 
                }
            }
            
            return new string(arrEsc);
        }
        
        public static string GetUrlInfo(string path)
        {
            try
            {
                string utf8Str = UrlEncodeUtf8Str(path);

                string uriStr = UrlInfoUrl + utf8Str;
                string urlInfo = null;

                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(uriStr);
                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();

                Stream strm = resp.GetResponseStream();
                using (StreamReader sr = new StreamReader(strm))
                {
                    string xml = sr.ReadToEnd();

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(xml);

                    // Url info for the path
                    XmlNodeList nl = xmlDoc.GetElementsByTagName("UrlInfo");
                    if ((nl != null) && (nl.Count != 0))
                    {
                        XmlNode nd = nl[0];
                        urlInfo = nd.InnerText.Trim();
                    }
                }
 
                resp.Close();
                return urlInfo;
            }
            catch (Exception exx)
            {
                System.Diagnostics.Trace.WriteLine(exx.Message);
                return null;
            }
        }

        /// <summary>
        /// Widens each UTF-8 byte to one char so that WOSUrlEncodeUTF8 escapes bytes rather than
        /// UTF-16 units: "é" → C3 A9 → "%c3%a9".
        /// </summary>
        private static string UrlEncodeUtf8Str(string path)
        {
            byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes(path);
            char[] a = new char[utf8Bytes.Length];
            for (int ix = 0; ix < utf8Bytes.Length; ix++)
                a[ix]   = (char) utf8Bytes[ix];
            return WOSUrlEncodeUTF8(new string(a));
        }

        /// <summary>
        /// Returns null for every input; the encoded URI is built and discarded, and any exception
        /// from encoding is swallowed.
        /// </summary>
        public string GetFile(string file)
		{
			if (file == null)
				return null;

			try
			{
                UrlEncodeUri(file, true);
			}
			catch (Exception)
			{
			}

			return null;
		}

		public void PropFind(string folder)
		{
			if (folder == null)
				return;
			
			HttpWebResponse resp = null;
			try
			{
				string sURI = UrlEncodeUri(folder, true);

				HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(sURI);
				req.Method = "PROPFIND";
				// Depth 1 returns the folder itself plus its immediate children.
				req.Headers["depth"] = "1";
				resp = (HttpWebResponse)req.GetResponse();
				Stream strm = resp.GetResponseStream();

				XmlTextReader r = new XmlTextReader(strm);
				r.XmlResolver = null;

				r.Read();
				bool bFirst = true;
				int nFullPathOffset = 0;

				// ReadToFollowing matches qualified names, so the response must use the prefix "a"
				// for these elements.
				while (r.ReadToFollowing("a:response"))
				{
					r.ReadToFollowing("a:href");

					string href = null;
					try	
					{

                        href = r.ReadElementContentAsString();
                    }	
					catch (Exception)
                    {
                        // When href cannot be read, an identical second PROPFIND is sent and its
                        // raw body is written to the trace. href then stays null, so its next use
                        // throws and the outer catch ends the listing.
                        HttpWebRequest req2 = (HttpWebRequest)HttpWebRequest.Create(sURI);
                        req2.Method = "PROPFIND";
                        req2.Headers["depth"] = "1";
                        HttpWebResponse resp2 = (HttpWebResponse)req2.GetResponse();
                        Stream s = resp2.GetResponseStream();
                        byte[] buffer = new byte[4096];
                        int bytesRead = 0;

                        do {
                            bytesRead = s.Read(buffer, 0, buffer.Length);
                            if (bytesRead > 0)
                            {
                                string ss = System.Text.Encoding.UTF8.GetString(buffer, 0, bytesRead);
                                System.Diagnostics.Trace.Write(ss);
                            }
                        } while (bytesRead > 0);
                        resp2.Close();
                    }
					// The first response is the folder itself. Its href length, plus one when
					// there is no trailing slash, is the prefix removed from each child:
					// "/resources/docs" (15) → offset 16, so "/resources/docs/x.txt" → "x.txt".
					if (bFirst)
					{
						bFirst = false;
						nFullPathOffset = href.Length;
						if (!href.EndsWith("/"))
							nFullPathOffset++;
					}
					else
					{
                        WebDavFile foundFile = new WebDavFile();

                        foundFile.Name = href.Substring(nFullPathOffset);
                        // Only the "%25" escape is undone; others such as "%20" remain in Name.
                        foundFile.Name = foundFile.Name.Replace("%25", "%");

                        // ReadToFollowing searches past the current response, so an entry lacking
                        // this element would take its value from a later one.
                        r.ReadToFollowing("a:getcontentlength");
						foundFile.Size = r.ReadElementContentAsLong();

						// ReadElementContentAs* leaves the reader on the next node; if that node
						// is already the wanted element, calling ReadToFollowing would skip past
						// it, so it is called only when the reader is elsewhere.
						if (! r.IsStartElement("a:creationdate"))
							r.ReadToFollowing("a:creationdate");
						foundFile.CreateTime = r.ReadElementContentAsDateTime();

						if (! r.IsStartElement("a:getlastmodified"))
							r.ReadToFollowing("a:getlastmodified");
						string getLastModified = r.ReadElementContentAsString();
						// Unlike creationdate, which is read in XML date format, this value is
						// parsed with the current culture's rules.
						foundFile.LastWriteTime = DateTime.Parse(getLastModified);

						if (! r.IsStartElement("a:iscollection"))
							r.ReadToFollowing("a:iscollection");
						int isCollection = r.ReadElementContentAsInt();
						// Only 1 sets a flag; any other integer means false.
						foundFile.isFolder = isCollection==1;

						if (! r.IsStartElement("a:ishidden"))
							r.ReadToFollowing("a:ishidden");
						int isHidden = r.ReadElementContentAsInt();
						foundFile.isHidden = isHidden==1;

						if (! r.IsStartElement("a:isreadonly"))
							r.ReadToFollowing("a:isreadonly");
						int isReadOnly = r.ReadElementContentAsInt();
						foundFile.isReadOnly = isReadOnly==1;

						if (foundPropertyHandler!=null)
							foundPropertyHandler(foundFile);
					}
				}
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine(exc.Message);
			}
			finally
			{
				// Closing the response also closes the stream that the reader reads.
				if (resp != null)
					resp.Close();
			}
		}

        /// <summary>
        /// Splits on both slash kinds and drops empty segments, so "\\a//b\\" → HostUrl + "/a/b",
        /// and an empty or all-slash path → HostUrl + "/". With AddHostUrl false the result starts
        /// with "/". A null folder throws at Split.
        /// </summary>
        public static string UrlEncodeUri(string folder, bool AddHostUrl)
        {
            char[] slashes = { '/', '\\' };

            String[] portions = folder.Split(slashes);

            StringBuilder sb = new StringBuilder();

            if (AddHostUrl)
                sb.Append(HostUrl);

            bool added = false;

            foreach (String portion in portions)
            {
                if (portion.Length != 0)
                {
                    added = true;
                    sb.Append("/");

                    sb.Append(UrlEncodeUtf8Str(portion));
                }
            }

            if (! added)
                sb.Append("/");

            return sb.ToString();
        }

        /// <summary>
        /// The header values select the server-side operation. The DataSet reads the raw stream;
        /// the StreamReader is never read, but disposing it closes the stream.
        /// </summary>
        public static void GetVdirList()
        {
            try
            {
                HttpWebRequest vreq = (HttpWebRequest)HttpWebRequest.Create(ProfileUrl);
                vreq.Method = "GET";
                vreq.Headers.Add("XMLHttpRequest", "1");
                vreq.Headers.Add("PMCMethod", "GetVdirList");
                HttpWebResponse vresp = (HttpWebResponse)vreq.GetResponse();

                Stream vstrm = vresp.GetResponseStream();
                using (StreamReader vsr = new StreamReader(vstrm))
                {
                    DataSet vds = new DataSet();
                    vds.ReadXml(vstrm);
                    // Tables["VDir"] is null when the response has no such table, and that null
                    // replaces any earlier table.
                    VdirsTable = vds.Tables["VDir"];
                }

                vresp.Close();
            }
            catch (Exception exx)
            {
                System.Diagnostics.Trace.WriteLine(exx.Message);
            }
        }

        /// <summary>
        /// The fixed header values select the card enumeration. SafeCardDS is assigned before
        /// ReadXml, so a failed read leaves an empty or partly filled set in place.
        /// </summary>
        public static void GetSafeCardList()
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(SafeCardUrl);
                req.Method = "GET";
                req.Headers.Add("XMLHttpRequest", "2");
                req.Headers.Add("PMCMethod", "enumcards");
                req.Headers.Add("UserName", "Local User");
                req.Headers.Add("PasswordHash", "xxx");
                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                Stream strm = resp.GetResponseStream();
                using (StreamReader sr = new StreamReader(strm))
                {
                    SafeCardDS = new DataSet();
                    SafeCardDS.ReadXml(strm);
                }

                resp.Close();
            }
            catch (Exception exx)
            {
                System.Diagnostics.Trace.WriteLine(exx.Message);
            }
        }

        /// <summary>
        /// Linear scan returning the SPId of the first row whose Name equals name (case-sensitive).
        /// A non-string cell such as DBNull gives null. A missing column throws ArgumentException,
        /// which is not caught here.
        /// </summary>
        public static string LookUpSPID(string name) 
        {
           if (name == null)
              return null;

           if (VdirsTable == null)
                return null;

            foreach (System.Data.DataRow dr in VdirsTable.Rows)
            {
                string vname = dr["Name"] as string;

                if (name == vname)
                {
                    return dr["SPId"] as string;
                }
            }

            return null;
        }

        /// <summary>
        /// Same scan as LookUpSPID, returning the SafeCardId column instead.
        /// </summary>
        public static string LookUpSCID(string name)
        {
            if (name == null)
                return null;

            if (VdirsTable == null)
                return null;

            foreach (System.Data.DataRow dr in VdirsTable.Rows)
            {
                string vname = dr["Name"] as string;

                if (name == vname)
                {
                    return dr["SafeCardId"] as string;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes CRLF line breaks, decodes, and drops one trailing NUL: "YWIA" → bytes 61 62 00 →
        /// "ab". Invalid Base64 throws FormatException to the caller.
        /// </summary>
        public static string DecodeBase64(string s)
        {
            if (s == null)
                return null;

            s = s.Replace("\r\n", "");

            byte[] b2 = Convert.FromBase64String(s);

            string key = System.Text.Encoding.UTF8.GetString(b2);

            
            if (key.EndsWith("\0")) {
                key = key.Substring(0, key.Length - 1);
            }
            
            return key;
        }
    
    }    // end of class
}
