// Stand-in for Outlook Redemption, a COM library over Outlook's MAPI that needs Windows and
// Outlook. Outlook's profiles are the subfolders of the folder named by OUTLOOK_PROFILES, each
// listing its PST files in stores.txt (the first is the default store). The stores are the
// stand-in PST files of Aspose.Email's stand-in (AsposePst.cs); only the members the dialog calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Email.Storage.Pst;

namespace Redemption
{
    public enum rdoDefaultFolders
    {
        olFolderDeletedItems = 3,
        olFolderOutbox = 4,
        olFolderSentMail = 5,
        olFolderInbox = 6,
        olFolderCalendar = 9,
        olFolderContacts = 10,
        olFolderJournal = 11,
        olFolderTasks = 13
    }

    public enum rdoSaveAsType
    {
        olMSGUnicode = 9,
        olRFC822 = 1024
    }

    public static class RedemptionLoader
    {
        public static string DllLocation32Bit { get; set; }
        public static string DllLocation64Bit { get; set; }

        /// <summary>
        /// DllLocation32Bit and DllLocation64Bit are only stored, and the session is a plain
        /// object; Redemption's loader loads its COM DLL from those paths to create the session.
        /// </summary>
        public static RDOSession new_RDOSession()
        {
            return new RDOSession();
        }
    }

    public class RDOProfiles
    {
        internal readonly List<string> Names;

        internal RDOProfiles(string folder)
        {
            Names = Directory.Exists(folder ?? "")
                ? Directory.GetDirectories(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToList()
                : new List<string>();
        }

        public int Count { get { return Names.Count; } }

        /// <summary>1-based, as Redemption's collections are.</summary>
        public string Item(int index)
        {
            return Names[index - 1];
        }
    }

    public class RDOSession
    {
        private static string ProfilesFolder { get { return Environment.GetEnvironmentVariable("OUTLOOK_PROFILES"); } }

        public RDOProfiles Profiles { get { return new RDOProfiles(ProfilesFolder); } }
        public RDOStores Stores { get; private set; } = new RDOStores(null);
        public bool LoggedOn { get; private set; }

        /// <summary>
        /// Opens the profile's stores; PST files that it lists and that are missing are created
        /// empty, as Outlook makes a new profile's data file.
        /// </summary>
        public void Logon(object ProfileName, object Password, object ShowDialog, object NewSession)
        {
            List<string> names = Profiles.Names;
            // Password, ShowDialog and NewSession are ignored, and an empty name takes the first
            // profile in ordinal order, where Redemption uses Outlook's default profile or shows
            // its profile dialog.
            string name = string.IsNullOrEmpty(ProfileName as string) ? names.FirstOrDefault() : (string)ProfileName;
            if (name == null || !names.Contains(name))
                throw new InvalidOperationException("The Outlook profile " + ProfileName + " was not found");
            string folder = Path.Combine(ProfilesFolder, name);
            string storesFile = Path.Combine(folder, "stores.txt");
            Stores = new RDOStores(storesFile);
            foreach (string line in File.Exists(storesFile) ? File.ReadAllLines(storesFile).Select(l => l.Trim()).Where(l => l.Length > 0) : new string[0])
            {
                string path = Path.Combine(folder, line);
                if (!File.Exists(path))
                    PersonalStorage.Create(path, FileFormatVersion.Unicode).Dispose();
                Stores.Add(new RDOStore(path));
            }
            LoggedOn = true;
        }

        public void Logoff()
        {
            Stores = new RDOStores(null);
            LoggedOn = false;
        }

        /// <summary>Opens the PST file, created when missing, as the session's only store.</summary>
        public RDOPstStore LogonPstStore(object Path, object Format, object DisplayName, object Password, object Encryption)
        {
            // Format, DisplayName, Password and Encryption are ignored here; Redemption applies
            // them to the PST it opens or creates.
            if (!File.Exists((string)Path))
                PersonalStorage.Create((string)Path, FileFormatVersion.Unicode).Dispose();
            RDOPstStore store = new RDOPstStore((string)Path);
            Stores = new RDOStores(null) { store };
            LoggedOn = true;
            return store;
        }

        /// <summary>Takes "\\Store\A\B"; '/' also separates, as Path.Combine joins with it under Mono.</summary>
        public RDOFolder GetFolderFromPath(string Path)
        {
            string[] parts = Path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            RDOStore store = Stores.FirstOrDefault(s => parts.Length > 0 && string.Equals(s.Name, parts[0], StringComparison.OrdinalIgnoreCase));
            FolderInfo folder = store == null ? null : store.Open(false, pst => pst.GetFolder(string.Join("/", parts.Skip(1))));
            if (folder == null)
                throw new InvalidOperationException("Could not open the folder " + Path);
            return new RDOFolder(store, folder.Path);
        }

        public RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType)
        {
            RDOStore store = Stores.DefaultStore;
            // The folder is looked up by the enum name without "olFolder", so olFolderSentMail
            // finds "SentMail", and it is made under the root when missing; Redemption returns the
            // store's own default folder instead.
            string name = FolderType.ToString().Substring("olFolder".Length);
            FolderInfo folder = store.Open(false, pst => pst.GetFolder(name));
            return folder != null ? new RDOFolder(store, folder.Path) : store.IPMRootFolder.Folders.Add(name, (int)FolderType);
        }
    }

