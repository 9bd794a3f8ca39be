/*
 * Each test gets a fresh temporary folder, made by the field initializer and deleted with its
 * contents in Dispose, since xUnit builds a new instance per test. CreateArchive lays out a.txt,
 * logs/b.txt and logs/sub/c.txt and packs them from an xml file list. The other tests write, read
 * and locate the list xml of LantavoHelperListXml.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace De.DorraRo.Tests {
    public class FileTests : IDisposable {
        private readonly string _Directory = Directory.CreateDirectory(
            Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() {
            Directory.Delete(_Directory, true);
        }

        /// <summary>
        /// extraFile is raw xml spliced between the a.txt entry and the folder entry. This helper
        /// always writes the archive to out.zip in the test folder.
        /// </summary>
        private string CreateArchive(string extraFile, bool ignoreMissing, string folder = "logs") {
            Directory.CreateDirectory(Path.Combine(_Directory, "logs", "sub"));
            File.WriteAllText(Path.Combine(_Directory, "a.txt"), "a");
            File.WriteAllText(Path.Combine(_Directory, "logs", "b.txt"), "b");
            File.WriteAllText(Path.Combine(_Directory, "logs", "sub", "c.txt"), "c");
            var archive = Path.Combine(_Directory, "out.zip");
            LantavoFileListHelper.CreateArchiveFromFileListXml(archive,
                "<LantavoFileList><File>a.txt</File>" + extraFile + "<Folder>" + folder + "</Folder></LantavoFileList>",
                _Directory, ignoreMissing);
            return archive;
        }

        private static string[] EntryNames(string archive) {
            using(var zip = new ZipArchive(File.OpenRead(archive))) {
                return zip.Entries.Select(x => x.FullName).OrderBy(x => x).ToArray();
            }
        }

        [Fact]
        public void CreateArchiveFromFileListXml_PacksFilesAndFolders() {
            // Entry names are relative to the base folder, and a folder entry takes its subfolders
            // too, so logs yields b.txt and sub/c.txt.
            var expected = new[] { "a.txt", Path.Combine("logs", "b.txt"), Path.Combine("logs", "sub", "c.txt") };
            Assert.Equal(expected.OrderBy(x => x), EntryNames(CreateArchive("", false)));
            Assert.Equal(expected.OrderBy(x => x), EntryNames(CreateArchive("", false, Path.Combine(".", "logs"))));

            // A rooted folder with .. still packs, with the .. resolved. Its entries keep the path
            // below the root: for /tmp/x the entry is tmp/x/logs/b.txt.
            var rooted = Path.Combine(_Directory, "logs", "..", "logs");
            var belowRoot = _Directory.Substring(Path.GetPathRoot(_Directory).Length);
            Assert.Contains(Path.Combine(belowRoot, "logs", "b.txt"), EntryNames(CreateArchive("", false, rooted)));
        }

        [Fact]
        public void CreateArchiveFromFileListXml_MissingFile_SkippedOnlyWithIgnoreMissing() {
            Assert.Equal(3, EntryNames(CreateArchive("<File>missing.txt</File>", true)).Length);
            // Without ignoreMissing the call still returns, but no out.zip is left behind.
            Assert.False(File.Exists(CreateArchive("<File>missing.txt</File>", false)));
        }

        [Fact]
        public void GetXmlFilePath_MissingDirectory_Throws() {
            Assert.Throws<DirectoryNotFoundException>(() => LantavoHelperListXml<string>.GetXmlFilePath(
                Path.Combine(_Directory, "missing"), "list.xml"));
        }

        [Fact]
        public void GetXmlFilePath_NullDirectory_ThrowsOwnCheck() {
            // ParamName is xmlFileDirectory, so null is rejected by the method's own check rather
            // than by a file system call.
            var ex = Assert.Throws<ArgumentException>(() => LantavoHelperListXml<string>.GetXmlFilePath(null, "list.xml"));
            Assert.Equal("xmlFileDirectory", ex.ParamName);
        }

        [Fact]
        public void WriteXmlFile_ReadsBackWithReadXmlFile() {
            var path = LantavoHelperListXml<string>.GetXmlFilePath(_Directory, "list.xml");
            var header = LantavoHelperListXml<string>.GetXmlHeader("list.xml", 3);
            Assert.True(LantavoHelperListXml<string>.WriteXmlFile(path, header, new List<string> { "a", "b" }));

            var read = LantavoHelperListXml<string>.ReadXmlFile(path);
            Assert.Equal(new[] { "a", "b" }, read.List);
            // The 3 passed to GetXmlHeader lands in XmlFile.Version. HeaderVersion stays 1, and
            // ReaderModule names the library assembly.
            Assert.Equal("1", read.XmlHeader.HeaderVersion);
            Assert.Equal(typeof(LantavoHeader).Assembly.FullName, read.XmlHeader.ReaderModule.Name);
            Assert.Equal("list.xml", read.XmlHeader.XmlFile.Name);
            Assert.Equal("3", read.XmlHeader.XmlFile.Version);
        }

        [Fact]
        public void ReadXmlFile_NoListOrMissingFile_GivesNull() {
            var path = Path.Combine(_Directory, "other.xml");
            File.WriteAllText(path, "<Other />");
            // Well-formed xml with another root, text that is not xml, and a missing file all give
            // null instead of throwing.
            Assert.Null(LantavoHelperListXml<string>.ReadXmlFile(path));
            File.WriteAllText(path, "no xml");
            Assert.Null(LantavoHelperListXml<string>.ReadXmlFile(path));
            Assert.Null(LantavoHelperListXml<string>.ReadXmlFile(Path.Combine(_Directory, "missing.xml")));
        }
    }
}
