/*
 * Builds the import dialog for the Maildir named by the first argument and shows it modally.
 * CreateDialog adds a checked tree node for the Maildir and one under it for each dot-named
 * subfolder. It pairs each node with a folder entry from Folder, so the tree and source.FolderList
 * hold the same folders in the same order, root first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using talnoZa;
using vsoftware_comman_api;

namespace Example
{
    /// <summary>
    /// Does the host program's part on a Maildir (messages in cur/ and new/, subfolders named like
    /// ".Inbox.Work"): the checked source tree, the source file with its folders and MIME files,
    /// then the dialog.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // With no argument, args[0] throws IndexOutOfRangeException before any window opens.
            CreateDialog(args[0]).ShowDialog();
        }

        public static ImportIntoOutlook CreateDialog(string maildir)
        {
            // Trimming '/' lets Path.GetFileName below return the folder's name:
            // "/home/u/Maildir/" gives "Maildir", not an empty string.
            maildir = Path.GetFullPath(maildir).TrimEnd('/');
            TreeView treeView = new TreeView { CheckBoxes = true };
            TreeNode root = treeView.Nodes.Add(maildir);
            root.Checked = true;
            sourceFileList source = new sourceFileList { FilePath = maildir, FileName = Path.GetFileName(maildir), FolderList = new List<clsFolderList>() };
            source.FolderList.Add(Folder(root, maildir, source.FileName));
            foreach (string folderPath in Directory.GetDirectories(maildir, ".*").OrderBy(d => d))
            {
                TreeNode node = root.Nodes.Add(Path.GetFileName(folderPath));
                node.Checked = true;
                // The leading dot is dropped and the other dots become backslashes, so
                // ".Inbox.Work" gives "Inbox\Work"; the root entry takes the Maildir's own name
                // instead.
                source.FolderList.Add(Folder(node, folderPath, node.Text.Substring(1).Replace('.', '\\')));
            }
            string tempPath = Path.Combine(Path.GetTempPath(), "ImportIntoOutlook");
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(tempPath);
            return new ImportIntoOutlook
            {
                treeView = treeView,
                sourceFileListData = new List<sourceFileList> { source },
                pd = new Product { pd_title = "Import into Outlook" },
                SoftwareAs = "Demo",
                tempPath = tempPath
            };
        }

        private static clsFolderList Folder(TreeNode node, string folderPath, string folderName)
        {
            // Only files directly in cur, then in new, are collected; a missing subfolder is
            // skipped and tmp is never read.
            return new clsFolderList
            {
                TreeNode = node,
                FolderPath = folderPath,
                FolderName = folderName,
                MimeFileList = new[] { "cur", "new" }.Select(d => Path.Combine(folderPath, d)).Where(Directory.Exists).SelectMany(Directory.GetFiles).ToList()
            };
        }
    }
}
