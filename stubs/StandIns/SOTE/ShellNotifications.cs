// Stand-in for SOTE's ShellNotifications, which registers for Windows shell change notifications.
// Only the Windows shell sends them and nothing registers for them here, so no message that
// arrives is one (under Mono the same number is its own mouse-enter message): the queue stays empty.
using System;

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

        public bool RegisterChangeNotify(IntPtr hWnd, CSIDL folder, bool recursive)
        {
            return false;
        }

        public bool UnregisterChangeNotify()
        {
            return false;
        }

        /// <summary>
        /// No message is a shell notification here, so none is read or queued.
        /// </summary>
        public void NotificationReceipt(IntPtr wParam, IntPtr lParam)
        {
        }

        /// <summary>
        /// The queue is always empty: a NotifyInfos whose Item1 is null.
        /// </summary>
        public NotifyInfos DequeueNotify()
        {
            return new NotifyInfos();
        }
    }
}
