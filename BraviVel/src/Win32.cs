using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;

namespace BraviVel
{
    /// <summary>
    /// Icons from the system, through managed System.Drawing calls; null where only the Windows
    /// shell could answer.
    /// </summary>
    public static class Win32
    {
        public static Icon FolderSmallIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Only the file's own (first) icon can be read without the shell, so any other index
        /// gives null icons, as does a missing file.
        /// </summary>
        public static void GetIconFromFileEx(string path, int index, out Icon small, out Icon large)
        {
            small = null;
            large = null;
            if (index != 0 || path == null || !File.Exists(path))
            {
                return;
            }

            try
            {
                large = Icon.ExtractAssociatedIcon(path);
                small = new Icon(large, 16, 16);
            }
            catch (Exception x)
            {
                Trace.WriteLine(x.Message);
            }
        }
    }
}
