/*
 * Drives the ImportIntoOutlook dialog end to end. Each test builds a Workspace with Outlook
 * profiles and a maildir source, opens the dialog on that source, and acts through its named
 * controls or captions. It then checks the controls, files and PST contents that result. Modal
 * windows are answered inside a ModalAnswerer using scope that wraps the action raising them, so
 * the scope must be open before the click. Cells reads the log rows, and Messages narrows a PST's
 * entries to the messages directly inside one folder.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using talnoZa;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test a job of the dialog, run through the dialog as the example's host code joins it,
    /// with the rules the jobs rest on grouped into them.
    /// </summary>
    public class ImportIntoOutlookTests
    {
        /// <summary>
        /// Returns every cell of one log row, the item text first, in column order, so a row
        /// compares to an array such as Maildir, 31, 30.
        /// </summary>
        private static string[] Cells(ListView log, int row)
        {
            return log.Items[row].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        }

        /// <summary>
        /// Keeps entries that start with the folder and a slash, end in .msg and have no later
        /// slash: for Inbox/Work, Inbox/Work/1.msg is kept, but Inbox/Work/Sub/1.msg and
        /// Inbox/Work/.class are not. The IndexOf start of folder.Length + 1 skips past the
        /// separator itself.
        /// </summary>
        private static string[] Messages(string pst, string folder)
        {
            return Ui.Entries(pst).Where(e => e.StartsWith(folder + "/") && e.EndsWith(".msg") && e.IndexOf('/', folder.Length + 1) < 0).ToArray();
        }

        /// <summary>
        /// Two profiles exist, but only the first profile's store is listed, because the store list
        /// follows the selected profile and the first profile is selected on opening.
        /// </summary>
        [Fact]
        public void OpeningListsTheProfilesAndTheFirstProfilesStores_ExitCloses()
        {
            using (Workspace ws = new Workspace())
            {
                string profile = ws.Profile("Outlook", "Outlook.pst");
                ws.Profile("Work", "Work.pst", "Archive.pst");
                // Each tuple is a dot-separated folder path and a message count; the import tests
                // show (".Inbox.Work", 2) ending up as two messages under Inbox/Work.
                ImportIntoOutlook dialog = Ui.Open(ws.Maildir(("", 1)));
                ComboBox profiles = Ui.Get<ComboBox>(dialog, "comboBox1");
                ComboBox stores = Ui.Get<ComboBox>(dialog, "comboBoxOutlookProfile");
                Assert.Equal(new[] { "Outlook", "Work" }, profiles.Items.Cast<string>());
                Assert.Equal("Outlook", profiles.Text);
                Assert.Equal(new[] { "Outlook" }, stores.Items.Cast<string>());
                Assert.Equal("Outlook", stores.Text);
                // The store file must sit in the directory that the profile call returned.
                Assert.True(File.Exists(Path.Combine(profile, "Outlook.pst")));
                Label status = Ui.Get<Label>(dialog, "prStatus");
                // Green with the bitness text is the state reached when a profile exists; the next
                // test shows the red state without one.
                Assert.Equal(Color.Green, status.ForeColor);
                Assert.Contains("Supported Outlook Bitness", status.Text);

                // Exit is found by its caption, and the test polls for disposal instead of
                // asserting it right after the click.
                Ui.Click(dialog, "Exit");
                Ui.WaitFor(() => dialog.IsDisposed);
            }
        }

        /// <summary>
        /// No profile is created here, so the profile group and the import button start disabled,
        /// while label3 stays enabled.
        /// </summary>
        [Fact]
        public void WithoutAProfileTheBitnessLineTurnsRedAndTheProfileControlsStayOff()
        {
            using (Workspace ws = new Workspace())
            {
                ImportIntoOutlook dialog = Ui.Open(ws.Maildir(("", 1)));
                Label status = Ui.Get<Label>(dialog, "prStatus");
                Assert.Equal(Color.Red, status.ForeColor);
                Assert.StartsWith("Please check Outlook Bitness", status.Text);
                Assert.Empty(Ui.Get<ComboBox>(dialog, "comboBox1").Items);
                Assert.False(Ui.Get<GroupBox>(dialog, "groupBox2").Enabled);
                Assert.False(Ui.Get<Button>(dialog, "buttonImportProcess").Enabled);
                Assert.True(Ui.Get<Label>(dialog, "label3").Enabled);
                dialog.Close();
            }
        }

        [Fact]
        public void ChoosingAnotherProfileListsItsStores()
        {
            using (Workspace ws = new Workspace())
            {
                ws.Profile("Outlook", "Outlook.pst");
                ws.Profile("Work", "Work.pst", "Archive.pst");
                ImportIntoOutlook dialog = Ui.Open(ws.Maildir(("", 1)));
                // Setting SelectedIndex raises the same selection change a user choice would.
                // Index 1 is Work, whose stores are listed in the order given to Profile, with the
                // first one selected.
                Ui.Get<ComboBox>(dialog, "comboBox1").SelectedIndex = 1;
                ComboBox stores = Ui.Get<ComboBox>(dialog, "comboBoxOutlookProfile");
                Assert.Equal(new[] { "Work", "Archive" }, stores.Items.Cast<string>());
                Assert.Equal("Work", stores.Text);
                dialog.Close();
            }
        }

        [Fact]
        public void SwitchingTheModeEnablesItsControls()
        {
            using (Workspace ws = new Workspace())
            {
                ws.Profile("Outlook", "Outlook.pst");
                ImportIntoOutlook dialog = Ui.Open(ws.Maildir(("", 1)));
                Control[] profileControls = { Ui.Get<ComboBox>(dialog, "comboBox1"), Ui.Get<ComboBox>(dialog, "comboBoxOutlookProfile"), Ui.Get<Button>(dialog, "buttonCreateDataFile") };
                Control[] pstControls = { Ui.Get<Button>(dialog, "buttonSelectPST"), Ui.Get<Button>(dialog, "buttonCreatePST") };
                RadioButton profileMode = Ui.Get<RadioButton>(dialog, "radioButton1");
                RadioButton pstMode = Ui.Get<RadioButton>(dialog, "radioButton2");

                // PerformClick goes through the click handling, and checking one radio button
                // unchecks its sibling; the asserts confirm this in both directions.
                pstMode.PerformClick();
                Assert.False(profileMode.Checked);
                // The control's Name is the assert message, so a failure names the control that
                // was in the wrong state.
                Assert.All(pstControls, c => Assert.True(c.Enabled, c.Name));
                Assert.All(profileControls, c => Assert.False(c.Enabled, c.Name));

                profileMode.PerformClick();
                Assert.False(pstMode.Checked);
                Assert.All(profileControls, c => Assert.True(c.Enabled, c.Name));
                Assert.All(pstControls, c => Assert.False(c.Enabled, c.Name));
                dialog.Close();
            }
        }

        [Fact]
        public void CreatingAnOutlookDataFileAddsItToTheProfileAndSelectsIt()
        {
            using (Workspace ws = new Workspace())
            {
                string profile = ws.Profile("Outlook", "Outlook.pst");
                string folder = Directory.CreateDirectory(Path.Combine(ws.Root, "data")).FullName;
                ImportIntoOutlook dialog = Ui.Open(ws.Maildir(("", 1)));
                // The folder chooser is answered with folder, and the answerer is disposed right
                // after the click.
                using (new ModalAnswerer(ModalAnswerer.ChooseFolder(folder)))
                    Ui.Click(dialog, "Create Outlook Data Files");

                // Single fails unless exactly one file with the prefix was made.
                string pst = Directory.GetFiles(folder, "Outlook-Data-File*.pst").Single();
                string name = Path.GetFileNameWithoutExtension(pst);
                // stores.txt keeps one store per line. The new file is appended by full path after
                // the existing Outlook.pst, while the store list shows it by name without
                // extension and selects it.
                Assert.Equal(new[] { "Outlook.pst", pst }, File.ReadAllLines(Path.Combine(profile, "stores.txt")));
                ComboBox stores = Ui.Get<ComboBox>(dialog, "comboBoxOutlookProfile");
                Assert.Equal(new[] { "Outlook", name }, stores.Items.Cast<string>());
                Assert.Equal(name, stores.Text);
                dialog.Close();
            }
        }

        [Fact]
        public void CreatingANewPstFileMakesItTheTarget()
        {
            using (Workspace ws = new Workspace())
            {
                ws.Profile("Outlook", "Outlook.pst");
                string folder = Directory.CreateDirectory(Path.Combine(ws.Root, "data")).FullName;
                ImportIntoOutlook dialog = Ui.Open(ws.Maildir(("", 1)));
                // PST mode must be chosen first, because Create New PST File is enabled only in
                // that mode, as the mode test shows.
                Ui.Get<RadioButton>(dialog, "radioButton2").PerformClick();
                using (new ModalAnswerer(ModalAnswerer.ChooseFolder(folder)))
                    Ui.Click(dialog, "Create New PST File");

                string pst = Directory.GetFiles(folder).Single();
                Assert.Equal(pst, Ui.Get<TextBox>(dialog, "textBox2").Text);
                // The name is the fixed prefix plus one to eight upper-case hex digits, the same
                // shape GetFormNumber returns in HostHelpers.
                Assert.Matches("^Outlook-Data-File[0-9A-F]{1,8}$", Path.GetFileNameWithoutExtension(pst));
                // The stored .name value, read as UTF-8, must equal the file name without its
                // extension.
                Assert.Equal(Path.GetFileNameWithoutExtension(pst), Encoding.UTF8.GetString(Ui.Read(pst, ".name")));
                dialog.Close();
            }
        }

        [Fact]
        public void BrowsingChoosesAnExistingPstFile_WithoutOneThePstImportDoesNotStart()
        {
            using (Workspace ws = new Workspace())
            {
                ws.Profile("Outlook", "Outlook.pst");
                string pst = Path.Combine(ws.Root, "existing.pst");
                // An empty file is enough, since only the chosen path is checked.
                File.WriteAllBytes(pst, new byte[0]);
                ImportIntoOutlook dialog = Ui.Open(ws.Maildir(("", 1)));
                Ui.Get<RadioButton>(dialog, "radioButton2").PerformClick();
                using (ModalAnswerer answerer = new ModalAnswerer())
                {
                    // With PST mode on and no file chosen, Import Now only shows this warning. The
                    // button still reads Exit and the log stays empty, so no import began.
                    Ui.Click(dialog, "Import Now");
                    Assert.Equal(new[] { "Please select destination outlook PST file" }, answerer.Messages);
                }
                Assert.Equal("Exit", Ui.Get<Button>(dialog, "button3").Text);
                Assert.Equal(0, Ui.Get<ListView>(dialog, "fastObjectListView1").VirtualListSize);

                using (new ModalAnswerer(ModalAnswerer.ChooseFile(pst)))
                    Ui.Click(dialog, "Browse");
                Assert.Equal(pst, Ui.Get<TextBox>(dialog, "textBox2").Text);
                dialog.Close();
            }
        }

        /// <summary>
        /// Also the folder path rule with mapping on: the store-root label and everything up to
        /// IPM_SUBTREE are dropped before the rename.
        /// </summary>
        [Fact]
        public void MappingRenamesFoldersForTheImport()
        {
            using (Workspace ws = new Workspace())
            {
                string pst = Path.Combine(ws.Profile("Outlook", "Outlook.pst"), "Outlook.pst");
                // A dotted path that passes through the store-root label and IPM_SUBTREE before
                // reaching Inbox(1).
                ImportIntoOutlook dialog = Ui.Open(ws.Maildir((".Top of Personal Folders.IPM_SUBTREE.Inbox(1)", 1)));
                List<string> shown = new List<string>();
                // Ticking the checkbox opens the mapping editor as a modal form. The callback
                // records each row as source -> target, edits the second target and saves.
                using (new ModalAnswerer(form =>
                {
                    DataGridView grid = Ui.All(form).OfType<DataGridView>().Single();
                    shown.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " -> " + r.Cells[1].Value));
                    grid.Rows[1].Cells[1].Value = "Old";
                    Ui.Click(form, "Save");
                }))
                    Ui.Get<CheckBox>(dialog, "checkBoxMappingFolder").Checked = true;

                // The proposed target drops the parentheses, so Inbox(1) becomes Inbox1, and the
                // root maps to itself as Maildir.
                Assert.Equal(new[] { "Maildir -> Maildir", "Inbox(1) -> Inbox1" }, shown);
                // The mapping is saved as name=target lines under appdata, with the edited value,
                // before any import runs.
                Assert.Equal(new[] { "Maildir=Maildir", "Inbox(1)=Old" }, File.ReadAllLines(Path.Combine(ws.Root, "appdata", "FolderMapping.ini")));
                using (ModalAnswerer answerer = new ModalAnswerer())
                    Ui.Import(dialog, answerer);
                // The message lands only in the renamed folder, and none of the original path
                // segments survive as entries.
                Assert.Equal(new[] { "Old/1.msg" }, Messages(pst, "Old"));
                Assert.DoesNotContain(Ui.Entries(pst), e => e.Contains("Top of") || e.Contains("IPM_SUBTREE") || e.Contains("Inbox"));
                dialog.Close();
            }
        }

        /// <summary>
        /// Also the folder path rule (source path removed, dots to backslashes, the source name for
        /// the top folder), an unchecked folder skipped, and the trial's 30 messages a folder.
        /// </summary>
        [Fact]
        public void ImportIntoAProfileStoreSavesTheCheckedFolders()
        {
            using (Workspace ws = new Workspace())
            {
                string pst = Path.Combine(ws.Profile("Outlook", "Outlook.pst"), "Outlook.pst");
                // 31 root messages exceed the trial limit of 30 by one; .Inbox.Work nests Work
                // under Inbox.
                ImportIntoOutlook dialog = Ui.Open(ws.Maildir(("", 31), (".Inbox.Work", 2), (".Spam", 1)));
                // Nodes[1] under the root is the Spam folder, which the later asserts show is kept
                // out of both the PST and the log.
                dialog.treeView.Nodes[0].Nodes[1].Checked = false;
                using (ModalAnswerer answerer = new ModalAnswerer())
                {
                    Ui.Import(dialog, answerer);
                    // The trial warning appears exactly once during this import.
                    Assert.Equal(1, answerer.Saw("Demo Version Export the Only 30 Emails for Each folders"));
                }

                // The root folder is saved under the source name Maildir and capped at 30
                // messages.
                Assert.Equal(30, Messages(pst, "Maildir").Length);
                Assert.Equal(new[] { "Inbox/Work/1.msg", "Inbox/Work/2.msg" }, Messages(pst, "Inbox/Work"));
                Assert.StartsWith(".Inbox.Work message ", Ui.Subject(pst, "Inbox/Work/1.msg"));
                Assert.DoesNotContain(Ui.Entries(pst), e => e.StartsWith("Spam"));
                ListView log = Ui.Get<ListView>(dialog, "fastObjectListView1");
                Assert.Equal(2, log.Items.Count);
                Assert.Equal(new[] { "Maildir", "31", "30" }, Cells(log, 0));
                // In the log, paths have dots turned into backslashes after a leading double
                // backslash, while PST entries use slashes. Each row gives the folder, the count
                // found and the count saved.
                Assert.Equal(new[] { @"\\Inbox\Work", "2", "2" }, Cells(log, 1));
                Assert.Equal("File Conversion process has been completed", Ui.Get<Label>(dialog, "prStatus").Text);
                dialog.Close();
            }
        }

        /// <summary>
        /// Also a second import that reuses the folders it made, and profile mode afterwards, which
        /// imports into the profile's store again.
        /// </summary>
        [Fact]
        public void ImportIntoAPstFileReusesItsFolders()
        {
            using (Workspace ws = new Workspace())
            {
                string profileStore = Path.Combine(ws.Profile("Outlook", "Outlook.pst"), "Outlook.pst");
                string folder = Directory.CreateDirectory(Path.Combine(ws.Root, "data")).FullName;
                ImportIntoOutlook dialog = Ui.Open(ws.Maildir((".Inbox.Work", 2)));
                Ui.Get<RadioButton>(dialog, "radioButton2").PerformClick();
                // One answerer spans the PST creation and all three imports, so the folder choice
                // and any messages are answered throughout.
                using (ModalAnswerer answerer = new ModalAnswerer(ModalAnswerer.ChooseFolder(folder)))
                {
                    Ui.Click(dialog, "Create New PST File");
                    Ui.Import(dialog, answerer);
                    // The second import into the same file reuses Inbox/Work: one .class entry and
                    // four messages, two from each run.
                    Ui.Import(dialog, answerer);
                    string pst = Ui.Get<TextBox>(dialog, "textBox2").Text;
                    Assert.Equal(1, Ui.Entries(pst).Count(e => e == "Inbox/Work/.class"));
                    Assert.Equal(4, Messages(pst, "Inbox/Work").Length);
                    // PST mode writes nothing into the profile's store.
                    Assert.Empty(Messages(profileStore, "Inbox/Work"));

                    // Back in profile mode the target is the profile's store again, not the last
                    // PST, so only this run's two messages land there.
                    Ui.Get<RadioButton>(dialog, "radioButton1").PerformClick();
                    Ui.Import(dialog, answerer);
                }
                Assert.Equal(2, Messages(profileStore, "Inbox/Work").Length);
                dialog.Close();
            }
        }

        [Fact]
        public void CancelStopsARunningImportWithinOneMessageAndClosesTheDialog()
        {
            using (Workspace ws = new Workspace())
            {
                string pst = Path.Combine(ws.Profile("Outlook", "Outlook.pst"), "Outlook.pst");
                ImportIntoOutlook dialog = Ui.Open(ws.Maildir(("", 30)));
                ListView log = Ui.Get<ListView>(dialog, "fastObjectListView1");
                int seen = 0;
                using (ModalAnswerer answerer = new ModalAnswerer())
                {
                    Ui.Click(dialog, "Import Now");
                    // Waits until the single log row reports at least two saved messages, storing
                    // that count in seen as a side effect of the condition.
                    Ui.WaitFor(() => log.Items.Count == 1 && (seen = int.Parse(Cells(log, 0)[2])) >= 2);
                    // The Cancel caption is present while the import runs, and clicking it both
                    // stops the import and closes the dialog.
                    Ui.Click(dialog, "Cancel");
                    Ui.WaitFor(() => dialog.IsDisposed);
                    // A stopped import never reports completion.
                    Assert.Equal(0, answerer.Saw("File Conversion process has been completed"));
                }
                // At most one more message may be written after the count was read; for example,
                // seen 2 allows 2 or 3 messages in the PST.
                Assert.InRange(Messages(pst, "Maildir").Length, seen, seen + 1);
                // The log's final count matches what was written, so the row kept updating up to
                // the stop.
                Assert.Equal(Messages(pst, "Maildir").Length, int.Parse(Cells(log, 0)[2]));
            }
        }

        [Fact]
        public void HostHelpers()
        {
            // The dialog is constructed but never shown, because these helpers need no open
            // window.
            using (Workspace ws = new Workspace())
            using (ImportIntoOutlook dialog = new ImportIntoOutlook())
            {
                TreeNode root = new TreeNode("a", new[] { new TreeNode("b", new[] { new TreeNode("c") }), new TreeNode("d") });
                List<TreeNode> nodes = new List<TreeNode>();
                // Adds the root's descendants depth-first, each parent before its children, but
                // not the root itself: a with b(c) and d gives b, c, d.
                dialog.BuildTreeNodeList(nodes, root);
                Assert.Equal(new[] { "b", "c", "d" }, nodes.Select(n => n.Text));

                // Both slash kinds separate segments and a trailing separator is ignored; a path
                // made only of separators gives null.
                Assert.Equal("c", dialog.GetLastPathSegment(@"a\b/c\"));
                Assert.Null(dialog.GetLastPathSegment(@"\/"));

                Directory.CreateDirectory(Path.Combine(ws.Root, "x"));
                // A doubled separator in the name still resolves to x/y.bin, and the call returns
                // true.
                Assert.True(dialog.ByteArrayToFile(Path.Combine(ws.Root, @"x\\y.bin"), new byte[] { 1, 2 }));
                Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(Path.Combine(ws.Root, "x", "y.bin")));
                // A null array writes an empty file and still returns true.
                Assert.True(dialog.ByteArrayToFile(Path.Combine(ws.Root, "empty.bin"), null));
                Assert.Empty(File.ReadAllBytes(Path.Combine(ws.Root, "empty.bin")));
                // A missing directory is not created; the call returns false instead of throwing.
                Assert.False(dialog.ByteArrayToFile(Path.Combine(ws.Root, "missing", "z.bin"), new byte[1]));

                // Parent of the created tree/sub is tree, so tree holds a subdirectory with a file
                // in it.
                string tree = Directory.CreateDirectory(Path.Combine(ws.Root, "tree", "sub")).Parent.FullName;
                File.WriteAllText(Path.Combine(tree, "sub", "f.txt"), "x");
                // The static call removes the whole tree, file and subfolder included.
                ImportIntoOutlook.RecursiveDelete(new DirectoryInfo(tree));
                Assert.False(Directory.Exists(tree));

                // One to eight upper-case hex digits, the same suffix used in new PST file names.
                Assert.Matches("^[0-9A-F]{1,8}$", dialog.GetFormNumber());
            }
        }
    }
}