    public class RDOStores : List<RDOStore>
    {
        private readonly string storesFile;

        internal RDOStores(string storesFile)
        {
            this.storesFile = storesFile;
        }

        public RDOStore DefaultStore { get { return this.FirstOrDefault(); } }

        /// <summary>Adds an existing PST file to the profile: one more line in its stores.txt.</summary>
        public RDOPstStore AddPSTStore(object Path, object Format, object DisplayName)
        {
            // Format and DisplayName are ignored here.
            string path = System.IO.Path.GetFullPath((string)Path);
            if (!File.Exists(path))
                throw new FileNotFoundException("The PST file was not found", path);
            if (storesFile != null)
                File.AppendAllLines(storesFile, new[] { path });
            RDOPstStore store = new RDOPstStore(path);
            Add(store);
            return store;
        }
    }

    public class RDOStore
    {
        internal readonly string PstPath;

        internal RDOStore(string pstPath)
        {
            PstPath = pstPath;
            Name = Open(false, pst => pst.DisplayName);
        }

        public string Name { get; protected set; }

        public RDOFolder IPMRootFolder { get { return new RDOFolder(this, ""); } }

        internal T Open<T>(bool writable, Func<PersonalStorage, T> action)
        {
            using (PersonalStorage pst = PersonalStorage.FromFile(PstPath, writable))
                return action(pst);
        }
    }

    public class RDOPstStore : RDOStore
    {
        internal RDOPstStore(string pstPath) : base(pstPath)
        {
        }

        /// <summary>The display name, kept in the file.</summary>
        public new string Name
        {
            get { return base.Name; }
            set
            {
                Open(true, pst => { pst.Store.ChangeDisplayName(value); return value; });
                base.Name = value;
            }
        }
    }

    public class RDOFolder
    {
        internal readonly RDOStore Store;
        internal readonly string FolderPath;

        internal RDOFolder(RDOStore store, string folderPath)
        {
            Store = store;
            FolderPath = folderPath;
        }

        /// <summary>The root folder takes the store's name.</summary>
        public string Name { get { return FolderPath.Length == 0 ? Store.Name : FolderPath.Substring(FolderPath.LastIndexOf('/') + 1); } }

        public string DefaultMessageClass
        {
            get { return "IPM." + Store.Open(false, pst => pst.GetFolder(FolderPath).ContainerClass).Substring("IPF.".Length); }
        }

        public RDOFolders Folders { get { return new RDOFolders(this); } }

        public RDOItems Items { get { return new RDOItems(this); } }
    }

    public class RDOFolders
    {
        private readonly RDOFolder parent;

        internal RDOFolders(RDOFolder parent)
        {
            this.parent = parent;
        }

        /// <summary>The new folder's container class follows the kind of default folder in Type.</summary>
        public RDOFolder Add(string Name, int Type)
        {
            string containerClass;
            switch ((rdoDefaultFolders)Type)
            {
                case rdoDefaultFolders.olFolderCalendar: containerClass = "IPF.Appointment"; break;
                case rdoDefaultFolders.olFolderContacts: containerClass = "IPF.Contact"; break;
                case rdoDefaultFolders.olFolderJournal: containerClass = "IPF.Journal"; break;
                case rdoDefaultFolders.olFolderTasks: containerClass = "IPF.Task"; break;
                default: containerClass = "IPF.Note"; break;
            }
            FolderInfo folder = parent.Store.Open(true, pst => pst.GetFolder(parent.FolderPath).AddSubFolder(Name, containerClass));
            return new RDOFolder(parent.Store, folder.Path);
        }
    }

    public class RDOItems
    {
        private readonly RDOFolder folder;

        internal RDOItems(RDOFolder folder)
        {
            this.folder = folder;
        }

        public RDOMail Add(object Type)
        {
            // Type is ignored: every new item here is a mail that takes its content from Import,
            // while Redemption creates an item of the given message class.
            return new RDOMail(folder);
        }
    }

    public class RDOMail
    {
        private readonly RDOFolder folder;
        private byte[] msg;

        internal RDOMail(RDOFolder folder)
        {
            this.folder = folder;
        }

        public string Subject { get; private set; }
        public string ConversationTopic { get; set; }

        /// <summary>Takes a Unicode MSG file, or a MIME file (olRFC822) turned into one by MsgKit.</summary>
        public void Import(string Path, rdoSaveAsType Type)
        {
            if (Type == rdoSaveAsType.olRFC822)
            {
                using (FileStream eml = File.OpenRead(Path))
                using (MemoryStream output = new MemoryStream())
                {
                    MsgKit.Converter.ConvertEmlToMsg(eml, output);
                    msg = output.ToArray();
                }
            }
            else
                msg = File.ReadAllBytes(Path);
            using (MsgReader.Outlook.Storage.Message message = new MsgReader.Outlook.Storage.Message(new MemoryStream(msg)))
                Subject = message.Subject;
        }

        public void Save()
        {
            folder.Store.Open(true, pst => { pst.GetFolder(folder.FolderPath).AddMessage(msg); return msg; });
        }
    }
}
