// Stand-in for SOTE's ShellNotifications, which registers for Windows shell change notifications.
// Only the Windows shell sends them, so registering does nothing here; the queue that the program
// fills from its window messages and polls is kept for real.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SOTE
{
    public struct NotifyInfos
    {
        public ShellNotifications.SHCNE Notification;
        public string Item1;
        public string Item2;
    }

    public class ShellNotifications
    {
        public enum CSIDL
        {
            CSIDL_DESKTOP = 0x0000
        }

        [Flags]
        public enum SHCNE
        {
            SHCNE_UPDATEDIR = 0x00001000
        }

        private Queue<NotifyInfos> queue = new Queue<NotifyInfos>();

        public bool RegisterChangeNotify(IntPtr hWnd, CSIDL folder, bool recursive)
        {
            return false;
        }

        public bool UnregisterChangeNotify()
        {
            return false;
        }

        /// <summary>
        /// wParam points at the two item paths (each a pointer to a UTF-16 string, or zero);
        /// lParam is the event. Mono sends its own mouse-enter message under the same number,
        /// with button flags in wParam: a value below 64K is no address, so no notification.
        /// </summary>
        public void NotificationReceipt(IntPtr wParam, IntPtr lParam)
        {
            if (wParam.ToInt64() < 0x10000)
            {
                return;
            }
            NotifyInfos info = new NotifyInfos();
            info.Notification = (SHCNE)lParam.ToInt32();
            info.Item1 = Marshal.PtrToStringUni(Marshal.ReadIntPtr(wParam, 0));
            info.Item2 = Marshal.PtrToStringUni(Marshal.ReadIntPtr(wParam, IntPtr.Size));
            lock (this.queue)
            {
                this.queue.Enqueue(info);
            }
        }

        /// <summary>
        /// An empty queue gives a NotifyInfos whose Item1 is null.
        /// </summary>
        public NotifyInfos DequeueNotify()
        {
            lock (this.queue)
            {
                if (this.queue.Count == 0)
                {
                    return new NotifyInfos();
                }
                return this.queue.Dequeue();
            }
        }
    }
}
