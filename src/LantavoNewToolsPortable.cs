using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace De.DorraRo {
    /// <summary>
    /// Contains formatting, serialization and collection helpers.
    /// </summary>
    public static class LantavoNewToolsPortable {
        /// <summary>
        /// Formats the string with the invariant culture.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string InvariantFormat(string format, params object[] args) {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>
        /// Formats the message of an exception with the current culture.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string ExceptionFormat(string format, params object[] args) {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Reads an entity from the given xml text.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public static T XmlToEntity<T>(this string xml, XmlSerializer serializer) {
            using(var reader = new StringReader(xml)) {
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Reads an object from the given file with a <see cref="DataContractSerializer"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static T DeserializeFrom<T>(this string filePath) {
            using(var input = new FileStream(filePath, FileMode.Open, FileAccess.Read)) {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(input);
            }
        }

        /// <summary>
        /// Writes the object into the given file with a <see cref="DataContractSerializer"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filePath"></param>
        /// <param name="obj"></param>
        public static void SerializeInto<T>(this string filePath, T obj) {
            using(var output = new FileStream(filePath, FileMode.Create)) {
                new DataContractSerializer(typeof(T)).WriteObject(output, obj);
            }
        }

        /// <summary>
        /// Moves the item to the given position of the collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="item"></param>
        /// <param name="position">The new index, or the offset from the current index.</param>
        /// <param name="isRelative">Specifies whether the position is an offset.</param>
        /// <param name="throwIfOutOfRange">
        /// Specifies whether a position outside the collection throws; otherwise it is set to the
        /// first or last index.
        /// </param>
        /// <returns>False when the item is not in the collection.</returns>
        public static bool Move<T>(
            this ObservableCollection<T> collection, T item, int position, bool isRelative,
            bool throwIfOutOfRange) {
            var oldIndex = collection.IndexOf(item);
            if(oldIndex == -1) {
                return false;
            }
            var newIndex = isRelative ? oldIndex + position : position;
            if(newIndex < 0 || newIndex >= collection.Count) {
                if(throwIfOutOfRange) {
                    throw new ArgumentOutOfRangeException(nameof(position), position, "The position is outside the collection.");
                }
                newIndex = newIndex < 0 ? 0 : collection.Count - 1;
            }
            collection.Move(oldIndex, newIndex);
            return true;
        }
    }
}
