/*
 * Builds details-view rows from WebDavFile entries and caches one icon per extension in the
 * supplied ImageList. GetListViewItem gets its image key from GetTypeImageKey, which reads the
 * registry through GetEmbeddedIconInfo and calls Win32.GetIconFromFileEx only while an extension
 * is not yet cached. Rows also use the "folder" and "unknown" keys, which the image list is
 * expected to hold.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BraviVel
{
    public static class Common
    {
        /// <summary>
        /// One folder view row: Name, Size (blank for folders), Date and Type, tagged with the file.
        /// </summary>
        public static ListViewItem GetListViewItem(WebDavFile file, ImageList images)
        {
            ListViewItem item = new ListViewItem(file.Name);
            string type;
            if (file.isFolder)
            {
                item.ImageKey = "folder";
                item.SubItems.Add("");
                type = "File Folder";
            }
            else
            {
                int dot = file.Name.LastIndexOf('.');
                // The extension keeps its dot and is lower-cased: "Report.PDF" gives ".pdf", which
                // serves as both registry key and image key; a name with no dot gives "".
                string extension = dot >= 0 ? file.Name.Substring(dot).ToLower() : "";
                item.ImageKey = GetTypeImageKey(extension, images);
                // The size is rounded up to whole kilobytes: 1 and 1024 bytes show "1 KB", 1025
                // shows "2 KB", and 0 shows "0 KB".
                item.SubItems.Add(((file.Size + 1023) / 1024).ToString("N0") + " KB");
                // ".pdf" gives "PDF File"; a name ending in a bare dot gives extension "." and
                // type "File".
                type = extension.Length > 1 ? extension.Substring(1).ToUpper() + " File" : "File";
            }
            item.SubItems.Add(file.LastWriteTime.ToString());
            item.SubItems.Add(type);
            item.Tag = file;
            return item;
        }

        /// <summary>
        /// The type's icon is kept in the image list under its extension; "unknown" when the
        /// system has none.
        /// </summary>
        private static string GetTypeImageKey(string extension, ImageList images)
        {
            if (extension.Length == 0)
            {
                return "unknown";
            }
            if (images.Images.ContainsKey(extension))
            {
                return extension;
            }

            EmbeddedIconInfo info = GetEmbeddedIconInfo(extension);
            if (info.FileName != null)
            {
                Icon small, large;
                Win32.GetIconFromFileEx(info.FileName, info.IconIndex, out small, out large);
                // Only the small icon is kept; when extraction fails the extension is not cached,
                // so the registry is read again on the next call.
                if (small != null)
                {
                    images.Images.Add(extension, small);
                    return extension;
                }
            }
            return "unknown";
        }

        /// <summary>
        /// HKEY_CLASSES_ROOT\.ext names the file type, whose DefaultIcon value is "file,index".
        /// </summary>
        private static EmbeddedIconInfo GetEmbeddedIconInfo(string extension)
        {
            EmbeddedIconInfo info = new EmbeddedIconInfo();
            try
            {
                using (RegistryKey extensionKey = Registry.ClassesRoot.OpenSubKey(extension))
                {
                    string fileType = extensionKey == null ? null : extensionKey.GetValue("") as string;
                    if (fileType == null)
                    {
                        return info;
                    }
                    using (RegistryKey iconKey = Registry.ClassesRoot.OpenSubKey(fileType + "\\DefaultIcon"))
                    {
                        string value = iconKey == null ? null : iconKey.GetValue("") as string;
                        if (value == null)
                        {
                            return info;
                        }
                        int comma = value.LastIndexOf(',');
                        // The value is split at its last comma and the quotes are trimmed:
                        // "prog.exe",2 gives file prog.exe and index 2; without a comma the whole
                        // value is the file and IconIndex keeps its default.
                        info.FileName = (comma < 0 ? value : value.Substring(0, comma)).Trim('"');
                        if (comma >= 0)
                        {
                            // A non-numeric index makes int.Parse throw; the catch logs it, and
                            // the file name already set is returned.
                            info.IconIndex = int.Parse(value.Substring(comma + 1));
                        }
                    }
                }
            }
            catch (Exception x)
            {
                Trace.WriteLine(x.Message);
            }
            return info;
        }
    }
}
