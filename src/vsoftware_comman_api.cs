using System.Collections.Generic;
using System.Windows.Forms;

namespace vsoftware_comman_api
{
    public class Product
    {
        public string pd_title { get; set; }
    }

    /// <summary>
    /// A source file of the host program and its folders.
    /// </summary>
    public class sourceFileList
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public List<clsFolderList> FolderList { get; set; }
    }

    /// <summary>
    /// A source folder: its node in the host's tree, its path, its name with backslashes between
    /// levels (for example "Inbox\Work"), and its MIME files.
    /// </summary>
    public class clsFolderList
    {
        public TreeNode TreeNode { get; set; }
        public string FolderPath { get; set; }
        public string FolderName { get; set; }
        public List<string> MimeFileList { get; set; }
    }

    /// <summary>
    /// A row of the import log; the log's columns show these properties by name.
    /// </summary>
    public class savingLogProgress
    {
        public string mailbox_name { get; set; }
        public string folder_path { get; set; }
        public int loaded_message_count { get; set; }
        public int saved_message_count { get; set; }
    }

    public class MappingFolderReplace
    {
        public string source_folder { get; set; }
        public string destination_folder { get; set; }
    }

    public class clsMessageHeader
    {
    }

    public class ExportDataOption
    {
    }
}
