using System;
using System.Runtime.Serialization;

namespace De.DorraRo {
    /// <summary>
    /// Header of LANTAVO-I-Tools xml files.
    /// </summary>
    [DataContract]
    public class LantavoHeader {
        /// <summary>
        /// The version of the header format.
        /// </summary>
        public const int HEADER_VERSION = 1;

        /// <summary>
        /// Constructs an empty header.
        /// </summary>
        public LantavoHeader() {
            this.ReaderModule = new LantavoHeaderModule();
            this.XmlFile = new LantavoHeaderModule();
        }

        /// <summary>
        /// Gets or sets the version of the header format.
        /// </summary>
        [DataMember]
        public string HeaderVersion { get; set; }

        /// <summary>
        /// Gets or sets the creation date of the file.
        /// </summary>
        [DataMember]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the module that reads the file.
        /// </summary>
        [DataMember]
        public LantavoHeaderModule ReaderModule { get; set; }

        /// <summary>
        /// Gets or sets the name and version of the file.
        /// </summary>
        [DataMember]
        public LantavoHeaderModule XmlFile { get; set; }
    }

    /// <summary>
    /// Name and version of a part named in a <see cref="LantavoHeader"/>.
    /// </summary>
    [DataContract]
    public class LantavoHeaderModule {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember]
        public string Version { get; set; }
    }
}
