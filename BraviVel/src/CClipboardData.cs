using System.Windows.Forms;

namespace BraviVel
{
    /// <summary>
    /// The paths carried by a drag.
    /// </summary>
    public class CClipboardData
    {
        public string[] fileList = new string[0];

        public void ExtractDragData(DragEventArgs e)
        {
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            this.fileList = files != null ? files : new string[0];
        }
    }
}
