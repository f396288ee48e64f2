/*
 * Sets up a shared test environment and a single UI thread for the BraviVel tests. Drive.Start
 * runs once per process: it copies the sample drive into a fresh temp folder, puts a private bin
 * folder at the front of PATH, and starts the agent on the copy. Ui.Run sends each test body to
 * one long-lived STA thread and waits for it to finish. WaitFor, Answer and the reflection helpers
 * work only inside such a body, because they pump or read that thread's forms. Views holds small
 * helpers for the folder view's list.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BraviVel;
using TallanorAgent;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BraviVel.Tests
{
    /// <summary>
    /// One agent stand-in for the whole run, serving a fresh copy of the sample drive.
    /// </summary>
    internal static class Drive
    {
        /// <summary>
        /// Folder of this run's copy of the sample drive; Local resolves drive paths against it.
        /// </summary>
        public static string Root;
        /// <summary>
        /// Folder at the front of PATH, where Opener writes the xdg-open script.
        /// </summary>
        public static string Bin;
        /// <summary>
        /// Non-null once Start has run; that is what makes later Start calls return at once.
        /// </summary>
        private static Agent agent;

        public static void Start()
        {
            if (agent != null)
            {
                return;
            }
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs one directory per pass until the sample folder is found. TrimEnd is needed
            // because GetDirectoryName of "/r/t/bin/" gives "/r/t/bin", so "/r/t/bin/" becomes
            // "/r/t/bin" and then "/r/t".
            while (!Directory.Exists(Path.Combine(repo, "stubs/sample")))
            {
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            }
            // A new GUID folder per run, so tests that change files touch only the copy and never
            // the sample itself.
            string temp = Path.Combine(Path.GetTempPath(), "bravivel-tests-" + Guid.NewGuid().ToString("N"));
            Root = Path.Combine(temp, "drive");
            Copy(Path.Combine(repo, "stubs/sample"), Root);

            // The desktop's opener is the run's own (see Opener).
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            Bin = Path.Combine(temp, "bin");
            Directory.CreateDirectory(Bin);
            // Uses ":" as the separator. Because Bin comes first, an xdg-open written by Opener is
            // found before any system one.
            Environment.SetEnvironmentVariable("PATH", Bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("S3_STUB_ROOT", Path.Combine(Root, "S3"));
            Environment.SetEnvironmentVariable("AZURE_STUB_ROOT", Path.Combine(Root, "Azure"));

            // The agent reads agent.xml from the copied drive, so it must be built after Copy.
            agent = new Agent(Path.Combine(Root, "agent.xml"));
            agent.Start();
            // These client calls run after agent.Start, so each test body begins only after they
            // have returned.
            WebDavClient.GetSysInfo();
            WebDavClient.GetVdirList();
            WebDavClient.GetSafeCardList();
        }

        /// <summary>
        /// The desktop's opener for this run: a script with the given body, the file as "$1".
        /// </summary>
        public static void Opener(string script)
        {
            string path = Path.Combine(Bin, "xdg-open");
            // The shebang line lets the script be run directly. The caller's body receives the
            // file as its first argument.
            File.WriteAllText(path, "#!/bin/sh\n" + script + "\n");
            // Waits for chmod to finish so the script is executable before Opener returns.
            System.Diagnostics.Process.Start("chmod", "+x " + path).WaitForExit();
        }

        /// <summary>
        /// The file's text, empty while it is missing or being written.
        /// </summary>
        public static string Text(string path)
        {
            try
            {
                return File.ReadAllText(path);
            }
            catch (IOException)
            {
                // FileNotFoundException and DirectoryNotFoundException derive from IOException, so
                // a missing file also yields "".
                return "";
            }
        }

        public static string Local(string drivePath)
        {
            // The leading slash is stripped because Path.Combine drops Root when its second
            // argument is rooted. For example, "/Documents/team.gvm" becomes
            // Root/Documents/team.gvm.
            return Path.Combine(Root, drivePath.TrimStart('/'));
        }

        private static void Copy(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                // File.Copy does not overwrite here; the fresh temp target keeps names from
                // clashing.
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }
            foreach (string dir in Directory.GetDirectories(source))
            {
                Copy(dir, Path.Combine(target, Path.GetFileName(dir)));
            }
        }
    }

    /// <summary>
    /// Polled by WaitFor until it returns true.
    /// </summary>
    internal delegate bool Condition();

    /// <summary>
    /// Receives the visible form that Answer matched.
    /// </summary>
    internal delegate void FormHandler(Form form);

    /// <summary>
    /// Runs a test body on its own UI thread and drives the forms it opens.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Created by the first Run and kept for the whole process. IsBackground lets the process
        /// exit while it waits.
        /// </summary>
        private static Thread thread;
        private static ThreadStart work;
        private static Exception error;
        /// <summary>
        /// workReady hands a body to the UI thread, and workDone reports that the body has
        /// finished.
        /// </summary>
        private static AutoResetEvent workReady = new AutoResetEvent(false);
        private static AutoResetEvent workDone = new AutoResetEvent(false);

        /// <summary>
        /// Mono's Windows Forms keeps to the first thread that used it, so every test body runs
        /// on the same UI thread.
        /// </summary>
        public static void Run(ThreadStart body)
        {
            Drive.Start();
            if (thread == null)
            {
                thread = new Thread(delegate()
                {
                    // Sets a Windows Forms context so that work started inside a body can post
                    // back to this thread.
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    while (true)
                    {
                        workReady.WaitOne();
                        try
                        {
                            work();
                        }
                        catch (Exception x)
                        {
                            // Catching here keeps the loop alive for later tests; Run rethrows the
                            // exception on the test's own thread.
                            error = x;
                        }
                        workDone.Set();
                    }
                });
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
            // error and work are set before workReady.Set, so the UI thread never runs an old body
            // or reports a stale error.
            error = null;
            work = body;
            workReady.Set();
            Assert.True(workDone.WaitOne(TimeSpan.FromSeconds(60)), "the UI thread is stuck");
            if (error != null)
            {
                // Wraps the exception so xUnit reports the failure, with the original kept as
                // InnerException.
                throw new Exception(error.Message, error);
            }
        }

        /// <summary>
        /// Pumps messages until the condition holds; fails after ten seconds.
        /// </summary>
        public static void WaitFor(Condition condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            // The condition is checked before the deadline, so a condition that already holds
            // returns without pumping.
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Once a modal form whose type name or caption is given opens, hands it to the handler.
        /// </summary>
        public static void Answer(string name, FormHandler handler)
        {
            // A Forms timer ticks through the message loop, so it still fires while a modal
            // dialog's own loop runs. Answer must be called before the action that opens the
            // dialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Visible && (form.GetType().Name == name || form.Text == name))
                    {
                        // The timer stops before the handler runs, so a handler that pumps
                        // messages cannot be re-entered by a later tick.
                        timer.Stop();
                        handler(form);
                        return;
                    }
                }
            };
            timer.Start();
        }

        public static object Field(object target, string name)
        {
            // Looks only at the runtime type, so private fields declared on a base class are not
            // found.
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            // Invoke passes args positionally. GetMethod throws AmbiguousMatchException if the
            // name is overloaded.
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }
    }
}

namespace BraviVel.Tests
{
    internal static class Views
    {
        public static FormFolderView Open(string folder)
        {
            FormFolderView view = new FormFolderView();
            view.Show();
            // currentFolder is set only after the form is shown.
            view.currentFolder = folder;
            return view;
        }

        public static string Names(ListView list)
        {
            string[] names = new string[list.Items.Count];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = list.Items[i].Text;
            }
            // Item texts in list order, comma-joined; an empty list gives "".
            return String.Join(",", names);
        }

        public static void Select(ListView list, string name)
        {
            foreach (ListViewItem item in list.Items)
            {
                // Each item is assigned, so afterwards only items with exactly that text stay
                // selected.
                item.Selected = item.Text == name;
            }
        }
    }
}
