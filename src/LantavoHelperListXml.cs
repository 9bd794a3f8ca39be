using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace De.DorraRo {
    /// <summary>
    /// Class for creation and read/write access to LANTAVO-I-Tools xml files.
    /// </summary>
    /// <typeparam name="TElement"></typeparam>
    [DataContract (Name="LantavoHelperListXml", IsReference=true)]
    public class LantavoHelperListXml<TElement> {
        // --- constructor [private] ------------------------------------------
        /// <summary>
        /// Constructs an instance of this class with the given header and list.
        /// </summary>
        private LantavoHelperListXml(LantavoHeader xmlHeader, List<TElement> list) {
            this.XmlHeader = xmlHeader;
            this.List = list;
        }

        #region public GetXmlFilePath method

        /// <summary>
        /// Get the path of the file to be written or read.
        /// </summary>
        /// <param name="xmlFileDirectory"></param>
        /// <param name="xmlFileName"></param>
        /// <returns></returns>
        public static string GetXmlFilePath(string xmlFileDirectory, string xmlFileName) {
            if(string.IsNullOrEmpty(xmlFileDirectory)) {
                throw new ArgumentException("The directory path is empty.", nameof(xmlFileDirectory));
            }
            if(string.IsNullOrEmpty(xmlFileName)) {
                throw new ArgumentException("The file name is empty.", nameof(xmlFileName));
            }
            // Only the directory has to exist. The file itself may be missing, so this path can
            // also be used for writing.
            if(Directory.Exists(xmlFileDirectory) == false) {
                throw new DirectoryNotFoundException(LantavoNewToolsPortable.ExceptionFormat(
                    "Directory does not exist: {0}", xmlFileDirectory));
            }
            return Path.Combine(xmlFileDirectory, xmlFileName);
        }

        #endregion

        #region public GetXmlHeader method

        /// <summary>
        /// Creates the header for an xml file. Note: only use this to create a new xml file 
        /// (not to change an existing xml file).
        /// </summary>
        /// <param name="xmlFileName"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public static LantavoHeader GetXmlHeader(string xmlFileName, int version) {
            LantavoHeader xmlHeader = new LantavoHeader();
            // Records the header format version. The version passed in belongs to the list file
            // itself and goes into XmlFile.Version.
            xmlHeader.HeaderVersion
                = LantavoHeader.HEADER_VERSION.ToString(CultureInfo.InvariantCulture);
            xmlHeader.CreationDate = DateTime.Now;
            // Names the assembly that contains this class as the module that reads the file.
            xmlHeader.ReaderModule.Name = _AssemblyFullName;
            xmlHeader.XmlFile.Name = xmlFileName;
            xmlHeader.XmlFile.Version = version.ToString(CultureInfo.InvariantCulture);
            return xmlHeader;
        }

        #endregion

        #region public ReadXmlFile method

        /// <summary>
        /// Read the this class from xml path.
        /// </summary>
        /// <param name="xmlFilePath"></param>
        /// <returns></returns>
        public static LantavoHelperListXml<TElement> ReadXmlFile(string xmlFilePath) {
            LantavoHelperListXml<TElement> objToRead = null;
            if(File.Exists(xmlFilePath)) {
                // Returns null when the file does not exist or cannot be deserialized. Other
                // exceptions, such as IO errors, propagate to the caller.
                try {
                    objToRead = xmlFilePath.DeserializeFrom<LantavoHelperListXml<TElement>>();
                } catch(SerializationException ex) {
                    LantavoTracer.TraceExceptionMessageAndType(ex);
                }
            }
            return objToRead;
        }

        #endregion

        #region public WriteXmlFile method

        /// <summary>
        /// Write the given list into the given path.
        /// </summary>
        /// <param name="xmlFilePath"></param>
        /// <param name="xmlHeader"></param>
        /// <param name="list"></param>
        public static bool WriteXmlFile(string xmlFilePath, LantavoHeader xmlHeader, List<TElement> list) {
            var helperXml = new LantavoHelperListXml<TElement>(xmlHeader, list);
            try {
                // Only SerializationException is turned into false. IO and access errors still
                // throw.
                xmlFilePath.SerializeInto(helperXml);
                return true;
            } catch(SerializationException ex) {
                LantavoTracer.TraceExceptionMessageAndType(ex);
                return false;
            }
        }

        #endregion

        #region private static member fields

        /// <summary>
        /// Computed once for each closed generic type. The assembly is the same for all of them.
        /// </summary>
        private static readonly string _AssemblyFullName
            = typeof(LantavoHelperListXml<TElement>).Assembly.FullName;

        #endregion

        /// <summary>
        /// Gets the header of the xml list. 
        /// </summary>
        [DataMember (Order=0)]
        public LantavoHeader XmlHeader { get; private set; }

        /// <summary>
        /// Gets the element list.
        /// </summary>
        [DataMember (Order=1)]
        public List<TElement> List { get; private set; }
    }
}
