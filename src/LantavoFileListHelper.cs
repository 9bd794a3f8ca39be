/*
 * Packs the files and folders named in an XML file list into a new zip archive. Relative entries
 * are resolved against a base directory. Single files are stored under their bare file name, while
 * each folder is walked recursively and its files keep their path below a prefix. Any failure is
 * traced and the partly written archive is removed; the exception does not reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Serialization;

namespace De.DorraRo {
    public static class LantavoFileListHelper {
        private static void CreateZipEntryFromFile(ZipArchive zip, string file, string name) {
            // The wide share mode lets a file be read while another process still has it open for
            // writing or deleting.
            using(var input = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete)) {
                using(var output = zip.CreateEntry(name, CompressionLevel.Optimal).Open()) {
                    input.CopyTo(output);
                }
            }
        }

        public static void CreateArchiveFromFileListXml(string archiveName, string fileListXml, string baseDirectory, bool ignoreMissing) {
            FileStream output = null;
            ZipArchive zip = null;

            try {
                var fileList = fileListXml.XmlToEntity<LantavoFileList>(new XmlSerializer(typeof(LantavoFileList)));
                output = new FileStream(archiveName, FileMode.Create);
                zip = new ZipArchive(output, ZipArchiveMode.Create);
                // The archive now owns the stream and closes it when disposed, so clearing the
                // local keeps finally from disposing it twice. If the ZipArchive constructor
                // throws, output is still set and finally closes it.
                output = null;

                // single files
                foreach(var fileEntry in fileList.File) {
                    var file = fileEntry;
                    if(!Path.IsPathRooted(file)) {
                        file = Path.Combine(baseDirectory, file);
                    }
                    // Without ignoreMissing, a missing file is still opened, and the exception
                    // that follows aborts the whole archive through the catch below.
                    if(File.Exists(file) == false && ignoreMissing) {
                        continue;
                    }
                    // Only the file name is used, so any folder part of the entry is dropped from
                    // the entry name.
                    CreateZipEntryFromFile(zip, file, Path.GetFileName(fileEntry));
                }

                // folders
                foreach(var folderEntry in fileList.Folder) {
                    var folder = folderEntry;
                    if(!Path.IsPathRooted(folderEntry)) {
                        folder = Path.Combine(baseDirectory, folder);
                    }
                    DirectoryInfo dirInfo = new DirectoryInfo(folder);
                    if(dirInfo.Exists == false && ignoreMissing) {
                        continue;
                    }
                    // Subdirectories at every depth are walked, plus the folder itself, so files
                    // directly in the folder are included.
                    List<DirectoryInfo> directories = dirInfo.GetDirectories("*.*", SearchOption.AllDirectories).ToList();
                    directories.Add(dirInfo);
                    string prefix;
                    if(Path.IsPathRooted(folderEntry)) {
                        // For a rooted entry the prefix is the drive root, so entry names
                        // keep the whole path below the root.
                        prefix = dirInfo.Root.FullName;
                    } else {
                        // The prefix is the full base directory, so entry names keep the folder
                        // itself. For example, "C:\base\logs" with entry "logs" or ".\logs" leaves
                        // "C:\base\" and the entry becomes "logs\a.txt".
                        prefix = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    }
                    foreach(var directory in directories) {
                        foreach(var file in directory.GetFiles()) {
                            var name = file.FullName.Remove(0, prefix.Length);
                            CreateZipEntryFromFile(zip, file.FullName, name);
                        }
                    }
                }
            } catch(Exception ex) {
                LantavoTracer.TraceException(ex);
                // The archive is disposed first, which also closes the file, so the delete below
                // can remove it. Nulling it stops finally from disposing it again.
                if(zip != null) {
                    zip.Dispose();
                    zip = null;
                }
                try {
                    File.Delete(archiveName);
                } catch {
                    // deliberately left empty
                }
            } finally {
                if(output != null) {
                    output.Dispose();
                }
                if(zip != null) {
                    zip.Dispose();
                }
            }
        }
    }
}
