/*
 * Sends commands to a local agent over HTTP: each public helper turns its fixed command number
 * into text and posts it as the UTF-8 body of a request to one localhost address. Each call blocks
 * until the reply arrives or the request fails, and the reply's content is never read. Every error
 * is caught and only written to trace output, so a caller never learns whether the agent got the
 * command.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace BraviVel
{
    /// <summary>
    /// Commands for the local agent, which shows its own dialogs for them.
    /// </summary>
    public static class Win32Utils
    {
        public const int CmdAboutBox = 6025;
        public const int CmdFeedback = 6026;
        public const int CmdTaskManager = 6027;

        private const string MessageUrl = "http://localhost:9678/message";

        public static void SendTallanorMessage(int command)
        {
            SendTallanorMessage(command.ToString());
        }

        /// <summary>
        /// Posts the command number or the name of a .gvm file. Failures are only traced.
        /// </summary>
        public static void SendTallanorMessage(string command)
        {
            try
            {
                byte[] body = Encoding.UTF8.GetBytes(command);
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(MessageUrl);
                req.Method = "POST";
                req.ContentType = "text/plain; charset=utf-8";
                // The length counts the UTF-8 bytes, not the characters, so a name with a
                // non-ASCII letter such as "é" (two bytes) is sent whole.
                req.ContentLength = body.Length;
                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                // Closing the response gives its connection back; left open, it would stay held
                // until collected.
                req.GetResponse().Close();
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.Message);
            }
        }

        public static void OpenAboutBox()
        {
            SendTallanorMessage(CmdAboutBox);
        }

        public static void SendFeedback()
        {
            SendTallanorMessage(CmdFeedback);
        }

        public static void OpenTaskManager()
        {
            SendTallanorMessage(CmdTaskManager);
        }
    }
}
