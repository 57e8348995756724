/*
 * Wraps one zip file on disk behind entry-name reads and writes, keeping one FileStream and one
 * ZipArchive open at a time. The file starts in read mode with shared read access. The first write
 * closes it and reopens it in update mode with exclusive access. Save or Dispose closes the
 * archive, which is when ZipArchive writes update-mode changes to the file. Every lookup and
 * create turns backslashes into '/', so "a\b.xml" and "a/b.xml" name the same entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Braridor.Doc.FileOperate
{
    /// <summary>
    /// 文件包（zip）读写。路径不存在时新建空包；读时只读打开，第一次写时转为更新方式，
    /// Save 或 Dispose 时写回文件。包内名称以“/”分隔，“a/b/”为文件夹。
    /// </summary>
    public class ZipFileHelper : IDisposable
    {
        /// <summary>
        /// Text written by SaveStringToFile is UTF-8 with no byte order mark.
        /// </summary>
        private static readonly Encoding TextEncoding = new UTF8Encoding(false);

        private readonly string _zipPath;
        private FileStream _stream;
        private ZipArchive _archive;
        /// <summary>
        /// True while the archive is open in update mode; BeginWrite and Save decide what to do
        /// from it.
        /// </summary>
        private bool _update;

        public ZipFileHelper(string zipPath)
        {
            _zipPath = zipPath;
            if (!File.Exists(zipPath))
            {
                // CreateNew plus an empty Create-mode archive writes a valid empty zip for the
                // read-mode open below to parse.
                using (var fs = new FileStream(zipPath, FileMode.CreateNew))
                using (new ZipArchive(fs, ZipArchiveMode.Create))
                {
                }
            }
            Open(false);
        }

        private void Open(bool update)
        {
            _stream = update
                ? new FileStream(_zipPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None)
                : new FileStream(_zipPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                // An invalid zip throws here, and the stream is disposed first so the file is not
                // left open.
                _archive = new ZipArchive(_stream, update ? ZipArchiveMode.Update : ZipArchiveMode.Read);
            }
            catch
            {
                _stream.Dispose();
                _stream = null;
                throw;
            }
            _update = update;
        }

        private void Close()
        {
            // The archive is disposed before its stream because an update-mode archive writes its
            // contents and central directory into the stream on dispose.
            if (_archive != null)
                _archive.Dispose();
            if (_stream != null)
                _stream.Dispose();
            _archive = null;
            _stream = null;
        }

        private void BeginWrite()
        {
            if (_update)
                return;
            // After this, ZipArchiveEntry objects from the read-mode archive can no longer be
            // used, which is why each writer looks entries up again after calling BeginWrite.
            Close();
            Open(true);
        }

        private static string Name(string entryName)
        {
            // Only separators are normalized; case is kept, and ZipArchive.GetEntry matches names
            // case-sensitively.
            return entryName.Replace('\\', '/');
        }

        private ZipArchiveEntry Find(string entryName)
        {
            return _archive.GetEntry(Name(entryName));
        }

        private ZipArchiveEntry GetExisting(string entryName)
        {
            var entry = Find(entryName);
            // Used by the extract methods: a missing name throws FileNotFoundException with the
            // entry name, unlike ExtractTxtFileToString, which returns an empty string.
            if (entry == null)
                throw new FileNotFoundException("文件包中不存在“" + entryName + "”。", entryName);
            return entry;
        }

        public bool IsExistsFile(string entryName)
        {
            return Find(entryName) != null;
        }

        /// <summary>
        /// 包内所有名称（含文件夹“xxx/”）
        /// </summary>
        public ICollection<string> GetAllFileName()
        {
            return _archive.Entries.Select(item => item.FullName).ToList();
        }

        /// <summary>
        /// 文本内容；不存在时为空串
        /// </summary>
        public string ExtractTxtFileToString(string entryName)
        {
            var entry = Find(entryName);
            if (entry == null)
                return string.Empty;
            // The reader detects a BOM if there is one and otherwise decodes as UTF-8.
            using (var reader = new StreamReader(entry.Open(), TextEncoding, true))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// 写入目标流，写完后目标流回到写入前的位置
        /// </summary>
        public void ExtractFileToStream(string entryName, Stream target)
        {
            // A non-seekable target is only appended to. A seekable one is rewound to where
            // writing began, so a MemoryStream that starts at 0 comes back at 0, ready to read.
            long start = target.CanSeek ? target.Position : 0;
            using (var source = GetExisting(entryName).Open())
            {
                source.CopyTo(target);
            }
            target.Flush();
            if (target.CanSeek)
                target.Position = start;
        }

        /// <summary>
        /// 内容的副本（可读可定位，用完释放）
        /// </summary>
        public Stream GetStreamByFileName(string entryName)
        {
            var ms = new MemoryStream();
            // ExtractFileToStream rewinds the copy to 0, so the returned stream reads from the
            // start.
            ExtractFileToStream(entryName, ms);
            return ms;
        }

        public void ExtractFileToFile(string entryName, string targetFilePath)
        {
            // FileMode.Create truncates any existing file; the rewind after extracting does not
            // change what was written.
            using (var fs = new FileStream(targetFilePath, FileMode.Create, FileAccess.Write))
            {
                ExtractFileToStream(entryName, fs);
            }
        }

        /// <summary>
        /// 解压全部文件到目录
        /// </summary>
        public void ExtractAllFile(string targetDir)
        {
            foreach (var entry in _archive.Entries)
            {
                // Entry names use '/' and are mapped to the platform separator before being joined
                // to targetDir.
                string path = Path.Combine(targetDir, entry.FullName.Replace('/', Path.DirectorySeparatorChar));
                // Names ending in '/' are folder entries and only create a directory.
                if (entry.FullName.EndsWith("/"))
                {
                    Directory.CreateDirectory(path);
                    continue;
                }
                // Parent folders are created even when the archive has no folder entries for them.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var source = entry.Open())
                using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    source.CopyTo(fs);
                }
            }
        }

        /// <summary>
        /// 新建或覆盖，从流的当前位置读到末尾；content 为 null（源包中没有该项）时不改动
        /// </summary>
        public void SaveStreamtoZipFile(string entryName, Stream content)
        {
            // Returning before BeginWrite means a null content never switches the file into update
            // mode.
            if (content == null)
                return;
            BeginWrite();
            var old = Find(entryName);
            // ZipArchive accepts duplicate names, so the old entry is deleted first to keep one
            // entry per name.
            if (old != null)
                old.Delete();
            using (var target = _archive.CreateEntry(Name(entryName)).Open())
            {
                // Copies from content's current position to its end, so a stream already read to
                // the end writes an empty entry.
                content.CopyTo(target);
            }
        }

        public void SaveStringToFile(string entryName, string text)
        {
            // Null text is stored as an empty entry rather than skipped.
            using (var ms = new MemoryStream(TextEncoding.GetBytes(text ?? string.Empty)))
            {
                SaveStreamtoZipFile(entryName, ms);
            }
        }

        public void SaveFiletoZipFile(string sourceFilePath, string entryName)
        {
            // FileShare.ReadWrite lets the source be read while another process still has it open
            // for writing.
            using (var fs = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                SaveStreamtoZipFile(entryName, fs);
            }
        }

        /// <summary>
        /// 删除文件，不存在时不做任何事
        /// </summary>
        public void RemoveFile(string entryName)
        {
            // Checking before BeginWrite means removing a missing entry never reopens the file for
            // update.
            if (!IsExistsFile(entryName))
                return;
            BeginWrite();
            Find(entryName).Delete();
        }

        /// <summary>
        /// 新建文件夹（“folder/”）
        /// </summary>
        public void CreatePathtoZipFile(string folderPath)
        {
            string name = Name(folderPath);
            if (!name.EndsWith("/"))
                name += "/";
            // An existing folder entry is left as it is, and only a missing one causes the switch
            // to update mode.
            if (IsExistsFile(name))
                return;
            BeginWrite();
            _archive.CreateEntry(name);
        }

        /// <summary>
        /// 改名：名称以 oldName 开头的文件和文件夹都改为以 newName 开头（如 "a/b/c/" 改为 "a/b/new/"）
        /// </summary>
        public void RenameEntity(string oldName, string newName)
        {
            string oldPrefix = Name(oldName), newPrefix = Name(newName);
            // Names are matched by ordinal prefix on normalized names and captured as strings
            // before any write, because BeginWrite replaces the archive and the loop deletes and
            // creates entries in it.
            var names = _archive.Entries.Select(item => item.FullName).Where(item => item.StartsWith(oldPrefix, StringComparison.Ordinal)).ToList();
            if (names.Count == 0)
                return;
            BeginWrite();
            foreach (string name in names)
            {
                var entry = _archive.GetEntry(name);
                // For example, oldName a/b/c/ with newName a/b/new/ turns entry a/b/c/d.xml into
                // a/b/new/d.xml.
                string target = newPrefix + name.Substring(oldPrefix.Length);
                using (var source = entry.Open())
                using (var ms = new MemoryStream())
                {
                    // The content is buffered in memory before the entry is deleted, because a
                    // deleted entry can no longer be read.
                    source.CopyTo(ms);
                    source.Dispose();
                    entry.Delete();
                    ms.Position = 0;
                    // An empty entry whose new name ends in '/' is recreated as a bare folder
                    // entry. Everything else goes through SaveStreamtoZipFile, which also replaces
                    // any entry already holding the target name.
                    if (target.EndsWith("/") && ms.Length == 0)
                        _archive.CreateEntry(target);
                    else
                        SaveStreamtoZipFile(target, ms);
                }
            }
        }

        /// <summary>
        /// 把修改写回文件
        /// </summary>
        public void Save()
        {
            // In read mode nothing has changed, so there is nothing to write.
            if (!_update)
                return;
            // Closing the update-mode archive writes the changes to disk. Reopening read-only ends
            // the exclusive access and keeps this helper usable.
            Close();
            Open(false);
        }

        public void Dispose()
        {
            // Dispose also writes pending changes, since Close disposes an update-mode archive;
            // calling it again does nothing because Close sets both fields to null.
            Close();
        }
    }
}
