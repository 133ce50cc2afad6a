// Stand-in for Aspose.Email's PST storage (a paid package, not used here). No served package
// writes real PST files, so a "PST" here is a ZIP archive, the one format of all the stand-ins:
// ".name" holds the display name, "A/B/.class" marks folder A\B and holds its container class,
// and each message is a Unicode MSG entry "A/B/<n>.msg" in its folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion
    {
        Unicode
    }

    public class PersonalStorage : IDisposable
    {
        private const string NameEntry = ".name";
        internal readonly ZipArchive Archive;

        private PersonalStorage(string path, FileMode mode, bool writable)
        {
            FileStream file = new FileStream(path, mode, writable ? FileAccess.ReadWrite : FileAccess.Read);
            try
            {
                Archive = new ZipArchive(file, writable ? ZipArchiveMode.Update : ZipArchiveMode.Read);
            }
            catch
            {
                file.Dispose();
                throw;
            }
        }

        public MessageStore Store { get { return new MessageStore(this); } }

        public FolderInfo RootFolder { get { return new FolderInfo(this, ""); } }

        /// <summary>
        /// A new file takes its file name, less the extension, as its display name.
        /// </summary>
        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            PersonalStorage pst = new PersonalStorage(path, FileMode.CreateNew, true);
            pst.WriteEntry(NameEntry, Path.GetFileNameWithoutExtension(path));
            return pst;
        }

        public static PersonalStorage FromFile(string path, bool writable)
        {
            PersonalStorage pst = new PersonalStorage(path, FileMode.Open, writable);
            if (pst.Archive.GetEntry(NameEntry) == null)
            {
                pst.Dispose();
                throw new InvalidDataException(path + " is not a PST file");
            }
            return pst;
        }

        internal string DisplayName { get { return ReadEntry(NameEntry); } }

        internal void ChangeDisplayName(string name)
        {
            WriteEntry(NameEntry, name);
        }

        /// <summary>
        /// Walks the folder path ("A/B" or "A\B") from the root, matching names as Outlook does,
        /// without regard to case; null when a folder is missing.
        /// </summary>
        internal FolderInfo GetFolder(string path)
        {
            FolderInfo folder = RootFolder;
            foreach (string name in path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                folder = folder.EnumerateFolders().FirstOrDefault(f => string.Equals(f.DisplayName, name, StringComparison.OrdinalIgnoreCase));
                if (folder == null)
                    return null;
            }
            return folder;
        }

        internal string ReadEntry(string name)
        {
            using (StreamReader reader = new StreamReader(Archive.GetEntry(name).Open()))
                return reader.ReadToEnd();
        }

        internal void WriteEntry(string name, string text)
        {
            Archive.GetEntry(name)?.Delete();
            using (StreamWriter writer = new StreamWriter(Archive.CreateEntry(name).Open()))
                writer.Write(text);
        }

        public void Dispose()
        {
            Archive.Dispose();
        }
    }

    public class MessageStore
    {
        private readonly PersonalStorage pst;

        internal MessageStore(PersonalStorage pst)
        {
            this.pst = pst;
        }

        public void ChangeDisplayName(string name)
        {
            pst.ChangeDisplayName(name);
        }
    }

    public class FolderInfo
    {
        private const string ClassEntry = ".class";
        private readonly PersonalStorage pst;

        internal FolderInfo(PersonalStorage pst, string path)
        {
            this.pst = pst;
            Path = path;
        }

        /// <summary>The folder's entry path, "" for the root, "A/B" for A\B.</summary>
        internal string Path { get; }

        private string Prefix { get { return Path.Length == 0 ? "" : Path + "/"; } }

        public string DisplayName { get { return Path.Substring(Path.LastIndexOf('/') + 1); } }

        internal string ContainerClass { get { return Path.Length == 0 ? "IPF.Note" : pst.ReadEntry(Prefix + ClassEntry); } }

        public IEnumerable<FolderInfo> EnumerateFolders()
        {
            return pst.Archive.Entries
                .Select(e => e.FullName)
                .Where(n => n.StartsWith(Prefix) && n.EndsWith("/" + ClassEntry) && n.IndexOf('/', Prefix.Length) == n.Length - ClassEntry.Length - 1)
                .Select(n => new FolderInfo(pst, n.Substring(0, n.Length - ClassEntry.Length - 1)))
                .ToList();
        }

        public FolderInfo AddSubFolder(string name)
        {
            return AddSubFolder(name, "IPF.Note");
        }

        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            if (pst.Archive.GetEntry(Prefix + name + "/" + ClassEntry) != null)
                throw new InvalidOperationException("The folder " + name + " already exists");
            pst.WriteEntry(Prefix + name + "/" + ClassEntry, containerClass);
            return new FolderInfo(pst, Prefix + name);
        }

        public string RetrieveFullPath()
        {
            return "\\" + Path.Replace('/', '\\');
        }

        public void AddMessage(MapiMessage message)
        {
            AddMessage(message.ToMsg());
        }

        /// <summary>Stores a Unicode MSG file's bytes as the folder's next message.</summary>
        internal void AddMessage(byte[] msg)
        {
            int count = pst.Archive.Entries.Count(e => e.FullName.StartsWith(Prefix) && e.FullName.EndsWith(".msg") && e.FullName.IndexOf('/', Prefix.Length) < 0);
            using (Stream entry = pst.Archive.CreateEntry(Prefix + (count + 1) + ".msg").Open())
                entry.Write(msg, 0, msg.Length);
        }
    }
}
