/*
 * Runs each library job once against the folder named by args[0], which must already exist. It
 * sorts a mailbox list, prints a hash, collects code messages, writes and reads back a list xml,
 * then packs that xml into a zip.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace De.DorraRo.Example {
    /// <summary>
    /// Shows each job of the library once. The first argument is the folder to write into.
    /// </summary>
    public static class Program {
        public static void Main(string[] args) {
            var mailboxes = new ObservableCollection<LantavoMailboxInfo>();
            // The ids arrive out of order. InsertMailboxInfo places each one by its zero-padded
            // sort key, so the line below prints 2, 10, 30.
            foreach(var id in new[] { 30, 2, 10 }) {
                mailboxes.InsertMailboxInfo(new LantavoMailboxInfo { Id = id });
            }
            Console.WriteLine("Mailboxes: " + string.Join(", ", mailboxes.Select(x => x.Id)));

            Console.WriteLine("SHA-512 of \"abc\": " + Encoding.UTF8.GetBytes("abc").CalculateHash().ByteArrayToHex());

            var messages = new List<string>();
            // Code 5 has bits 1 and 4 set, so two messages are added. Each is the localized text
            // or its key.
            CultureInfo.InvariantCulture.AddLocalizedOpenApiCodeMessage(messages, 5, 'E', true, "OpenApi");
            Console.WriteLine("Messages of code 5: " + string.Join(" | ", messages));

            var xmlFilePath = LantavoHelperListXml<string>.GetXmlFilePath(args[0], "list.xml");
            LantavoHelperListXml<string>.WriteXmlFile(
                xmlFilePath, LantavoHelperListXml<string>.GetXmlHeader("list.xml", 1), new List<string> { "first", "second" });
            var list = LantavoHelperListXml<string>.ReadXmlFile(xmlFilePath);
            Console.WriteLine("Read from " + xmlFilePath + ": " + string.Join(", ", list.List));

            var archiveName = Path.Combine(args[0], "list.zip");
            // The file list names the list.xml written above. With ignoreMissing false, a missing
            // list.xml would leave no archive.
            LantavoFileListHelper.CreateArchiveFromFileListXml(
                archiveName, "<LantavoFileList><File>list.xml</File></LantavoFileList>", args[0], false);
            Console.WriteLine("Archive: " + archiveName);
        }
    }
}
