/*
 * Imports mail files into Outlook through Redemption, writing either into a store of a chosen
 * Outlook profile or into a standalone PST file. On load the form flattens the caller's tree into
 * ListTreeNode and fills the profile list on a background worker; each profile change reloads that
 * profile's store list through LoadStore. Import Now records the chosen names and starts
 * bw_DoWorkSaveMailbox, which logs on with DestinationSessionLogon and walks every source file and
 * every checked folder. For each folder it maps the tree path to a destination path, resolves or
 * creates that folder with create_destination_folder, then converts each file to a temporary MSG
 * with Aspose and imports it, falling back to raw RFC822. Progress goes to one savingLogProgress
 * row per folder, and cancel_process, set from the Exit/Cancel button, stops the loops. Other
 * helpers build PST folders with Aspose PersonalStorage or write EML and XML files, sharing the
 * pst and currentFolder fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Mapi;
using BrightIdeasSoftware;
using LumiSoft.Net.Mime;
using Redemption;
using vsoftware_comman_api;
using MailMessage = Aspose.Email.MailMessage;
using SaveOptions = Aspose.Email.SaveOptions;
using RDOFolder = Redemption.RDOFolder;
using Exception = System.Exception;

namespace talnoZa
{
    /// <summary>
    /// A dialog that imports the folders checked in treeView from sourceFileListData into an
    /// Outlook store or PST. treeView, sourceFileListData, tempPath, SoftwareAs and pd must be
    /// assigned before the form is shown and started.
    /// </summary>
    public class ImportIntoOutlook : Form
    {
        #region "Variable Globle"
        /// <summary>
        /// Supplied by the caller. The checked state of its nodes decides which folders are
        /// imported, matched by each node's FullPath against clsFolderList.TreeNode.FullPath.
        /// </summary>
        public TreeView treeView { get; set; }
        private PersonalStorage personalStorage;
        private TreeView szTreeView;
        /// <summary>
        /// Edition string. "Demo" shows a notice before the run, and any value other than "Full"
        /// stops each folder after 30 messages.
        /// </summary>
        public string SoftwareAs { get; set; }
        private string destinationPath = "";
        /// <summary>
        /// The folder that initFolder last resolved. AddMail appends parsed messages to it, and
        /// AddMail does nothing at all while it is null.
        /// </summary>
        private FolderInfo currentFolder;
        /// <summary>
        /// The Aspose PersonalStorage opened or created by CreatePST. initFolder and AddFolder walk
        /// its folder tree starting from RootFolder.
        /// </summary>
        private PersonalStorage pst;
        List<clsMessageHeader> AllMessageHeaderList = new List<clsMessageHeader>();
        /// <summary>
        /// Used only to build DestinationStoreName, so every log row shows the mailbox name
        /// "ExportMailDirtoPST".
        /// </summary>
        string export_mode = "pst";
        public string DestinationStoreName { get; set; }
        /// <summary>
        /// The store name taken from comboBoxOutlookProfile when Import Now is clicked. In profile
        /// mode, create_destination_folder compares it case-insensitively with each store of the
        /// session.
        /// </summary>
        private string StoreName = "";
        List<ExportDataOption> exportOptionList = new List<ExportDataOption>();
        private string storename = "";
        private string pstpath = "";
        /// <summary>
        /// The file path of the source currently being imported. The worker also strips it from
        /// tree paths to get relative folder paths.
        /// </summary>
        public string SourceOSTPath { get; set; }
        private string OutlookBitness = "x86";
        /// <summary>
        /// True when importing into a store of an Outlook profile, false when importing into
        /// destinationPstFile. The radio buttons set it, and SaveMailboxBtn_Click,
        /// DestinationSessionLogon and create_destination_folder branch on it.
        /// </summary>
        private bool importUsingProfile = true;
        #endregion

        #region
        private long splitsize;
        /// <summary>
        /// The folder list of the source file being processed. The worker reassigns it from each
        /// sourceFileList entry before walking it.
        /// </summary>
        public List<clsFolderList> FolderList{ get; set; }
        /// <summary>
        /// Product details. Only pd_title is read here, as the caption of message boxes, so it must
        /// be set before a Demo run or a completed run shows a box.
        /// </summary>
        public Product pd { get; set; }
        public List<string> LstSpecialCharaters { get; set; }
        /// <summary>
        /// Raised by button3 while its caption reads Cancel. The worker checks it before each
        /// folder and each message, and closes the form once the loops end.
        /// </summary>
        private bool cancel_process = false;
        private List<savingLogProgress> MessageLog;
        /// <summary>
        /// The log row of the folder being imported. It is added to fastObjectListView1 when the
        /// folder starts, and its saved_message_count is raised per message and refreshed in the
        /// view.
        /// </summary>
        private savingLogProgress tempLog;

        /// <summary>
        /// Imports the GDI function that returns a region handle for a rectangle with rounded
        /// corners, given its edges and the width and height of the corner ellipse.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect,
            int nTopRect,
            int nRightRect,
            int nBottomRect,
            int nWidthEllipse,
            int nHeightEllipse
        );
        #endregion

        #region
        /// <summary>
        /// A flat list of every node in treeView, filled on load with parents before their
        /// children. CheckFolderForSave searches it by FullPath.
        /// </summary>
        List<TreeNode> ListTreeNode = new List<TreeNode>();
        /// <summary>
        /// The folder where the import writes its temporary MSG files, named 1.msg, 2.msg and so
        /// on. Each file is deleted after it is imported.
        /// </summary>
        public string tempPath { get; set; }
        /// <summary>
        /// Extension-to-MIME-type lookup read by getContentType. Any extension not present as a key
        /// yields an empty content type.
        /// </summary>
        Hashtable ContentType_HashTable = new Hashtable();
        MboxStorageWriter sw;
        int pstindex = 0;
        /// <summary>
        /// Reset to false at the start of a run, at its end and in DisableOptions.
        /// </summary>
        bool about_process = false;
        /// <summary>
        /// The PST chosen or created for PST mode. SaveMailboxBtn_Click refuses to start in that
        /// mode while it is empty, and DestinationSessionLogon opens it as a store.
        /// </summary>
        string destinationPstFile = null;
        RDOSession sourceOutlookSession;
        /// <summary>
        /// The session the import writes through. DestinationSessionLogon logs off any earlier
        /// instance and replaces it on every run.
        /// </summary>
        RDOSession destinationOutlookSession;
        /// <summary>
        /// The profile name copied from comboBox1. When it is empty, DestinationSessionLogon passes
        /// null to Logon instead.
        /// </summary>
        string ProfileName;
        RDOFolder sourcerootfolder;
        /// <summary>
        /// Read only by the two-argument create_destination_folder, which strips its IPM root
        /// folder name from destination paths.
        /// </summary>
        RDOStore sourceStore;
        /// <summary>
        /// Refilled by LoadStore with every store of the selected profile, in the order the session
        /// lists them.
        /// </summary>
        List<RDOStore> storeList = new List<RDOStore>();
        /// <summary>
        /// The store opened by LogonPstStore in PST mode, and null in profile mode. When set,
        /// create_destination_folder builds its folder paths under this store's name.
        /// </summary>
        RDOPstStore _tempPSTStore;
        /// <summary>
        /// The file name, with extension, of the PST last created by buttonCreateDataFile_Click.
        /// </summary>
        string lastCreatedStoreName = "";
        #endregion
        #region
        /// <summary>
        /// Builds the controls only. Data fields are filled by the caller before the Load event
        /// runs.
        /// </summary>
        public ImportIntoOutlook()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load handler: it flattens the tree for CheckFolderForSave, then loads Outlook profiles
        /// off the UI thread so a slow MAPI start does not freeze the form. treeView must be
        /// non-null here.
        /// </summary>
        private void ExportData_Load(object sender, EventArgs e)
        {
            cancel_process = false;
            // Each root is added first, then all of its descendants depth-first, so ListTreeNode
            // holds every node in pre-order.
            foreach (TreeNode m in treeView.Nodes)
            {
                ListTreeNode.Add(m);
                BuildTreeNodeList(ListTreeNode, m);
            }

            // Disabling the check lets LoadProfileAndStore, which runs on a worker, set combo
            // boxes and labels directly without the cross-thread exception that WinForms raises
            // under a debugger.
            CheckForIllegalCrossThreadCalls = false;
            BackgroundWorker bgWorker = new BackgroundWorker();
            bgWorker.DoWork += LoadProfileAndStore;
            bgWorker.RunWorkerAsync();
 
        }
        #endregion

        #region

        /// <summary>
        /// Worker body run at load. It points Redemption at its DLLs, lists the MAPI profiles into
        /// comboBox1, selects the first one and reports the process bitness. If creating the
        /// session or reading profiles throws, the catch switches the form to PST-only controls. In
        /// both cases it ends by applying radioButton1's state to the controls.
        /// </summary>
        public void LoadProfileAndStore(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            // When no file exists at the configured 32-bit DLL path, both DLL paths are set to
            // Redemption.dll and Redemption64.dll beside the executing assembly. GetDirectoryName
            // returns null only for a root path, so that case is skipped.
            if (!File.Exists(RedemptionLoader.DllLocation32Bit))
            {
                string pathName = Assembly.GetExecutingAssembly().Location;
                pathName = Path.GetDirectoryName(pathName);

                if (pathName != null)
                {
                    RedemptionLoader.DllLocation64Bit = (Path.Combine(pathName, "Redemption64.dll"));
                    RedemptionLoader.DllLocation32Bit = (Path.Combine(pathName, "Redemption.dll"));
                }
            }
            try
            {

                RDOSession session = RedemptionLoader.new_RDOSession();
                int selectIndex = 0;
                // Redemption collections are indexed from 1, so the loop runs from 1 to Count
                // inclusive.
                for (int i = 1; i <= session.Profiles.Count; i++)
                {
                    string profileName = session.Profiles.Item(i);
                    comboBox1.Items.Add(profileName);
                }

                // Selecting index 0 raises comboBox1_SelectedIndexChanged, which loads that
                // profile's stores. With no profiles, index 0 is out of range, the setter throws
                // and the catch below runs.
                comboBox1.SelectedIndex = selectIndex;
                ProfileName = comboBox1.Text;


                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. MAPI needs Outlook
                // to match this bitness, so the message reports which Outlook this process works
                // with.
                if (IntPtr.Size == 8)
                {
                    prStatus.Text = "----------This Application Supported Outlook Bitness 64 Bits  ------";
                }
                else
                {
                    prStatus.Text = "----------This Application Supported Outlook Bitness 32 Bits  ------";
                }
                prStatus.ForeColor = Color.Green;

                EnableOptions();

            }
            catch (System.Exception ex)
            {
                // Leaves only the PST browse path usable and disables the profile list, because no
                // profile could be read.
                buttonSelectPST.Enabled = true;
                label3.Enabled = true;
                comboBox1.Enabled = false;
                prStatus.Text =
                    "Please check Outlook Bitness - if Outlook 32Bits Then Run 32 Bits otherwise run 64bits appliction";
                prStatus.ForeColor = Color.Red;
                DisableOptions();
            }

            // Applies the current radio choice to the controls. The handler ignores its arguments,
            // so nulls are passed.
            radioButton1_CheckedChanged(null, null);
        }


        /// <summary>
        /// Turns the destination controls and the import button back on and resets the progress bar
        /// and folder label. When called off the UI thread it routes through Invoke on
        /// buttonImportProcess; otherwise it sets the controls directly with the same values.
        /// </summary>
        private void EnableOptions()
        {
            if (buttonImportProcess.InvokeRequired)
            {
                buttonImportProcess.Invoke(new MethodInvoker(delegate
                {
                    buttonSelectPST.Enabled = true;
                    buttonCreatePST.Enabled = true;
                    buttonCreateDataFile.Enabled = true;
                    progressBar1.Value = 0;
                    prStatusFolder.Text = "----------";
                    radioButton1.Enabled = true;
                    radioButton2.Enabled = true;
                    groupBox2.Enabled = true;
                    buttonImportProcess.Enabled = true;
                }));
            }
            else
            {
                buttonSelectPST.Enabled = true;
                buttonCreatePST.Enabled = true;
                buttonCreateDataFile.Enabled = true;
                progressBar1.Value = 0;
                prStatusFolder.Text = "----------";
                radioButton1.Enabled = true;
                radioButton2.Enabled = true;
                groupBox2.Enabled = true;
                buttonImportProcess.Enabled = true;
            }

                
        }
        /// <summary>
        /// The counterpart of EnableOptions, used at the start of a run and when loading profiles
        /// fails. It leaves buttonCreateDataFile as it is and also clears about_process.
        /// </summary>
        private void DisableOptions()
        {
            if (buttonImportProcess.InvokeRequired)
            {
                buttonImportProcess.Invoke(new MethodInvoker(delegate
                {
                    buttonSelectPST.Enabled = false;
                    buttonCreatePST.Enabled = false;
                    progressBar1.Value = 0;
                    prStatusFolder.Text = "----------";
                    radioButton1.Enabled = false;
                    radioButton2.Enabled = false;
                    groupBox2.Enabled = false; buttonImportProcess.Enabled = false;
                }));
            }
            else
            {
                buttonSelectPST.Enabled = false;
                buttonCreatePST.Enabled = false;
                progressBar1.Value = 0;
                prStatusFolder.Text = "----------";
                radioButton1.Enabled = false;
                radioButton2.Enabled = false;
                groupBox2.Enabled = false; buttonImportProcess.Enabled = false;
            }
            about_process = false;
        }

        /// <summary>
        /// One button acts as both Exit and Cancel, depending on its caption. During a run it only
        /// raises cancel_process, and the worker closes the form once its loops stop.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (this.button3.Text == "Cancel")
            {
                cancel_process = true;
                return;
            }
            this.Close();
        }

        /// <summary>
        /// Counts only checked leaves. A parent's own check is ignored and its children are counted
        /// instead. Example: a root with children A (checked) and B (unchecked) gives 1, whatever
        /// the root's state. A null collection gives 0.
        /// </summary>
        private int TreeviewCountCheckedNodes(TreeNodeCollection treeNodeCollection)
        {
            int checkedNodes = 0;
            if (treeNodeCollection != null)
            {
                foreach (TreeNode tn in treeNodeCollection)
                {
                    if (tn.Nodes.Count == 0 && tn.Checked)
                    {
                        checkedNodes++;
                    }
                    else if (tn.Nodes.Count > 0)
                    {
                        checkedNodes += TreeviewCountCheckedNodes(tn.Nodes);
                    }

                }
            }

            return checkedNodes;
        }
        #endregion
        #region
        /// <summary>
        /// Walks pst from its root along a backslash path. At each segment it reuses a child whose
        /// DisplayName matches exactly, or adds one when none does. The last folder reached goes
        /// into currentFolder, and that folder's full path is returned.
        /// </summary>
        private string initFolder(string FolderPath)
        {
            try
            {
                // Every doubled backslash is collapsed, so "a\\b" becomes "a\b".
                while (FolderPath.Contains("\\\\"))
                    FolderPath = FolderPath.Replace("\\\\", "\\");

                // Splits on the platform separator, which is the backslash on Windows. Empty
                // segments from leading, trailing or doubled separators are not skipped here.
                var pathArray = FolderPath.Split(Path.DirectorySeparatorChar);
                FolderInfo fd = pst.RootFolder;
                foreach (var fc in pathArray)
                {
                    if (pst != null)
                    {
                        try
                        {
                            IEnumerable<FolderInfo> subFolders = fd.EnumerateFolders();
                            bool IsExist = false;
                            // The loop does not break on a match, so when several children share a
                            // name the last one enumerated is used.
                            foreach (FolderInfo tempfolder in subFolders)
                            {
                                if (tempfolder.DisplayName == fc)
                                {
                                    IsExist = true;
                                    fd = tempfolder;
                                }
                            }

                            if (!IsExist)
                            {
                                // The new folder becomes the parent for the next segment. A
                                // failure on one segment is swallowed, and the walk continues from
                                // the same parent with the next segment.
                                fd = fd.AddSubFolder(fc);
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                currentFolder = fd;
            }
            catch
            {
            }
            return currentFolder.RetrieveFullPath();
        }

        /// <summary>
        /// Runs the same walk as initFolder, but missing folders are created with a container class
        /// derived from FolderType. It returns the root folder's path, not the created folder's,
        /// and leaves currentFolder untouched. FolderType must not be null, because ToLower is
        /// called on it.
        /// </summary>
        private string AddFolder(string folderPath,string FolderType)
        {
            while (folderPath.Contains("\\\\"))
                folderPath = folderPath.Replace("\\\\", "\\");

            var pathArray = folderPath.Split(Path.DirectorySeparatorChar);

            // Normalises free-form type names to IPF classes by substring. For example,
            // "MyCalendarItems" contains "calendar" and becomes IPF.Appointment. The checks run in
            // this order, so a name containing both "task" and "contact" becomes IPF.Task. A value
            // that matches nothing passes through unchanged.
            if (FolderType == "Appointment" || FolderType.ToLower().Contains("calendar") || FolderType.ToLower().Contains("appointment"))
                FolderType = "IPF.Appointment";
            else if (FolderType == "Activity" || FolderType == "journal" || FolderType.ToLower().Contains("journal") || FolderType.ToLower().Contains("activity"))
                FolderType = "IPF.Activity";
            else if (FolderType == "Task" || FolderType == "task" || FolderType.ToLower().Contains("task"))
                FolderType = "IPF.Task";
            else if (FolderType == "Notes" || FolderType == "note" || FolderType.ToLower().Contains("stickynote"))
                FolderType = "IPF.StickyNote";
            else if (FolderType == "Contact" || FolderType == "contact" || FolderType.ToLower().Contains("contact"))
                FolderType = "IPF.Contact";

            FolderInfo fd = pst.RootFolder;
            foreach (var fc in pathArray)
            {
                if (pst != null)
                {
                    try
                    {
                        IEnumerable<FolderInfo> subFolders = fd.EnumerateFolders();

                        bool IsExist = false;
                        foreach (FolderInfo tempfolder in subFolders)
                        {
                            if (tempfolder.DisplayName == fc)
                            {
                                IsExist = true;
                                fd = tempfolder;
                            }
                        }

                        if (!IsExist)
                        {
                            // Once FolderType is set it stays set for deeper segments, so a
                            // missing parent and its missing children get the same class.
                            // "Top-of-Information" forces IPF.Note, and that value then carries
                            // down to every later missing segment.
                            if (fc == "Top-of-Information")
                                FolderType = "IPF.Note";
                            else if (FolderType == "")
                            {
                                // Reached only while the type is still empty. Exact English
                                // default folder names pick their class, and any other name
                                // becomes a mail folder.
                                if (fc == "Inbox")
                                    FolderType = "IPF.Note";
                                else if (fc == "Contacts")
                                    FolderType = "IPF.Contact";
                                else if (fc == "Calendar")
                                    FolderType = "IPF.Appointment";
                                else if (fc == "Journal")
                                    FolderType = "IPF.Activity";
                                else if (fc == "Notes")
                                    FolderType = "IPF.StickyNote";
                                else if (fc == "Tasks")
                                    FolderType = "IPF.Task";
                                else
                                    FolderType = "IPF.Note";
                            }
                            fd = fd.AddSubFolder(fc, FolderType);
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return pst.RootFolder.RetrieveFullPath();
        }

        /// <summary>
        /// Checks the destination, records the chosen profile and store, clears the log view and
        /// starts the import on a BackgroundWorker so the UI stays responsive.
        /// </summary>
        private void SaveMailboxBtn_Click(object sender, EventArgs e)
        {
            if (!importUsingProfile)
            {
                // In PST mode an empty destinationPstFile stops here, before any session is
                // opened.
                if (string.IsNullOrEmpty(destinationPstFile))
                {
                    MessageBox.Show("Please select destination outlook PST file");
                    return;
                }
            }
            // Read on the UI thread, so the worker uses the values as they were at click time.
            ProfileName = comboBox1.Text;
            StoreName = comboBoxOutlookProfile.Text;

            // This only shows a notice. The per-folder limit itself is applied in
            // bw_DoWorkSaveMailbox to every SoftwareAs value other than "Full".
            if (SoftwareAs == "Demo")
            {
                MessageBox.Show("This is Demo Version of Software, Demo Version Export the Only 30 Emails for Each folders", pd.pd_title);
            }
            fastObjectListView1.ClearObjects();
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += bw_DoWorkSaveMailbox;
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Builds a multipart/mixed MIME message with LumiSoft from plain strings and writes it to
        /// emlpath. It returns emlpath whether or not writing succeeded. Address strings are
        /// comma-separated, attachments are semicolon-separated file paths, bodypath is the body
        /// text itself, and bodytype is "txt" or "html".
        /// </summary>
        private String createeml(String emlpath, String mimeheader, String bodypath, String bodytype, String attchments, String emlfrom, String emlto, String emlcc, String emlbcc, String emldate, String subject)
        {
            string attachmentFileName = "";
            try
            {
                Mime message = new Mime();
                MimeEntity entity = message.MainEntity;
                // To is always created, even when empty, while From, Cc and Bcc are created only
                // when their strings are non-empty.
                entity.To = new AddressList();
                emlto.Trim();
                if (emlto != "")
                {

                    try
                    {
                        foreach (string eml in Regex.Split(emlto, ","))
                        {
                            if (eml != "")
                            {
                                string[] emlarray = Regex.Split(eml, "<");
                                int emllen = 0;
                                string emlname = "";
                                string emladdress = "";
                                emllen = emlarray.Length;
                                if (emllen == 1)
                                    entity.To.Add(new MailboxAddress(eml));
                                else if (emllen > 1)
                                {
                                    emlname = emlarray[0];
                                    emladdress = emlarray[1];
                                    emladdress = emladdress.Replace(">", " ");
                                    // When the name part and the address part have identical text,
                                    // only the single-argument form is used.
                                    if (emlname == emladdress)
                                        entity.To.Add(new MailboxAddress(emlname));
                                    else
                                        entity.To.Add(new MailboxAddress(emlname, emladdress));
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // Same parsing as To, applied to the sender list. Each sender entry is added to
                // From.
                if (emlfrom != "")
                {
                    try
                    {
                        entity.From = new AddressList();
                        emlfrom.Trim();
                        foreach (string eml in Regex.Split(emlfrom, ","))
                        {
                            if (eml != "")
                            {
                                string[] emlarray = Regex.Split(eml, "<");
                                int emllen = 0;
                                emllen = emlarray.Length;
                                if (emllen == 1)
                                    entity.From.Add(new MailboxAddress(eml));
                                else
                                {
                                    string emlname = "";
                                    string emladdress = "";
                                    if (emllen > 1)
                                    {
                                        emlname = emlarray[0];
                                        emladdress = emlarray[1];
                                        emladdress = emladdress.Replace(">", " ");
                                    }
                                    if (emlname == emladdress)
                                        entity.From.Add(new MailboxAddress(emlname));
                                    else
                                        entity.From.Add(new MailboxAddress(emlname, emladdress));
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }


                // Same parsing for Cc, with the same behaviour on a failing entry.
                if (emlcc != "")
                {
                    try
                    {
                        entity.Cc = new AddressList();
                        emlcc.Trim();
                        foreach (string eml in Regex.Split(emlcc, ","))
                        {
                            if (eml != "")
                            {
                                string[] emlarray = Regex.Split(eml, "<");
                                int emllen = 0;
                                emllen = emlarray.Length;
                                if (emllen == 1)
                                    entity.Cc.Add(new MailboxAddress(eml));
                                else
                                {
                                    string emlname = "";
                                    string emladdress = "";
                                    if (emllen > 1)
                                    {
                                        emlname = emlarray[0];
                                        emladdress = emlarray[1];
                                        emladdress = emladdress.Replace(">", " ");
                                    }
                                    if (emlname == emladdress)
                                        entity.Cc.Add(new MailboxAddress(emlname));
                                    else
                                        entity.Cc.Add(new MailboxAddress(emlname, emladdress));
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // Same parsing for Bcc.
                if (emlbcc != "")
                {
                    try
                    {
                        entity.Bcc = new AddressList();
                        emlbcc.Trim();
                        foreach (string eml in Regex.Split(emlbcc, ","))
                        {
                            if (eml != "")
                            {
                                string[] emlarray = Regex.Split(eml, "<");
                                int emllen = 0;
                                emllen = emlarray.Length;
                                if (emllen == 1)
                                    entity.Bcc.Add(new MailboxAddress(eml));
                                else
                                {
                                    string emlname = "";
                                    string emladdress = "";
                                    if (emllen > 1)
                                    {
                                        emlname = emlarray[0];
                                        emladdress = emlarray[1];
                                        emladdress = emladdress.Replace(">", " ");
                                    }
                                    if (emlname == emladdress)
                                        entity.Bcc.Add(new MailboxAddress(emlname));
                                    else
                                        entity.Bcc.Add(new MailboxAddress(emlname, emladdress));
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }


                // DateTime.Parse follows the current culture. A string it cannot read is ignored,
                // and the entity keeps its default date.
                if (emldate != null && emldate != "")
                {
                    try
                    {
                        entity.Date = DateTime.Parse(emldate);
                    }
                    catch
                    {
                    }
                }

                if (subject != null)
                    entity.Subject = subject;

                //Create attachment and add it to MIME message
                try
                {
                    // The main entity is always multipart/mixed. Attachment parts are added first,
                    // and the body part is added after them.
                    entity.ContentType = MediaType_enum.Multipart_mixed;

                    if (attchments != "")
                    {
                        foreach (string attachments in Regex.Split(attchments, ";"))
                        {
                            if (attachments != "")
                            {
                                // Only the file name is kept as the attachment name, so
                                // "C:\t\report.pdf" is attached as "report.pdf".
                                attachmentFileName = System.IO.Path.GetFileName(attachments);
                                MimeEntity attachment = entity.ChildEntities.Add();
                                attachment.ContentType = MediaType_enum.Application_octet_stream;
                                attachment.ContentDisposition = ContentDisposition_enum.Attachment;
                                attachment.ContentTransferEncoding = ContentTransferEncoding_enum.Base64;
                                attachment.ContentDisposition_FileName = attachmentFileName;
                                // DataFromFile reads the file content. A missing or unreadable
                                // file throws, and the catch skips that attachment and all later
                                // ones.
                                attachment.DataFromFile(attachments);
                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // The body part is added even when bodytype is neither "txt" nor "html". In
                    // that case it stays without a content type or data.
                    MimeEntity bodyContent = entity.ChildEntities.Add();
                    if (bodytype == "txt")
                    {
                        bodyContent.ContentType = MediaType_enum.Text_plain;
                        bodyContent.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        bodyContent.ContentDisposition = ContentDisposition_enum.Inline;
                        bodyContent.DataText = bodypath;
                    }
                    else if (bodytype == "html")
                    {
                        bodyContent.ContentType = MediaType_enum.Text_html;
                        bodyContent.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        bodyContent.ContentDisposition = ContentDisposition_enum.Inline;
                        bodyContent.DataText = bodypath;
                    }
                }
                catch
                {
                }
                //Save message
                message.ToFile(emlpath);
            }
            catch
            {
            }

            // Returned unchanged even when building or saving failed, so callers cannot tell
            // success from the return value.
            return emlpath;
        }

        /// <summary>
        /// Removes every double and single quote. For example, the display name "Ann O'Neil" with
        /// surrounding quotes becomes Ann ONeil. A null str throws.
        /// </summary>
        private string removeChar(string str)
        {
            str = str.Replace("\"", "");
            str = str.Replace("'", "");
            return str;
        }
        /// <summary>
        /// Copies sender, recipients, subject and dates from every MIME entity of tempmime onto
        /// msg. All entities are visited, so a later entity that also carries headers overwrites
        /// the sender and subject and adds more recipients.
        /// </summary>
        private void GetMessageHeader(Mime tempmime, MapiMessage msg)
        {
            MimeEntity[] MimeEntities = tempmime.MimeEntities;
            if (MimeEntities != null)
            {
                // i holds the entity count and j is the index.
                for (int i = MimeEntities.Length, j = 0; j < i; j++)
                {
                    if (MimeEntities[j].From != null)
                    {
                        try
                        {
                            AddressList addressList = MimeEntities[j].From;
                            for (int y = 0; y < addressList.Count; y++)
                            {
                                if (addressList[y] != null)
                                {
                                    try
                                    {
                                        // The cast throws for an address entry that is not a
                                        // MailboxAddress, and the inner catch skips only that
                                        // entry.
                                        MailboxAddress tempMailboxAddress = (MailboxAddress)addressList[y];
                                        if (tempMailboxAddress != null)
                                        {
                                            // Each From entry overwrites the previous values, so
                                            // the last address in the list ends up as both sender
                                            // and sent-representing.
                                            msg.SenderName = removeChar(tempMailboxAddress.DisplayName);
                                            msg.SenderEmailAddress = removeChar(tempMailboxAddress.EmailAddress);
                                            msg.SenderSmtpAddress = removeChar(tempMailboxAddress.EmailAddress);
                                            msg.SentRepresentingName = removeChar(tempMailboxAddress.DisplayName);
                                            msg.SentRepresentingEmailAddress = removeChar(tempMailboxAddress.EmailAddress);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }

                    if (MimeEntities[j].Cc != null)
                    {
                        try
                        {
                            AddressList addressList = MimeEntities[j].Cc;
                            for (int y = 0; y < addressList.Count; y++)
                            {
                                if (addressList[y] != null)
                                {
                                    try
                                    {
                                        MailboxAddress tempMailboxAddress = (MailboxAddress)addressList[y];
                                        if (tempMailboxAddress != null)
                                        {
                                            // Cc and Bcc addresses and names pass through
                                            // removeChar before being added with their recipient
                                            // type.
                                            msg.Recipients.Add(removeChar(tempMailboxAddress.EmailAddress), removeChar(tempMailboxAddress.DisplayName),MapiRecipientType.MAPI_CC);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }

                    if (MimeEntities[j].Bcc != null)
                    {
                        try
                        {
                            AddressList addressList = MimeEntities[j].Bcc;
                            for (int y = 0; y < addressList.Count; y++)
                            {
                                if (addressList[y] != null)
                                {
                                    try
                                    {
                                        MailboxAddress tempMailboxAddress = (MailboxAddress)addressList[y];
                                        if (tempMailboxAddress != null)
                                        {
                                            msg.Recipients.Add(removeChar(tempMailboxAddress.EmailAddress), removeChar(tempMailboxAddress.DisplayName), MapiRecipientType.MAPI_BCC);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }

                    if (MimeEntities[j].To != null)
                    {
                        try
                        {
                            AddressList addressList = MimeEntities[j].To;
                            for (int y = 0; y < addressList.Count; y++)
                            {
                                if (addressList[y] != null)
                                {
                                    try
                                    {
                                        MailboxAddress tempMailboxAddress = (MailboxAddress)addressList[y];
                                        if (tempMailboxAddress != null)
                                        {
                                            // The To address keeps any quotes; only its display
                                            // name is passed through removeChar.
                                            msg.Recipients.Add(tempMailboxAddress.EmailAddress, removeChar(tempMailboxAddress.DisplayName), MapiRecipientType.MAPI_TO);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }

                    if (MimeEntities[j].Subject != null)
                        msg.Subject = MimeEntities[j].Subject;
                }
                // Both delivery and submit times come from the main entity's Date header. They are
                // set only when MimeEntities is non-null.
                msg.DeliveryTime = tempmime.MainEntity.Date;
                msg.ClientSubmitTime = tempmime.MainEntity.Date;
            }
        }

        /// <summary>
        /// Decodes with StreamReader's default: UTF-8, switching encoding when a byte-order mark is
        /// present.
        /// </summary>
        private static string BytesToStringConverted(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                using (var streamReader = new StreamReader(stream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }
        /// <summary>
        /// Parses an EML file, turns it into a MapiMessage marked as read and appends it to
        /// currentFolder, which initFolder must have set first. With currentFolder null nothing is
        /// parsed. An error in Mime.Parse is not caught here and reaches the caller.
        /// </summary>
        private void AddMail(string emlPath)
        {
            if (currentFolder != null)
            {
                Mime tempmime = Mime.Parse(emlPath);
                MimeEntity[] MimeEntities = tempmime.MimeEntities;
                MapiMessage mapiMessage = new MapiMessage();

                if (MimeEntities != null)
                {
                    try
                    {
                        GetMessageHeader(tempmime, mapiMessage);
                        mapiMessage.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                    }
                    catch
                    {
                    }

                    // Attachments without a Content-Disposition file name are skipped. For the
                    // rest, the decoded Data is tried first and the still-encoded bytes are the
                    // fallback.
                    int length = tempmime.Attachments.Length;
                    // Add each attachment to message as well
                    for (int j = 0; j < length; j++)
                    {
                        if (tempmime.Attachments[j].ContentDisposition_FileName != null)
                        {
                            try
                            {
                                mapiMessage.Attachments.Add(tempmime.Attachments[j].ContentDisposition_FileName, tempmime.Attachments[j].Data);
                            }
                            catch
                            {
                                try
                                {
                                    mapiMessage.Attachments.Add(tempmime.Attachments[j].ContentDisposition_FileName, tempmime.Attachments[j].DataEncoded);
                                }
                                catch { }

                            }
                        }
                    }

                    try
                    {
                        // The body is chosen in this order: HTML, then plain text, then the raw
                        // data of the entities.
                        if (tempmime.BodyHtml != null)
                        {
                            mapiMessage.SetBodyContent(tempmime.BodyHtml, BodyContentType.Html);
                        }
                        else if (tempmime.BodyText != null)
                        {
                            // Text containing the RTF header marker is stored as RTF rather than
                            // plain text.
                            if (tempmime.BodyText.Contains("{\\rtf1"))
                            {
                                mapiMessage.SetBodyContent(tempmime.BodyText, BodyContentType.Rtf);
                            }
                            else
                            {
                                mapiMessage.SetBodyContent(tempmime.BodyText, BodyContentType.Text);
                            }
                        }
                        else
                        {
                            int entitiesLength = tempmime.MimeEntities.Length;
                            if (entitiesLength > 0)
                            {
                                // Every entity with data overwrites the body, so the last one
                                // wins, and it is always set as RTF.
                                for (int i = 0; i < entitiesLength; i++)
                                {
                                    MimeEntity mimeentity = tempmime.MimeEntities[i];
                                    if (mimeentity.Data != null)
                                    {
                                        byte[] bodydata = mimeentity.Data;
                                        mapiMessage.SetBodyContent(BytesToStringConverted(bodydata), BodyContentType.Rtf);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // The message is added even when MimeEntities is null, as an empty MapiMessage.
                currentFolder.AddMessage(mapiMessage);
            }
        }
        #endregion
        #region
        /// <summary>
        /// Creates each backslash-separated prefix in turn. For example, "C:\a\b" checks "C:\",
        /// then "C:\a\", then "C:\a\b\", creating whichever are missing.
        /// </summary>
        private void CreateDirectoryRecursively(string path)
        {
            string[] pathparts = path.Split('\\');
            string temp = "";
            for (int i = 0; i < pathparts.Length; i++)
            {
                temp = temp + pathparts[i] + "\\";
                if (!Directory.Exists(temp))
                {
                    Directory.CreateDirectory(temp);
                }
            }
        }

        /// <summary>
        /// Appends every descendant of Node in pre-order. Node itself is not added, so the caller
        /// adds it first.
        /// </summary>
        public void BuildTreeNodeList(List<TreeNode> Nodes, TreeNode Node)
        {
            foreach (TreeNode n in Node.Nodes)
            {
                Nodes.Add(n);
                BuildTreeNodeList(Nodes, n);
            }
        }

        /// <summary>
        /// Returns the checked state of the first node in ListTreeNode whose FullPath equals
        /// fullpath exactly, and false when no node matches. With duplicate full paths only the
        /// first node counts.
        /// </summary>
        private bool CheckFolderForSave(string fullpath)
        {
            bool blnCheckFolderForSave = false;
            foreach (TreeNode m in ListTreeNode)
            {
                if (m.FullPath == fullpath)
                {
                    if (m.Checked)
                    {
                        blnCheckFolderForSave = true;
                        break;
                    }
                    else
                    {
                        blnCheckFolderForSave = false;
                        break;
                    }
                }
            }

            return blnCheckFolderForSave;
        }

        /// <summary>
        /// Returns the length in bytes, or 0 when the path is missing or invalid. FileInfo.Length
        /// throws for a missing file, and the catch turns that into 0.
        /// </summary>
        private long GetFileSize(string filePath)
        {
            long result = 0;
            try
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath);
                result = fileInfo.Length;
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Appends each non-empty backslash segment of append to sourcePath, so doubled or trailing
        /// backslashes vanish. For example, "C:\t" and "a\\b\" give "C:\t\a\b". A null or empty
        /// append returns sourcePath unchanged.
        /// </summary>
        private string PathCombine(string sourcePath, string append)
        {
            if (!String.IsNullOrEmpty(append))
            {
                string[] folders = append.Split('\\');
                foreach (string folder in folders)
                {
                    if (!string.IsNullOrEmpty(folder))
                        sourcePath = System.IO.Path.Combine(sourcePath, folder);
                }
            }

            return sourcePath;
        }

        /// <summary>
        /// Returns the last non-empty segment split on either slash: "a/b\c\" gives "c". An empty
        /// or separator-only path gives null.
        /// </summary>
        public string GetLastPathSegment(string path)
        {
            return path.Split(new[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
        }
        #endregion
        #region
        /// <summary>
        /// Replaces destinationOutlookSession with a new logged-on session. In PST mode it opens
        /// destinationPstFile as a store; otherwise it logs on to ProfileName. On failure it shows
        /// the error and returns false, and the caller then skips the import.
        /// </summary>
        private bool DestinationSessionLogon()
        {
            // Logs off the session from an earlier run before creating a new one.
            if (destinationOutlookSession != null && destinationOutlookSession.LoggedOn)
                destinationOutlookSession.Logoff();
            destinationOutlookSession = RedemptionLoader.new_RDOSession();

            // At least one profile must exist even in PST mode, because the check runs before the
            // mode branch.
            if (destinationOutlookSession.Profiles.Count == 0)
            {
                MessageBox.Show("No Profile found");
                return false;
            }

            if (!importUsingProfile)
            {
                try
                {
                    // Opens the PST in the new session and keeps the store so that
                    // create_destination_folder can build paths under its name.
                    _tempPSTStore = destinationOutlookSession.LogonPstStore(destinationPstFile, null, false, null, false);
                    if (_tempPSTStore != null && _tempPSTStore.Name != null)
                    {
                        // A store name of "False" or "True" is replaced by the file name without
                        // extension, so D:\x\Backup.pst becomes Backup.
                        if (_tempPSTStore.Name == "False" || _tempPSTStore.Name == "True")
                            _tempPSTStore.Name = Path.GetFileNameWithoutExtension(destinationPstFile);
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return false;
                }
            }
            else
            {
                // Cleared so create_destination_folder falls back to the store matched by
                // StoreName.
                _tempPSTStore = null;
                try
                {
                    // An empty ProfileName is passed as null instead.
                    if (!String.IsNullOrEmpty(ProfileName))
                        destinationOutlookSession.Logon(ProfileName, null, false, true);
                    else
                        destinationOutlookSession.Logon(null, null, false, true);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Resolves destFolder under the default store of the destination session, creating missing
        /// segments under the last resolved folder, and returns the deepest folder reached or null.
        /// The type of a new folder comes from its name and, for some types, from the source
        /// folder's default message class.
        /// </summary>
        private RDOFolder create_destination_folder(RDOFolder sourcefolder,string destFolder)
        {
            RDOFolder tempRDOfolder = null;
            RDOFolder tempRDOSubFolder = null;
            try
            {
                RDOStore ps = destinationOutlookSession.Stores.DefaultStore;
                // Removes every occurrence of the source root folder's name from the path.
                // sourceStore must be set; otherwise this throws into the outer catch and the
                // method returns null.
                destFolder = destFolder.Replace(sourceStore.IPMRootFolder.Name, "");
                try
                {
                    // Keeps only what follows the first IPM_SUBTREE marker, with a backslash after
                    // each kept piece. For example, "Root\IPM_SUBTREE\Inbox\A" splits into "Root\"
                    // and "\Inbox\A" and becomes "\Inbox\A\". The empty segments this leaves are
                    // skipped below.
                    if (destFolder.Contains("IPM_SUBTREE"))
                    {
                        var result = destFolder.Split(new[] { "IPM_SUBTREE" }, StringSplitOptions.RemoveEmptyEntries);
                        if (result.Count() > 0)
                        {
                            string filterPath = "";
                            int y = 0;
                            foreach (string fp in result)
                            {
                                if (y > 0)
                                    filterPath = filterPath + fp + "\\";

                                y += 1;
                            }
                            destFolder = filterPath;
                        }

                    }

                }
                catch
                {
                }
                if (!String.IsNullOrEmpty(destFolder))
                {
                    string[] pathParts = destFolder.Split('\\');
                    // Redemption folder paths begin with two backslashes and the store name, and
                    // each segment adds one level under it.
                    string deststorePath = "\\\\" + ps.Name;
                    {
                        try
                        {
                            // A failed lookup leaves the root as null, which is handled when the
                            // first folder has to be created.
                            tempRDOfolder = destinationOutlookSession.GetFolderFromPath(deststorePath);
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    foreach (string folder in pathParts)
                    {
                        if (!string.IsNullOrEmpty(folder))
                        {
                            // Path.Combine adds one backslash per segment, so the lookup path
                            // grows as \\Store, \\Store\Inbox, \\Store\Inbox\A.
                            deststorePath = Path.Combine(deststorePath, folder);

                            try
                            {
                                tempRDOSubFolder = null;
                               tempRDOSubFolder = destinationOutlookSession.GetFolderFromPath(deststorePath);
                            }
                            catch (System.Exception)
                            {
                            }
                            if (tempRDOSubFolder == null)
                            {
                                try
                                {
                                    // When the store root could not be resolved, new folders go
                                    // under the session's default Inbox instead.
                                    if (tempRDOfolder == null)
                                        tempRDOfolder =
                                            destinationOutlookSession.GetDefaultFolder(
                                                rdoDefaultFolders.olFolderInbox);
                                    int foldertype = 0;
                                    // Name checks run first and in this order, so a folder named
                                    // "Inbox Tasks" is typed as Inbox. The source folder's message
                                    // class decides only when the name does not match. foldertype
                                    // stays 0 when nothing matches.
                                    if (folder.ToLower().Contains("deleted items"))
                                        foldertype = (int)rdoDefaultFolders.olFolderDeletedItems;
                                    else if (folder.ToLower().Contains("outbox"))
                                        foldertype = (int)rdoDefaultFolders.olFolderOutbox;
                                    else if (folder.ToLower().Contains("sent mail"))
                                        foldertype = (int)rdoDefaultFolders.olFolderSentMail;
                                    else if (folder.ToLower().Contains("inbox"))
                                        foldertype = (int)rdoDefaultFolders.olFolderInbox;
                                    else if (folder.ToLower().Contains("calendar"))
                                        foldertype = (int)rdoDefaultFolders.olFolderCalendar;
                                    else if (sourcefolder.DefaultMessageClass.ToLower().Contains("appointment"))
                                        foldertype = (int)rdoDefaultFolders.olFolderCalendar;
                                    else if (folder.ToLower().Contains("contact"))
                                        foldertype = (int)rdoDefaultFolders.olFolderContacts;
                                    else if (folder.ToLower().Contains("journal"))
                                        foldertype = (int)rdoDefaultFolders.olFolderJournal;
                                    else if (sourcefolder.DefaultMessageClass.ToLower().Contains("journal"))
                                        foldertype = (int)rdoDefaultFolders.olFolderJournal;
                                    else if (folder.ToLower().Contains("tasks"))
                                        foldertype = (int)rdoDefaultFolders.olFolderTasks;
                                    else if (sourcefolder.DefaultMessageClass.ToLower().Contains("task"))
                                        foldertype = (int)rdoDefaultFolders.olFolderTasks;
                                    else if (sourcefolder.DefaultMessageClass.ToLower().Contains("contact"))
                                        foldertype = (int)rdoDefaultFolders.olFolderContacts;

                                    // When Add throws, tempRDOfolder keeps the parent, so later
                                    // segments are created one level higher than the path says.
                                    tempRDOfolder = tempRDOfolder.Folders.Add(folder, foldertype);
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                // An existing folder is reused and becomes the parent for the next
                                // segment.
                                tempRDOfolder = tempRDOSubFolder;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return tempRDOfolder;
        }

        /// <summary>
        /// Used by the import. It resolves destFolder in the chosen destination store, creating
        /// missing segments, and returns the deepest folder reached or null. In profile mode the
        /// store is the one named StoreName; in PST mode it is the session's default store. The
        /// path root uses _tempPSTStore when it is set.
        /// </summary>
        private RDOFolder create_destination_folder( string destFolder)
        {
            RDOFolder tempRDOfolder = null;
            RDOFolder tempRDOSubFolder = null;
            try
            {

                if (!String.IsNullOrEmpty(destFolder))
                {
                    RDOStore ps=null;
                    if (importUsingProfile)
                    {
                        // Case-insensitive match against the store picked in
                        // comboBoxOutlookProfile. With no match ps stays null, and without
                        // _tempPSTStore, ps.Name below throws into the catch, which shows the
                        // message and returns null.
                        foreach (RDOStore store in destinationOutlookSession.Stores)
                        {
                            if (store.Name.ToLower() == StoreName.ToLower())
                            {
                                ps = store;
                                break;
                            }
                        }
                    }
                    else
                        ps = destinationOutlookSession.Stores.DefaultStore;


                    try
                    {
                        // The same IPM_SUBTREE trimming as the other overload:
                        // "X\IPM_SUBTREE\Inbox" becomes "\Inbox\".
                        if (destFolder.Contains("IPM_SUBTREE"))
                        {
                            var result = destFolder.Split(new[] { "IPM_SUBTREE" }, StringSplitOptions.RemoveEmptyEntries);
                            if (result.Count() > 0)
                            {
                                string filterPath = "";
                                int y = 0;
                                foreach (string fp in result)
                                {
                                    if (y > 0)
                                        filterPath = filterPath + fp + "\\";

                                    y += 1;
                                }
                                destFolder = filterPath;
                            }

                        }

                    }
                    catch
                    {
                    }
                    if (!String.IsNullOrEmpty(destFolder))
                    {
                        string[] pathParts = destFolder.Split('\\');
                        string deststorePath = "";
                        if (_tempPSTStore != null)
                        {
                            // In PST mode the opened PST's name is the root, so folders land in
                            // that file and not in whatever store the session reports as default.
                            deststorePath = "\\\\" + _tempPSTStore.Name;
                        }
                        else
                        {
                            deststorePath = "\\\\" + ps.Name;
                        }

                        {
                            try
                            {
                                tempRDOfolder = destinationOutlookSession.GetFolderFromPath(deststorePath);

                            }
                            catch (System.Exception)
                            {
                            }
                        }

                        foreach (string folder in pathParts)
                        {
                            if (!string.IsNullOrEmpty(folder))
                            {
                                deststorePath = Path.Combine(deststorePath, folder);

                                try
                                {
                                    tempRDOSubFolder = null;
                                    tempRDOSubFolder = destinationOutlookSession.GetFolderFromPath(deststorePath) ;
                                }
                                catch (System.Exception)
                                {
                                }
                                if (tempRDOSubFolder == null)
                                {
                                    try
                                    {
                                        if (tempRDOfolder == null)
                                            tempRDOfolder =
                                                destinationOutlookSession.GetDefaultFolder(
                                                    rdoDefaultFolders.olFolderInbox);
                                        // The same name-based choice of folder type as the other
                                        // overload, without the checks on the source message
                                        // class.
                                        int foldertype = 0;
                                        if (folder.ToLower().Contains("deleted items"))
                                            foldertype = (int)rdoDefaultFolders.olFolderDeletedItems;
                                        else if (folder.ToLower().Contains("outbox"))
                                            foldertype = (int)rdoDefaultFolders.olFolderOutbox;
                                        else if (folder.ToLower().Contains("sent mail"))
                                            foldertype = (int)rdoDefaultFolders.olFolderSentMail;
                                        else if (folder.ToLower().Contains("inbox"))
                                            foldertype = (int)rdoDefaultFolders.olFolderInbox;
                                        else if (folder.ToLower().Contains("calendar"))
                                            foldertype = (int)rdoDefaultFolders.olFolderCalendar;
                                        else if (folder.ToLower().Contains("contact"))
                                            foldertype = (int)rdoDefaultFolders.olFolderContacts;
                                        else if (folder.ToLower().Contains("journal"))
                                            foldertype = (int)rdoDefaultFolders.olFolderJournal;
                                        else if (folder.ToLower().Contains("tasks"))
                                            foldertype = (int)rdoDefaultFolders.olFolderTasks;

                                        // As in the other overload, a failed Add leaves the parent
                                        // in place for the following segments.
                                        tempRDOfolder = tempRDOfolder.Folders.Add(folder, foldertype);
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    tempRDOfolder = tempRDOSubFolder;
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors go to the status label, through Invoke when this runs on the worker.
                if (buttonImportProcess.InvokeRequired)
                {
                    buttonImportProcess.Invoke(new MethodInvoker(delegate
                    {
                        prStatus.Text = ex.Message;
                        prStatus.Refresh();
                    }));
                }
                else
                {
                    prStatus.Text = ex.Message;
                    prStatus.Refresh();
                }
            }

            return tempRDOfolder;
        }
        #endregion
        #region
        /// <summary>
        /// The import worker. After logging on, it walks every source file and its FolderList,
        /// skips folders whose tree node is unchecked, builds a destination path from the node's
        /// FullPath, resolves the destination folder and imports each file in MimeFileList, keeping
        /// one log row per folder. It reports completion, cancellation or errors in the status
        /// label and re-enables the options at the end.
        /// </summary>
        private void bw_DoWorkSaveMailbox(object sender, DoWorkEventArgs e)
        {
             
            try
            {
                DisableOptions();
                about_process = false;
                // When logon fails nothing is imported, and the completion box below is not shown.
                bool loggedOn = DestinationSessionLogon();
                if (loggedOn)
                {
                    List<string> FileList = null;
                    // sourceFileListData must be non-null here; otherwise the outer catch reports
                    // the exception text.
                    if (this.sourceFileListData.Count > 0)
                    {
                        foreach(sourceFileList d in this.sourceFileListData)
                        {
                            // Reset for each source file.
                            MessageLog = new List<savingLogProgress>();
                            SourceOSTPath = d.FilePath;
                            FolderList = d.FolderList;
                            // Always "ExportMailDirtoPST". It is shown as the mailbox name in
                            // every log row.
                            DestinationStoreName = "ExportMailDirto" + export_mode.ToUpper();
                      
                        
                        try
                        {
                            if (this.FolderList != null)
                            {
                                if (progressBar1.InvokeRequired)
                                {
                                    progressBar1.Invoke(new MethodInvoker(delegate
                                    {
                                        progressBar1.Value = 0;
                                        // Switching the caption makes button3 act as Cancel for
                                        // the rest of the run.
                                        button3.Text = "Cancel";
                                        buttonImportProcess.Enabled = false;
                                    }));
                                }
                                else
                                {
                                    progressBar1.Value = 0;
                                    button3.Text = "Cancel";
                                    buttonImportProcess.Enabled = false;
                                }

                                if (this.FolderList != null)
                                {
                                    foreach (clsFolderList folder in this.FolderList)
                                    {
                                        // Checked before each folder, so a cancel takes effect
                                        // after the current message at the latest.
                                        if (cancel_process)
                                            break;
                                        int count = 0;
                                        int totalProcessing = 0;
                                        if (CheckFolderForSave(folder.TreeNode.FullPath))
                                        {
                                            try
                                            {
                                                if (folder.FolderPath != null)
                                                {
                                                    // The relative path is taken from the tree: the
                                                    // source file path is removed and every dot becomes
                                                    // a backslash. For example, FilePath "C:\m.mbx" and
                                                    // FullPath "C:\m.mbx\Inbox.Work" give "\Inbox\Work".
                                                    // Dots inside real folder names are split as well.
                                                    string path = folder.TreeNode.FullPath;
                                                    path = path.Replace(d.FilePath, "");
                                                    path = path.Replace(".", "\\");
                                                    // When the node is the file's own root, the
                                                    // remainder is empty and the file name is used as
                                                    // the folder name.
                                                    if (string.IsNullOrEmpty(path))
                                                        path = d.FileName;
                                                        // With mapping on, getFolderPath also strips store
                                                        // markers and applies the user's renames.
                                                        if (checkBoxMappingFolder.Checked)
                                                        {
                                                            path = getFolderPath(path);
                                                        }

                                                    int counter = 0;
                                                    RDOFolder destinationFolder =null;
                                                    // A null result makes destinationFolder.Items below
                                                    // throw. The surrounding catch then skips the
                                                    // folder's messages after its log row has already
                                                    // been added.
                                                    destinationFolder = create_destination_folder(path);



                                                    if (folder.MimeFileList != null)
                                                    {
                                                        try
                                                        {
                                                            FileList = folder.MimeFileList;

                                                            counter = FileList.Count;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // One row per folder: loaded count is the file
                                                        // count, and saved count rises as files are
                                                        // processed.
                                                        tempLog = new savingLogProgress();
                                                        tempLog.mailbox_name = DestinationStoreName;
                                                        tempLog.folder_path = path;
                                                        tempLog.loaded_message_count =
                                                            counter;
                                                        tempLog.saved_message_count = 0;
                                                        try
                                                        {
                                                            if (progressBar1.InvokeRequired)
                                                            {
                                                                progressBar1.Invoke(new MethodInvoker(delegate
                                                                {
                                                                    // Maximum is counter + 1, so setting Value to the
                                                                    // last count, equal to counter, stays in range.
                                                                    progressBar1.Maximum = counter + 1;
                                                                    prStatus.Text = "Loading Message : ( " + path +
                                                                                    " )";
                                                                    if (tempLog != null)
                                                                    {
                                                                        fastObjectListView1.AddObject(tempLog);
                                                                        fastObjectListView1
                                                                            .RefreshObject(tempLog);
                                                                        fastObjectListView1.EnsureVisible(
                                                                            fastObjectListView1.GetItemCount() -
                                                                            1);
                                                                    }
                                                                }));
                                                            }
                                                            else
                                                            {
                                                                if (tempLog != null)
                                                                {
                                                                    fastObjectListView1.AddObject(tempLog);
                                                                    fastObjectListView1.RefreshObject(tempLog);
                                                                    fastObjectListView1.EnsureVisible(
                                                                        fastObjectListView1.GetItemCount() - 1);
                                                                }
                                                                prStatus.Text = "Loading Message : ( " + path + " )";
                                                                progressBar1.Maximum = counter + 1;
                                                            }

                                                            if (counter > 0)
                                                            {
                                                                RDOItems destinationitems = destinationFolder.Items;

                                                                foreach (string StrMimeFile in FileList)
                                                                {
                                                                    // count is both the progress value and the number
                                                                    // used to name the temporary MSG file.
                                                                    count++;
                                                                    totalProcessing += 1;
                                                                    if (cancel_process)
                                                                        break;

                                                                    // Any edition other than "Full" stops after 30
                                                                    // messages per folder. The count is raised before
                                                                    // this check, so the 31st file triggers the break,
                                                                    // is never imported and is not counted as saved.
                                                                    if (this.SoftwareAs != "Full")
                                                                    {
                                                                        if (count > 30)
                                                                        {
                                                                            break;
                                                                        }
                                                                    }
                                                                    // Set before the import attempt, so a file whose
                                                                    // import throws is still counted as saved.
                                                                    tempLog.saved_message_count = count;
                                                                    string szSubject = "";
                                                                    if (destinationFolder != null)
                                                                    {
                                                                        // Builds the temporary MSG path, such as
                                                                        // tempPath\3.msg. The old file is deleted first so a
                                                                        // failed conversion cannot leave a stale MSG that
                                                                        // File.Exists would then import.
                                                                        string fileName = PathCombine(tempPath, count.ToString() + ".msg");
                                                                        try
                                                                        {
                                                                            File.Delete(fileName);
                                                                            // Aspose loads the source file and saves it as a
                                                                            // Unicode MSG. Any failure is swallowed and leaves
                                                                            // no MSG, which selects the RFC822 fallback below.
                                                                            MailMessage tempmessage = MailMessage.Load(StrMimeFile);
                                                                            if (tempmessage != null)
                                                                            {
                                                                                MapiMessage mp = MapiMessage.FromMailMessage(tempmessage);
                                                                                if (mp != null)
                                                                                {
                                                                                    mp.Save(fileName, SaveOptions.DefaultMsgUnicode);
                                                                                }
                                                                            }

                                                                        }
                                                                        catch
                                                                        {
                                                                        }

                                                                        try
                                                                        {

                                                                            // A new IPM.Note item is created in the folder, then
                                                                            // its content is replaced by Import.
                                                                            RDOMail tempMsgItem = destinationitems.Add("IPM.Note") as RDOMail;
                                                                            // The converted MSG is preferred; otherwise the
                                                                            // source file itself is imported as RFC822. If
                                                                            // neither exists, the empty item is still saved.
                                                                            if (File.Exists(fileName))
                                                                            {
                                                                                tempMsgItem.Import(fileName, rdoSaveAsType.olMSGUnicode);
                                                                            }
                                                                            else
                                                                            {
                                                                                if (File.Exists(StrMimeFile))
                                                                                {
                                                                                    tempMsgItem.Import(StrMimeFile, rdoSaveAsType.olRFC822);
                                                                                }
                                                                            }

                                                                            // The conversation topic is set from the imported
                                                                            // subject before the item is saved.
                                                                            tempMsgItem.ConversationTopic = tempMsgItem.Subject;
                                                                            tempMsgItem.Save();
                                                                            szSubject = tempMsgItem.Subject;
                                                                            tempMsgItem = null;
                                                                            try
                                                                            {
                                                                                // The temporary MSG is removed after each import, so
                                                                                // tempPath holds at most one such file at a time.
                                                                                if (File.Exists(fileName))
                                                                                    File.Delete(fileName);
                                                                            }
                                                                            catch
                                                                            {
                                                                            }

                                                                        }
                                                                        catch (System.Exception ex)
                                                                        {
                                                                            // The error is shown with the message number, for
                                                                            // example "[3 ] " followed by the exception text,
                                                                            // and the file loop goes on with the next file.
                                                                            if (buttonImportProcess.InvokeRequired)
                                                                            {
                                                                                buttonImportProcess.Invoke(new MethodInvoker(delegate
                                                                                {
                                                                                    progressBar1.Value = count;
                                                                                    prStatus.Text = "[" + count.ToString() + " ] " + ex.Message;
                                                                                    prStatus.Refresh();
                                                                                }));
                                                                            }
                                                                            else
                                                                            {
                                                                                progressBar1.Value = count;
                                                                                prStatus.Text = "[" + count.ToString() + " ] " + ex.Message;
                                                                                prStatus.Refresh();
                                                                            }
                                                                        }

                                                                        // Status reads, for example, "Saving Message 3/10: (
                                                                        // subject )", and the row is refreshed so its Saved
                                                                        // column shows the new count.
                                                                        if (label1.InvokeRequired)
                                                                        {
                                                                            label1.Invoke(new MethodInvoker(delegate
                                                                            {
                                                                                progressBar1.Value = count;
                                                                                if (szSubject != null)
                                                                                {
                                                                                    prStatus.Text = "Saving Message " +
                                                                                        count.ToString() + "/" +
                                                                                        counter.ToString() + ": ( " +
                                                                                        szSubject + " )";
                                                                                    if (tempLog != null)
                                                                                        fastObjectListView1.RefreshObject(
                                                                                            tempLog);
                                                                                }
                                                                            }));
                                                                        }
                                                                        else
                                                                        {
                                                                            if (szSubject != null)
                                                                            {
                                                                                prStatus.Text = "Saving Message " +
                                                                                    count.ToString() + "/" +
                                                                                    counter.ToString() + ": ( " +
                                                                                    szSubject + " )";
                                                                                if (tempLog != null)
                                                                                    fastObjectListView1.RefreshObject(
                                                                                        tempLog);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        }

                        // Runs once after all source files, including when the run was cancelled,
                        // and turns button3 back into Exit.
                        if (progressBar1.InvokeRequired)
                        {
                            progressBar1.Invoke(new MethodInvoker(delegate
                            {
                                progressBar1.Value = 0;
                                button3.Text = "Exit";
                                buttonImportProcess.Enabled = true;
                                prStatus.Text = "File Conversion process has been completed";
                            }));
                        }
                        else
                        {
                            progressBar1.Value = 0;
                            button3.Text = "Exit";
                            buttonImportProcess.Enabled = true;
                            prStatus.Text = "File Conversion process has been completed";
                        }

                    }
                }


                // On cancel the form closes, through Invoke when on the worker, instead of showing
                // the completion box.
                if (cancel_process)
                {
                    if (progressBar1.InvokeRequired)
                    {
                        progressBar1.Invoke(new MethodInvoker(delegate () { this.Close(); }));
                    }
                    else
                    {
                        this.Close();
                    }
                }
                else if (loggedOn)
                    MessageBox.Show("File Conversion process has been completed", pd.pd_title);
            }
            catch (System.Exception ex)
            {
                if (buttonImportProcess.InvokeRequired)
                {
                    buttonImportProcess.Invoke(new MethodInvoker(delegate
                    {
                        prStatus.Text = ex.Message;
                    }));
                }
                else
                {
                    prStatus.Text = ex.Message;
                }

            }

            // Reached after success, failure or cancel, so the options always come back enabled.
            EnableOptions();
            about_process = false;
        }

        /// <summary>
        /// Sets the directory's own attributes to Normal, deletes its files, recurses into
        /// subdirectories, then deletes the directory itself. Exceptions from any file or directory
        /// propagate to the caller.
        /// </summary>
        public static void RecursiveDelete(DirectoryInfo baseDir)
        {
            baseDir.Attributes = FileAttributes.Normal;

            foreach (var file in baseDir.GetFiles())
                file.Delete();

            foreach (var childDir in baseDir.GetDirectories())
                RecursiveDelete(childDir);

            baseDir.Delete(true);
        }
        /// <summary>
        /// Writes one message as an XML file: an emails root with a single email element holding
        /// dates, attachments, body, addresses, subject and flags. Each attachment is saved as a
        /// file under AttachmentLocation and referenced by a path relative to tempDestinationPath.
        /// Nothing is written for a null message.
        /// </summary>
        private void CreateOLMMessageXML(string xmlpath, MapiMessage message, string AttachmentLocation, string tempDestinationPath)
        {
            if (message != null)
            {

                XmlWriterSettings xmlsettings = new XmlWriterSettings();
                xmlsettings.Indent = true;
                xmlsettings.OmitXmlDeclaration = true;
                xmlsettings.NewLineOnAttributes = true;

                XmlTextWriter xtwInstanceTest = new XmlTextWriter(xmlpath, null);
                xtwInstanceTest.WriteStartElement("emails");
                // Every element carries xml:space="preserve", so whitespace in bodies and names is
                // kept as written.
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");

                // The count is fixed at 1 because each file holds exactly one email.
                xtwInstanceTest.WriteAttributeString("elementCount", "1");


                xtwInstanceTest.WriteStartElement("email");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");

                xtwInstanceTest.WriteStartElement("ExchangeServerLastModifiedTime");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                // Times use the "o" round-trip format, which includes fractional seconds and, for
                // local or UTC values, the offset.
                xtwInstanceTest.WriteString(message.DeliveryTime.ToString("o"));
                xtwInstanceTest.WriteEndElement();

                if (message.Attachments.Count > 0)
                {
                    xtwInstanceTest.WriteStartElement("OPFMessageCopyAttachmentList");
                    xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                    foreach (MapiAttachment attachment in message.Attachments)
                    {
                        // Attachment files are named by the current second and a random number,
                        // so attachments saved within one second keep their own files.
                        string strAttachedFile = DateTime.Now.ToString("yyyyMMddHHmmss") + GetFormNumber();
                        string savedfile = AttachmentLocation + "\\" + strAttachedFile;
                        // Bytes are written to a file whose name is unique per call, and its size
                        // is then read back for the size attribute.
                        ByteArrayToFile(savedfile, attachment.BinaryData);
                        FileInfo tempfileinfo = new FileInfo(savedfile);

                        long length = tempfileinfo.Length;

                        // The URL drops the tempDestinationPath prefix and the backslash before
                        // Local. For example, "<dest>\Local\att\f1" becomes "Local\att\f1".
                        string urlpath = savedfile.Replace(tempDestinationPath, "");
                        urlpath = urlpath.Replace("\\Local", "Local");
                        xtwInstanceTest.WriteStartElement("messageAttachment");
                        xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");

                        xtwInstanceTest.WriteAttributeString("OPFAttachmentContentExtension", attachment.Extension);
                        xtwInstanceTest.WriteAttributeString("OPFAttachmentContentFileSize", length.ToString());

                        // Empty when the extension is not a key in ContentType_HashTable.
                        xtwInstanceTest.WriteAttributeString("OPFAttachmentContentType", getContentType(attachment.Extension));

                        xtwInstanceTest.WriteAttributeString("OPFAttachmentName", attachment.FileName);
                        xtwInstanceTest.WriteAttributeString("OPFAttachmentURL", urlpath);

                        xtwInstanceTest.WriteEndElement();
                    }
                    xtwInstanceTest.WriteEndElement();
                }


                xtwInstanceTest.WriteStartElement("OPFMessageCopyBody");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString(message.Body);
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageCopyFromAddresses");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteStartElement("emailAddress");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteAttributeString("OPFContactEmailAddressAddress", message.SenderEmailAddress);
                xtwInstanceTest.WriteAttributeString("OPFContactEmailAddressName", message.SenderName);
                xtwInstanceTest.WriteAttributeString("OPFContactEmailAddressType", "0");
                xtwInstanceTest.WriteEndElement();
                xtwInstanceTest.WriteEndElement();


                xtwInstanceTest.WriteStartElement("OPFMessageCopyGetFlagStatus");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                // Compares the whole Flags value, so this writes 1 only when MSGFLAG_READ is the
                // only flag set.
                if (message.Flags == MapiMessageFlags.MSGFLAG_READ)
                    xtwInstanceTest.WriteString("1");
                else
                    xtwInstanceTest.WriteString("0");
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageCopyHTMLBody");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString(message.BodyHtml);
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageCopyMessageID");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString(message.InternetMessageId);
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageCopyModDate");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString(message.ClientSubmitTime.ToString("o"));
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageCopyReceivedTime");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString(message.DeliveryTime.ToString("o"));
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageCopySentTime");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString(message.ClientSubmitTime.ToString("o"));
                xtwInstanceTest.WriteEndElement();

                // A null subject becomes empty, so both the subject and thread topic elements
                // always contain text.
                string strSubject = message.Subject;
                if (strSubject == null)
                    strSubject = "";
                xtwInstanceTest.WriteStartElement("OPFMessageCopySubject");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString(strSubject);
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageCopyThreadTopic");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString(strSubject);
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageCopyToAddresses");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                // With no recipients, a single blank emailAddress is written, whose type is empty
                // rather than 0.
                if (message.Recipients.Count > 0)
                {
                    foreach (MapiRecipient recipient in message.Recipients)
                    {
                        xtwInstanceTest.WriteStartElement("emailAddress");
                        xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                        xtwInstanceTest.WriteAttributeString("OPFContactEmailAddressAddress", recipient.EmailAddress);
                        xtwInstanceTest.WriteAttributeString("OPFContactEmailAddressName", recipient.DisplayName);
                        xtwInstanceTest.WriteAttributeString("OPFContactEmailAddressType", "0");
                        xtwInstanceTest.WriteEndElement();
                    }
                }
                else
                {
                    xtwInstanceTest.WriteStartElement("emailAddress");
                    xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                    xtwInstanceTest.WriteAttributeString("OPFContactEmailAddressAddress", "");
                    xtwInstanceTest.WriteAttributeString("OPFContactEmailAddressName", "");
                    xtwInstanceTest.WriteAttributeString("OPFContactEmailAddressType", "");
                    xtwInstanceTest.WriteEndElement();
                }
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageGetCalendarAcceptStatus");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString("0");
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageGetHasHTML");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                // 1 only for HTML bodies.
                if (message.BodyType == BodyContentType.Html)
                    xtwInstanceTest.WriteString("1");
                else
                    xtwInstanceTest.WriteString("0");
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageGetHasRichText");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                // Both plain-text and RTF bodies report 1 here; an HTML body gives 0.
                if (message.BodyType == BodyContentType.Text)
                    xtwInstanceTest.WriteString("1");
                else if (message.BodyType == BodyContentType.Rtf)
                    xtwInstanceTest.WriteString("1");
                else
                    xtwInstanceTest.WriteString("0");
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageGetIsRead");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                // Uses the same whole-value comparison as the flag status above.
                if (message.Flags == MapiMessageFlags.MSGFLAG_READ)
                    xtwInstanceTest.WriteString("1");
                else
                    xtwInstanceTest.WriteString("0");
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageGetOverrideEncoding");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString("0");
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageGetPriority");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString("0");
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageGetWasSent");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString("0");
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageIsCalendarMessage");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString("0");
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageIsMeeting");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString("0");
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageIsOutgoing");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString("0");
                xtwInstanceTest.WriteEndElement();

                xtwInstanceTest.WriteStartElement("OPFMessageIsOutgoingMeetingResponse");
                xtwInstanceTest.WriteAttributeString("xml", "space", null, "preserve");
                xtwInstanceTest.WriteString("0");
                xtwInstanceTest.WriteEndElement();
                // Closes email and then emails; Close flushes and releases the file.
                xtwInstanceTest.WriteEndElement();
                xtwInstanceTest.WriteEndElement();
                xtwInstanceTest.Close();
            }
        }
        /// <summary>
        /// A linear scan comparing each key's string form with extension, case-sensitively. A later
        /// equal key overwrites an earlier result, and an unknown extension gives an empty string.
        /// </summary>
        private string getContentType(string extension)
        {
            string result = "";
            try
            {
                foreach (DictionaryEntry de in ContentType_HashTable)
                {
                    if (de.Key.ToString() == extension)
                        result = de.Value.ToString();
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Returns the length of str, or 0 for null, because the NullReferenceException is caught.
        /// </summary>
        private int CountLength(string str)
        {
            int len = 0;
            try
            {
                len = str.Length;
            }
            catch
            {
            }
            return len;
        }

        /// <summary>
        /// Collapses doubled backslashes like initFolder, then writes the bytes. A null array gives
        /// an empty file; returns false on any IO error.
        /// </summary>
        public bool ByteArrayToFile(string _FileName, byte[] _ByteArray)
        {
            // Trace of the loop below: "\\srv\a\\b" has a double backslash at index 7; the text
            // after the first character is collapsed, giving "\\srv\a\b".
            try
            {
                // The leading \\ of a network path stays.
                while (_FileName.IndexOf("\\\\", 1, StringComparison.Ordinal) > 0)
                    _FileName = _FileName[0] + _FileName.Substring(1).Replace("\\\\", "\\");

                // FileMode.Create replaces an existing file of that name. A null array leaves it
                // empty.
                FileStream _FileStream = new FileStream(_FileName, FileMode.Create, FileAccess.Write);
                // Writes a block of bytes to this stream using data from  a byte array.
                if (_ByteArray != null)
                    _FileStream.Write(_ByteArray, 0, _ByteArray.Length);
                // close file stream                
                _FileStream.Close();

                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Removes every colon and every space: "a: b c" becomes "abc".
        /// </summary>
        private string GetValidFileName(string fileName)
        {
            fileName = fileName.Replace(":", "");
            return fileName.Replace(" ", String.Empty);
        }

        /// <summary>
        /// Turns a folder path into a destination path. It removes the two top-of-store names,
        /// keeps only what follows the IPM_SUBTREE marker without the trailing backslash, then
        /// applies every mapping pair in order as a plain substring replacement. Any exception
        /// returns the path as it stood.
        /// </summary>
        private string getFolderPath(string folderPath)
        {
            try
            {
                folderPath = folderPath.Replace("Top of Personal Folders", "");
                folderPath = folderPath.Replace("Top of Information Store", "");
                if (folderPath.Contains("IPM_SUBTREE"))
                {
                    // The same IPM_SUBTREE trimming as create_destination_folder: pieces after the
                    // first are joined with backslashes.
                    var result = folderPath.Split(new[] { "IPM_SUBTREE" }, StringSplitOptions.RemoveEmptyEntries);
                    if (result.Count() > 0)
                    {
                        string filterPath = "";
                        int y = 0;
                        foreach (string fp in result)
                        {
                            if (y > 0)
                                filterPath = filterPath + fp + "\\";
                            
                            y += 1;
                        }
                        folderPath = filterPath;
                        try
                        {
                            // Drops the backslash the join adds after the last piece, so "\Inbox\"
                            // becomes "\Inbox". On an empty path Substring throws and the catch
                            // leaves it empty.
                            if(folderPath.Substring(folderPath.Length-1,1)=="\\")
                            {
                                folderPath = folderPath.Substring(0, folderPath.Length - 1);
                            }
                        }
                        catch
                        {
                        }

                    }
                    
                }
                if(this._mappingFolders!=null)
                {
                    foreach(MappingFolderReplace tempfolder in this._mappingFolders)
                    {
                        // Replacements are substring-wide and chained. A pair Inbox→Mail also
                        // turns "Inbox2" into "Mail2", and each later pair sees the result of the
                        // earlier ones.
                        folderPath = folderPath.Replace(tempfolder.source_folder,tempfolder.destination_folder);
                    }
                }
            }
            catch
            {
            }

            return folderPath;
        }
        #endregion

        /// <summary>
        /// Source files with their folder lists. It must be set before Import Now, because the
        /// worker reads its Count.
        /// </summary>
        public List<sourceFileList> sourceFileListData { get; set; }
        /// <summary>
        /// Rename pairs applied by getFolderPath. They are rebuilt each time the mapping box is
        /// ticked and replaced by the dialog's list when it closes.
        /// </summary>
        List<MappingFolderReplace> _mappingFolders = new List<MappingFolderReplace>();
        string MappingPath = "";

        /// <summary>
        /// When the box is ticked, it builds one mapping pair per folder of every source file and
        /// shows the mapping dialog modally, keeping the dialog's list when it closes. Unticking
        /// leaves the list as it was, but the worker applies it only while the box is ticked.
        /// </summary>
        private void checkBoxMappingFolder_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxMappingFolder.Checked)
            {
                if(this._mappingFolders == null)
                {
                    this._mappingFolders = new List<MappingFolderReplace>();
                }

                // The ini file lives in the user's local application data folder and is passed to
                // the dialog.
                MappingPath = PathCombine(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%"), "FolderMapping.ini");

                {
                    _mappingFolders = new List<MappingFolderReplace>();
                    try
                    {
                        if (sourceFileListData != null)
                        {
                            foreach (sourceFileList tempsfl in sourceFileListData)
                            {
                                if (tempsfl.FolderList != null)
                                {
                                    foreach (clsFolderList tempfl in tempsfl.FolderList)
                                    {
                                        if (tempfl.TreeNode != null)
                                        {
                                            if (tempfl.FolderName != null)
                                            {
                                                if (tempfl.FolderName != null)
                                                {
                                                    var temp_sourceFolder = tempfl.FolderName;
                                                    // The source is the last backslash segment of
                                                    // FolderName, and the destination is the same text
                                                    // without $ { } ( ). For example, "Top\Work (old)"
                                                    // maps "Work (old)" to "Work old". A name found in
                                                    // several files adds several identical pairs.
                                                    temp_sourceFolder = temp_sourceFolder.Split('\\').LastOrDefault();
                                                    string tempdestination_folder = temp_sourceFolder;
                                                    tempdestination_folder = tempdestination_folder.Replace("$", "");
                                                    tempdestination_folder = tempdestination_folder.Replace("{", "");
                                                    tempdestination_folder = tempdestination_folder.Replace("}", "");
                                                    tempdestination_folder = tempdestination_folder.Replace("(", "");
                                                    tempdestination_folder = tempdestination_folder.Replace(")", "");
                                                    MappingFolderReplace td = new MappingFolderReplace();
                                                    td.source_folder = temp_sourceFolder;
                                                    td.destination_folder = tempdestination_folder;
                                                    this._mappingFolders.Add(td);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {

                    }

                    vsoftware_comman_api.FolderMappingReplace folderMappingDialog = new vsoftware_comman_api.FolderMappingReplace();
                    folderMappingDialog._mappingFolders = this._mappingFolders;
                    folderMappingDialog.MappingPath = this.MappingPath;
                    folderMappingDialog.StartPosition = FormStartPosition.CenterParent;
                    // Takes the dialog's list, edited or not, back into the form when the dialog
                    // closes.
                    folderMappingDialog.FormClosed += (_, arg) =>
                    {
                        try
                        {
                            this._mappingFolders = folderMappingDialog._mappingFolders;
                        }
                        catch
                        { }
                    };

                    // Blocks until the dialog closes, so the list is final before the box stays
                    // ticked.
                    folderMappingDialog.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Opens or creates a Unicode PST at Path and stores it in pst. A new file's display name
        /// is its file name with ".pst" removed, so "Backup.pst" shows as "Backup". An existing
        /// file that fails to open is deleted and recreated empty, losing its content. With
        /// releasePST the storage is disposed and null is returned, leaving only the file on disk.
        /// </summary>
        private PersonalStorage CreatePST(string Path, bool releasePST = false)
        {
            string fname = System.IO.Path.GetFileName(Path);
            fname = fname.Replace(".pst", "");
            if (!File.Exists(Path))
            {
                pst = PersonalStorage.Create(Path, FileFormatVersion.Unicode);
                pst.Store.ChangeDisplayName(fname);
            }
            else
            {
                try
                {
                    pst = PersonalStorage.FromFile(Path, true);
                }
                catch
                {
                    File.Delete(Path);
                    pst = PersonalStorage.Create(Path, FileFormatVersion.Unicode);
                    pst.Store.ChangeDisplayName(fname);
                }
            }

            if (releasePST)
            {
                pst.Dispose();
                return null;
            }
            else
            {
                return pst;
            }
        }

        /// <summary>
        /// XORs the four 32-bit words of a new GUID into one value and returns it as uppercase hex
        /// without leading zeros. For example, 0x00A1B2C3 gives "A1B2C3", so the result is 1 to 8
        /// characters long.
        /// </summary>
        public string GetFormNumber()
        {
            var bytes = Guid.NewGuid().ToByteArray();
            var value = BitConverter.ToUInt32(bytes, 0) ^
                        BitConverter.ToUInt32(bytes, 4) ^
                        BitConverter.ToUInt32(bytes, 8) ^
                        BitConverter.ToUInt32(bytes, 12);
            return value.ToString("X");
        }
        /// <summary>
        /// Creates an empty PST named Outlook-Data-File plus a random hex suffix in the chosen
        /// folder and makes it the PST-mode destination.
        /// </summary>
        private void buttonCreatePST_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog FD = new FolderBrowserDialog();
            if (FD.ShowDialog() == DialogResult.OK)
            {
                destinationPath = FD.SelectedPath;
                if (destinationPath != "")
                {
                    string pstname = "Outlook-Data-File" + GetFormNumber() + ".pst";
                    pstpath = PathCombine(destinationPath, pstname);
                    // Disposed at once, so the file is closed before DestinationSessionLogon opens
                    // it through Redemption.
                    CreatePST(pstpath, true);
                    destinationPstFile = pstpath;
                    textBox2.Text = pstpath;
                }
            }

        }

        /// <summary>
        /// A cancelled dialog keeps the previous destinationPstFile. The text box is refreshed only
        /// when a path is set.
        /// </summary>
        private void buttonSelectPST_Click(object sender, EventArgs e)
        {
            OpenFileDialog FD = new OpenFileDialog();
            FD.Filter = "Outlook .pst File (*.pst)|*.pst;";
            FD.Title = "Please select an Outlook PST file";
            if (FD.ShowDialog() == DialogResult.OK)
            {
                destinationPstFile = FD.FileName;
            }
            if (!String.IsNullOrEmpty(destinationPstFile))
            {
                textBox2.Text = destinationPstFile;
            }
        }
        /// <summary>
        /// Creates a new PST like buttonCreatePST_Click, adds it as a store to the profile in
        /// ProfileName, reloads the store list and selects the new store.
        /// </summary>
        private void buttonCreateDataFile_Click(object sender, EventArgs e)
        {
            string pstname = "";
            FolderBrowserDialog FD = new FolderBrowserDialog();
            if (FD.ShowDialog() == DialogResult.OK)
            {
                destinationPath = FD.SelectedPath;
                if (destinationPath != "")
                {
                    pstname = "Outlook-Data-File" + GetFormNumber();
                    string fileName = pstname + ".pst";
                    pstpath = PathCombine(destinationPath, fileName);
                    CreatePST(pstpath, true);
                    lastCreatedStoreName = Path.GetFileName(pstpath);
                }
            }
            // pstname is set only after a folder was chosen, so a cancelled dialog ends here
            // without touching the profile.
            if (String.IsNullOrEmpty(pstname))
                return;
            try
            {
                // Uses its own short-lived session, logged off straight after adding the store,
                // separate from destinationOutlookSession.
                RDOSession rdoDestinationSession = RedemptionLoader.new_RDOSession();
                rdoDestinationSession.Logon(ProfileName, null, false, true);
                if (rdoDestinationSession.LoggedOn)
                {
                    rdoDestinationSession.Stores.AddPSTStore(pstpath, Type.Missing, Type.Missing);
                }
                rdoDestinationSession.Logoff();

                // Reloads comboBoxOutlookProfile before returning, because
                // comboBox1_SelectedIndexChanged waits for LoadStore to finish.
                comboBox1_SelectedIndexChanged(null, null);
                // FindString matches by prefix, so it selects the first store whose name begins
                // with the new file's base name. When none does, it returns -1 and the selection
                // is cleared.
                comboBoxOutlookProfile.SelectedIndex = comboBoxOutlookProfile.FindString(pstname);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error :" + ex.Message);
            }
        }

        /// <summary>
        /// Worker body that refills comboBoxOutlookProfile with every store name of the profile in
        /// comboBox1 and selects the first. Control access goes through Invoke when required, and
        /// any error text is shown in the status label.
        /// </summary>
        public void LoadStore(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            try
            {
                if (comboBoxOutlookProfile.InvokeRequired)
                {
                    comboBoxOutlookProfile.Invoke(new MethodInvoker(delegate
                    {
                        comboBoxOutlookProfile.Items.Clear();
                        prStatus.Text = "Please wait - Loading Outlook profile store List";
                        prStatus.Refresh();
                        // ProfileName is read inside the invoke, on the thread that owns
                        // comboBox1.
                        ProfileName = comboBox1.Text;
                    }));
                }
                else
                {
                    comboBoxOutlookProfile.Items.Clear();
                    prStatus.Text = "Please wait - Loading Outlook profile store List";
                    prStatus.Refresh();
                    ProfileName = comboBox1.Text;
                }


                RDOSession rdo = RedemptionLoader.new_RDOSession();
                rdo.Logon(ProfileName, null, false, true);
                if (rdo.LoggedOn)
                {
                    if (rdo.Stores.Count > 0)
                    {

                        // Holds the store objects, while only their names go into the combo box.
                        storeList = new List<RDOStore>();

                        foreach (RDOStore ps in rdo.Stores)
                        {
                            storeList.Add(ps);
                            string storename = ps.Name;
                            if (comboBoxOutlookProfile.InvokeRequired)
                            {
                                comboBoxOutlookProfile.Invoke(new MethodInvoker(delegate
                                {
                                    comboBoxOutlookProfile.Items.Add(storename);
                                }));
                            }
                            else
                            {
                                comboBoxOutlookProfile.Items.Add(storename);
                            }
                        }
                    }
                    if (rdo.LoggedOn)
                        rdo.Logoff();
                }

                if (comboBoxOutlookProfile.InvokeRequired)
                {
                    comboBoxOutlookProfile.Invoke(new MethodInvoker(delegate
                        {
                            // With no stores, index 0 is out of range; the setter throws and the
                            // catch shows the error.
                            comboBoxOutlookProfile.SelectedIndex = 0; 
                            prStatus.Text = "";
                            prStatus.Refresh();
                        }));
                }
                else
                {
                    comboBoxOutlookProfile.SelectedIndex = 0;  
                    prStatus.Text = "";
                    prStatus.Refresh();
                }
            }
            catch (Exception ex)
            {
                if (comboBoxOutlookProfile.InvokeRequired)
                {
                    comboBoxOutlookProfile.Invoke(new MethodInvoker(delegate
                    {
                        prStatus.Text = ex.Message;
                        prStatus.Refresh();
                    }));
                }
                else
                {
                    prStatus.Text = ex.Message;
                    prStatus.Refresh();
                }
            }
        }


        /// <summary>
        /// Runs LoadStore on a worker but blocks here until it ends, pumping messages once a second
        /// so the worker's Invoke calls can run. Callers therefore see the store list filled on
        /// return, after a delay of at least one second.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            BackgroundWorker bgWorker = new BackgroundWorker();
             bgWorker.DoWork += LoadStore;
            bgWorker.RunWorkerAsync();
            while (bgWorker.IsBusy)
            {
                System.Threading.Thread.Sleep(1000);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// PST mode: clears importUsingProfile and disables the profile and store lists. The else
        /// branch runs when this button is unchecked and switches the flag back to profile mode.
        /// </summary>
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton2.Checked)
            {
                // The two radio buttons sit in different group boxes, so WinForms does not make
                // them exclusive. Unchecking the other one here does that, and also fires its
                // handler.
                radioButton1.Checked = false;
                buttonSelectPST.Enabled = true;
                buttonCreatePST.Enabled = true;
                importUsingProfile = false;
                buttonCreatePST.Enabled = true;
                textBox2.Enabled = false;
                buttonSelectPST.Enabled = true;
                comboBox1.Enabled = false;
                comboBoxOutlookProfile.Enabled = false;
                buttonCreateDataFile.Enabled = false;
            }
            else
            {
                buttonSelectPST.Enabled = false;
                buttonCreatePST.Enabled = false;
                importUsingProfile = true;
                buttonCreatePST.Enabled = true;
                comboBox1.Enabled = false;
                comboBoxOutlookProfile.Enabled = false;
                textBox2.Enabled = true;
                buttonSelectPST.Enabled = true;
                buttonCreateDataFile.Enabled = true;
            }
        }

        /// <summary>
        /// Profile mode: sets importUsingProfile, enables the profile and store lists and disables
        /// the PST buttons. The else branch sets PST mode when this button is unchecked. Because
        /// each handler unchecks the other button, a switch runs both, and the final control state
        /// comes from the handler whose changes land last.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton1.Checked)
            {
                radioButton2.Checked = false;
                importUsingProfile = true;
                buttonCreateDataFile.Enabled = true;
                comboBox1.Enabled = true;
                comboBoxOutlookProfile.Enabled = true;
                textBox2.Enabled = false;
                buttonSelectPST.Enabled = false;
                buttonSelectPST.Enabled = false;
                buttonCreatePST.Enabled = false;
            }
            else
            {
                buttonSelectPST.Enabled = true;
                buttonCreatePST.Enabled = true;
                importUsingProfile = false;
                textBox2.Enabled = false;
                buttonSelectPST.Enabled = false;
                comboBox1.Enabled = true;
                comboBoxOutlookProfile.Enabled = true;
                buttonCreateDataFile.Enabled = false;
            }
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private System.Windows.Forms.Label prStatus;
        private BrightIdeasSoftware.OLVColumn olvColumn3;
        private BrightIdeasSoftware.OLVColumn olvColumn4;
        /// <summary>
        /// Virtual-mode list with one savingLogProgress row per imported folder. Its columns read
        /// folder_path, loaded_message_count and saved_message_count by name.
        /// </summary>
        private BrightIdeasSoftware.FastObjectListView fastObjectListView1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button buttonImportProcess;
        private System.Windows.Forms.CheckBox checkBoxMappingFolder;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonCreatePST;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Button buttonSelectPST;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonCreateDataFile;
        private System.Windows.Forms.ComboBox comboBoxOutlookProfile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label prStatusFolder;

        /// <summary>
        /// Disposes the designer container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: creates and places the controls, binds the three list columns to
        /// savingLogProgress fields through AspectName, and wires the Load, click, check and
        /// selection handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportIntoOutlook));
            this.checkBoxMappingFolder = new System.Windows.Forms.CheckBox();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.prStatus = new System.Windows.Forms.Label();
            this.olvColumn3 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn4 = new BrightIdeasSoftware.OLVColumn();
            this.fastObjectListView1 = new BrightIdeasSoftware.FastObjectListView();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panel3 = new System.Windows.Forms.Panel();
            this.button3 = new System.Windows.Forms.Button();
            this.buttonImportProcess = new System.Windows.Forms.Button();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonCreatePST = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.buttonSelectPST = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonCreateDataFile = new System.Windows.Forms.Button();
            this.comboBoxOutlookProfile = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.prStatusFolder = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.fastObjectListView1)).BeginInit();
            this.panel3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxMappingFolder
            // 
            this.checkBoxMappingFolder.AutoSize = true;
            this.checkBoxMappingFolder.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxMappingFolder.FlatAppearance.BorderColor = System.Drawing.Color.IndianRed;
            this.checkBoxMappingFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxMappingFolder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxMappingFolder.Location = new System.Drawing.Point(448, 221);
            this.checkBoxMappingFolder.Name = "checkBoxMappingFolder";
            this.checkBoxMappingFolder.Size = new System.Drawing.Size(169, 18);
            this.checkBoxMappingFolder.TabIndex = 74;
            this.checkBoxMappingFolder.Text = "Rename and Mapping Folder";
            this.checkBoxMappingFolder.UseVisualStyleBackColor = false;
            this.checkBoxMappingFolder.CheckedChanged += new System.EventHandler(this.checkBoxMappingFolder_CheckedChanged);
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = "loaded_message_count";
            this.olvColumn1.CellPadding = null;
            this.olvColumn1.Text = "Item";
            this.olvColumn1.Width = 62;
            // 
            // prStatus
            // 
            this.prStatus.BackColor = System.Drawing.Color.White;
            this.prStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.prStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.prStatus.Location = new System.Drawing.Point(0, 423);
            this.prStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.prStatus.Name = "prStatus";
            this.prStatus.Size = new System.Drawing.Size(629, 38);
            this.prStatus.TabIndex = 59;
            this.prStatus.Text = "-------";
            this.prStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // olvColumn3
            // 
            this.olvColumn3.AspectName = "folder_path";
            this.olvColumn3.CellPadding = null;
            this.olvColumn3.FillsFreeSpace = true;
            this.olvColumn3.Text = "Folder Path";
            this.olvColumn3.Width = 312;
            // 
            // olvColumn4
            // 
            this.olvColumn4.AspectName = "saved_message_count";
            this.olvColumn4.CellPadding = null;
            this.olvColumn4.Text = "Saved";
            this.olvColumn4.Width = 62;
            // 
            // fastObjectListView1
            // 
            this.fastObjectListView1.AllColumns.Add(this.olvColumn3);
            this.fastObjectListView1.AllColumns.Add(this.olvColumn1);
            this.fastObjectListView1.AllColumns.Add(this.olvColumn4);
            this.fastObjectListView1.AllowColumnReorder = true;
            this.fastObjectListView1.AllowDrop = true;
            this.fastObjectListView1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.fastObjectListView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fastObjectListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn3,
            this.olvColumn1,
            this.olvColumn4});
            this.fastObjectListView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.fastObjectListView1.FullRowSelect = true;
            this.fastObjectListView1.GridLines = true;
            this.fastObjectListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.fastObjectListView1.HeaderWordWrap = true;
            this.fastObjectListView1.HideSelection = false;
            this.fastObjectListView1.IncludeColumnHeadersInCopy = true;
            this.fastObjectListView1.Location = new System.Drawing.Point(6, 256);
            this.fastObjectListView1.Margin = new System.Windows.Forms.Padding(2);
            this.fastObjectListView1.Name = "fastObjectListView1";
            this.fastObjectListView1.RowHeight = 22;
            this.fastObjectListView1.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.Submenu;
            this.fastObjectListView1.ShowGroups = false;
            this.fastObjectListView1.ShowImagesOnSubItems = true;
            this.fastObjectListView1.Size = new System.Drawing.Size(614, 124);
            this.fastObjectListView1.TabIndex = 51;
            this.fastObjectListView1.UseCompatibleStateImageBehavior = false;
            this.fastObjectListView1.UseExplorerTheme = true;
            this.fastObjectListView1.UseFiltering = true;
            this.fastObjectListView1.View = System.Windows.Forms.View.Details;
            this.fastObjectListView1.VirtualMode = true;
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 413);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(629, 10);
            this.progressBar1.TabIndex = 64;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel3.Controls.Add(this.button3);
            this.panel3.Controls.Add(this.buttonImportProcess);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 461);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(629, 56);
            this.panel3.TabIndex = 67;
            // 
            // button3
            // 
            this.button3.BackColor = System.Drawing.Color.Gray;
            this.button3.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.button3.FlatAppearance.BorderSize = 0;
            this.button3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button3.ForeColor = System.Drawing.Color.White;
            this.button3.Location = new System.Drawing.Point(315, 10);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(116, 34);
            this.button3.TabIndex = 71;
            this.button3.Text = "Exit";
            this.button3.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // buttonImportProcess
            // 
            this.buttonImportProcess.BackColor = System.Drawing.Color.DodgerBlue;
            this.buttonImportProcess.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonImportProcess.FlatAppearance.BorderSize = 0;
            this.buttonImportProcess.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonImportProcess.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonImportProcess.ForeColor = System.Drawing.Color.White;
            this.buttonImportProcess.Location = new System.Drawing.Point(160, 10);
            this.buttonImportProcess.Name = "buttonImportProcess";
            this.buttonImportProcess.Size = new System.Drawing.Size(149, 34);
            this.buttonImportProcess.TabIndex = 70;
            this.buttonImportProcess.Text = "Import Now";
            this.buttonImportProcess.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonImportProcess.UseVisualStyleBackColor = false;
            this.buttonImportProcess.Click += new System.EventHandler(this.SaveMailboxBtn_Click);
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(15, 0);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(207, 17);
            this.radioButton2.TabIndex = 23;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "Import into Selected Outlook PST Files";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.buttonCreatePST);
            this.groupBox1.Controls.Add(this.textBox2);
            this.groupBox1.Controls.Add(this.buttonSelectPST);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(6, 126);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(611, 89);
            this.groupBox1.TabIndex = 69;
            this.groupBox1.TabStop = false;
            // 
            // buttonCreatePST
            // 
            this.buttonCreatePST.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreatePST.Enabled = false;
            this.buttonCreatePST.FlatAppearance.BorderColor = System.Drawing.Color.Red;
            this.buttonCreatePST.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCreatePST.Location = new System.Drawing.Point(472, 48);
            this.buttonCreatePST.Name = "buttonCreatePST";
            this.buttonCreatePST.Size = new System.Drawing.Size(133, 29);
            this.buttonCreatePST.TabIndex = 52;
            this.buttonCreatePST.Text = "Create New PST File";
            this.buttonCreatePST.UseVisualStyleBackColor = true;
            this.buttonCreatePST.Click += new System.EventHandler(this.buttonCreatePST_Click);
            // 
            // textBox2
            // 
            this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox2.Enabled = false;
            this.textBox2.Location = new System.Drawing.Point(9, 53);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(336, 20);
            this.textBox2.TabIndex = 9;
            // 
            // buttonSelectPST
            // 
            this.buttonSelectPST.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelectPST.BackColor = System.Drawing.Color.White;
            this.buttonSelectPST.Enabled = false;
            this.buttonSelectPST.FlatAppearance.BorderColor = System.Drawing.Color.Red;
            this.buttonSelectPST.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSelectPST.ForeColor = System.Drawing.Color.Black;
            this.buttonSelectPST.Location = new System.Drawing.Point(351, 48);
            this.buttonSelectPST.Name = "buttonSelectPST";
            this.buttonSelectPST.Size = new System.Drawing.Size(117, 29);
            this.buttonSelectPST.TabIndex = 10;
            this.buttonSelectPST.Text = "Browse";
            this.buttonSelectPST.UseVisualStyleBackColor = false;
            this.buttonSelectPST.Click += new System.EventHandler(this.buttonSelectPST_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Enabled = false;
            this.label3.Location = new System.Drawing.Point(6, 34);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(173, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Select Destination Outlook PST file";
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(7, 0);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(156, 17);
            this.radioButton1.TabIndex = 54;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Import Using Outlook Profile";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.radioButton1);
            this.groupBox2.Controls.Add(this.buttonCreateDataFile);
            this.groupBox2.Controls.Add(this.comboBoxOutlookProfile);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.comboBox1);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(6, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(611, 118);
            this.groupBox2.TabIndex = 68;
            this.groupBox2.TabStop = false;
            // 
            // buttonCreateDataFile
            // 
            this.buttonCreateDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreateDataFile.Enabled = false;
            this.buttonCreateDataFile.FlatAppearance.BorderColor = System.Drawing.Color.Red;
            this.buttonCreateDataFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCreateDataFile.Location = new System.Drawing.Point(456, 82);
            this.buttonCreateDataFile.Name = "buttonCreateDataFile";
            this.buttonCreateDataFile.Size = new System.Drawing.Size(149, 28);
            this.buttonCreateDataFile.TabIndex = 53;
            this.buttonCreateDataFile.Text = "Create Outlook Data Files";
            this.buttonCreateDataFile.UseVisualStyleBackColor = true;
            this.buttonCreateDataFile.Click += new System.EventHandler(this.buttonCreateDataFile_Click);
            // 
            // comboBoxOutlookProfile
            // 
            this.comboBoxOutlookProfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxOutlookProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOutlookProfile.FormattingEnabled = true;
            this.comboBoxOutlookProfile.Location = new System.Drawing.Point(258, 59);
            this.comboBoxOutlookProfile.Name = "comboBoxOutlookProfile";
            this.comboBoxOutlookProfile.Size = new System.Drawing.Size(347, 21);
            this.comboBoxOutlookProfile.TabIndex = 15;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(255, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(208, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "List of Stores into selected Outlook Profiles";
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(11, 56);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(240, 21);
            this.comboBox1.TabIndex = 8;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(115, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Select Outlook Profile :";
            // 
            // prStatusFolder
            // 
            this.prStatusFolder.AutoSize = true;
            this.prStatusFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.prStatusFolder.Location = new System.Drawing.Point(10, 391);
            this.prStatusFolder.Name = "prStatusFolder";
            this.prStatusFolder.Size = new System.Drawing.Size(49, 13);
            this.prStatusFolder.TabIndex = 75;
            this.prStatusFolder.Text = "--------------";
            // 
            // ImportIntoOutlook
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(629, 517);
            this.Controls.Add(this.prStatusFolder);
            this.Controls.Add(this.checkBoxMappingFolder);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.fastObjectListView1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.prStatus);
            this.Controls.Add(this.panel3);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportIntoOutlook";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Option";
            this.Load += new System.EventHandler(this.ExportData_Load);
            ((System.ComponentModel.ISupportInitialize)(this.fastObjectListView1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

}
