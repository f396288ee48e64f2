/*
 * Lists each folder named on the command line. Subfolders print first, then files, then the
 * result's XML text. A folder that does not exist gives a Failed result and nothing is listed. If
 * an exception is thrown while listing, the lines already printed stay and the result wraps the
 * exception.
 */
using System;
using System.IO;
using Tallanor.Plugin;

namespace Tallanor.Plugin.Example
{
    /// <summary>
    /// Lists each folder given on the command line as a storage plug-in does: one GladNodeInfo per
    /// entry, then the GladResult of the listing.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            foreach (string folder in args)
            {
                Console.WriteLine(folder + ":");
                Console.WriteLine(List(folder).ToString());
            }
        }

        static GladResult List(string folder)
        {
            DirectoryInfo dir = new DirectoryInfo(folder);
            if (!dir.Exists)
            {
                return GladResult.Failed("No such folder: " + folder);
            }

            try
            {
                foreach (DirectoryInfo sub in dir.GetDirectories())
                {
                    // Subfolders keep size 0:0, since the DirectoryInfo constructor sets no size.
                    Print(new GladNodeInfo(sub));
                }
                foreach (FileInfo file in dir.GetFiles())
                {
                    // The size travels as two 32-bit halves.
                    GladNodeInfo node = new GladNodeInfo(file);
                    // Example: a 3 GB file (0xC0000000) gives SizeLow -1073741824 and SizeHigh 0.
                    // The unchecked cast lets a low half with bit 31 set wrap to a negative value
                    // rather than throw.
                    node.SizeLow = unchecked((int)(file.Length & 0xFFFFFFFF));
                    node.SizeHigh = (int)(file.Length >> 32);
                    Print(node);
                }
                return GladResult.Success;
            }
            catch (Exception x)
            {
                return GladResult.ExceptionResult(x);
            }
        }

        static void Print(GladNodeInfo node)
        {
            // The size prints as the raw signed halves, high then low.
            Console.WriteLine("  {0}  [{1}]  created {2:u}  written {3:u}  size {4}:{5}", node.Name, node.Attributes, node.CreationTimeUtc, node.LastWriteTimeUtc, node.SizeHigh, node.SizeLow);
        }
    }
}
