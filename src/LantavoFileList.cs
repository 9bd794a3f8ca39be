using System.Collections.Generic;
using System.Xml.Serialization;

namespace De.DorraRo {
    /// <summary>
    /// The files and folders to pack into an archive, read from an xml list.
    /// </summary>
    public class LantavoFileList {
        /// <summary>
        /// Gets or sets the files.
        /// </summary>
        [XmlElement("File")]
        public List<string> File { get; set; } = new List<string>();

        /// <summary>
        /// Gets or sets the folders.
        /// </summary>
        [XmlElement("Folder")]
        public List<string> Folder { get; set; } = new List<string>();
    }
}
