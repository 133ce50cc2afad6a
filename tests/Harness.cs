using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using talnoZa;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A folder of its own for each test: Outlook profiles for the Redemption stand-in and a
    /// LOCALAPPDATA, both pointed at by the environment, and Maildirs for the example's host code.
    /// </summary>
    public sealed class Workspace : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ImportIntoOutlookTests", Guid.NewGuid().ToString("N"));

        public Workspace()
        {
            Directory.CreateDirectory(Path.Combine(Root, "appdata"));
            Environment.SetEnvironmentVariable("OUTLOOK_PROFILES", Path.Combine(Root, "profiles"));
            Environment.SetEnvironmentVariable("LOCALAPPDATA", Path.Combine(Root, "appdata"));
        }

        /// <summary>A profile whose stores.txt lists the given PST files; they are created at logon.</summary>
        public string Profile(string name, params string[] stores)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Root, "profiles", name)).FullName;
            File.WriteAllLines(Path.Combine(folder, "stores.txt"), stores);
            return folder;
        }

        /// <summary>A Maildir: for each folder ("" for the top one, else ".Inbox.Work"), that many messages in cur/.</summary>
        public string Maildir(params (string folder, int messages)[] folders)
        {
            string maildir = Path.Combine(Root, "Maildir");
            foreach (var (folder, messages) in folders)
            {
                string cur = Directory.CreateDirectory(Path.Combine(maildir, folder, "cur")).FullName;
                for (int i = 1; i <= messages; i++)
                    File.WriteAllText(Path.Combine(cur, i + ".eml"),
                        "From: Alice <alice@example.com>\r\nTo: Bob <bob@example.com>\r\nSubject: " + folder + " message " + i +
                        "\r\nDate: Mon, 07 Dec 2026 10:00:00 +0000\r\nContent-Type: text/plain\r\n\r\nHello " + i + "\r\n");
            }
            return maildir;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("OUTLOOK_PROFILES", null);
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Answers the modal boxes that open while it lives, as a user would, on the box's own thread:
    /// a message box is read and its OK button clicked; any other modal form is handed to answer.
    /// </summary>
    public sealed class ModalAnswerer : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        private readonly HashSet<Form> answered = new HashSet<Form>();
        public readonly List<string> Messages = new List<string>();

        public ModalAnswerer(Action<Form> answer = null)
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && answered.Add(f)).ToList())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        lock (Messages)
                            Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        form.BeginInvoke(new MethodInvoker(() => form.Controls.OfType<Button>().First().PerformClick()));
                    }
                    else
                        form.BeginInvoke(new MethodInvoker(() => answer(form)));
                }
            };
            timer.Start();
        }

        public int Saw(string message)
        {
            lock (Messages)
                return Messages.Count(m => m.Contains(message));
        }

        /// <summary>Picks the folder in a folder browser and presses OK.</summary>
        public static Action<Form> ChooseFolder(string path)
        {
            return form =>
            {
                var browser = (FolderBrowserDialog)form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                browser.SelectedPath = path;
                Ui.Click(form, "OK");
            };
        }

        /// <summary>Types the path into a file dialog's "File name" box and presses Open.</summary>
        public static Action<Form> ChooseFile(string path)
        {
            return form =>
            {
                Label label = form.Controls.OfType<Label>().First(l => l.Text == "File name:");
                form.Controls.OfType<ComboBox>().OrderBy(c => Math.Abs(c.Top - label.Top)).First().Text = path;
                Ui.Click(form, "Open");
            };
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    public static class Ui
    {
        /// <summary>Pumps this thread's messages until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition, int seconds = 60)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Get<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        public static void Click(Control form, string text)
        {
            All(form).OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        /// <summary>Shows the dialog as the host does and waits for its profile load to end.</summary>
        public static ImportIntoOutlook Open(string maildir)
        {
            ImportIntoOutlook dialog = Example.Program.CreateDialog(maildir);
            dialog.Show();
            Label status = Get<Label>(dialog, "prStatus");
            WaitFor(() => status.ForeColor == System.Drawing.Color.Green || status.ForeColor == System.Drawing.Color.Red);
            Stopwatch settle = Stopwatch.StartNew();
            WaitFor(() => settle.ElapsedMilliseconds > 300);
            return dialog;
        }

        /// <summary>Clicks "Import Now" and waits until the import has ended.</summary>
        public static void Import(ImportIntoOutlook dialog, ModalAnswerer answerer)
        {
            int done = answerer.Saw("File Conversion process has been completed");
            Click(dialog, "Import Now");
            WaitFor(() => answerer.Saw("File Conversion process has been completed") > done && Get<Button>(dialog, "buttonImportProcess").Enabled);
        }

        /// <summary>The entries of a stand-in PST file (a ZIP archive).</summary>
        public static string[] Entries(string pst)
        {
            using (ZipArchive zip = ZipFile.OpenRead(pst))
                return zip.Entries.Select(e => e.FullName).ToArray();
        }

        public static byte[] Read(string pst, string entry)
        {
            using (ZipArchive zip = ZipFile.OpenRead(pst))
            using (MemoryStream data = new MemoryStream())
            {
                zip.GetEntry(entry).Open().CopyTo(data);
                return data.ToArray();
            }
        }

        public static string Subject(string pst, string entry)
        {
            using (var message = new MsgReader.Outlook.Storage.Message(new MemoryStream(Read(pst, entry))))
                return message.Subject;
        }
    }
}
