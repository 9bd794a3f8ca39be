using De.DorraRo.Localization;
using De.Lantavo.Exceptions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace De.DorraRo {
    /// <summary>
    /// Contains some extensions for some types.
    /// </summary>
    public static class DorraRoExtensions {
        #region InsertMailboxInfo [extension method]

        /// <summary>
        /// Extension of class <see cref="ObservableCollection{LantavoMailboxInfo}"/> to insert a 
        /// mailbox object by its <see cref="LantavoMailboxInfo.Id"/> at the right position into the
        /// collection.
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="mailbox"></param>
        public static void InsertMailboxInfo(
            this ObservableCollection<LantavoMailboxInfo> collection,
            LantavoMailboxInfo mailbox) {
            // Uses LantavoMailboxInfo.CreateSortKey as the key.
            InsertMailboxInfo(collection, mailbox, LantavoMailboxInfo.CreateSortKey);
        }

        /// <summary>
        /// Extension of class <see cref="ObservableCollection{LantavoMailboxInfo}"/> to insert a 
        /// mailbox object according to a key create by <paramref name="createSortKeyFunction"/> at
        /// the right position into the collection.
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="mailbox"></param>
        /// <param name="createSortKeyFunction"></param>
        public static void InsertMailboxInfo(
            this ObservableCollection<LantavoMailboxInfo> collection,
            LantavoMailboxInfo mailbox,
            Func<LantavoMailboxInfo, string> createSortKeyFunction) {
            if(collection == null) {
                throw new ArgumentNullException(nameof(collection));
            }
            if(mailbox == null) {
                throw new ArgumentNullException(nameof(mailbox));
            }
            if(createSortKeyFunction == null) {
                throw new ArgumentNullException(nameof(createSortKeyFunction));
            }

            // Inserts the mailbox before the first item whose key is strictly greater, so items
            // with equal keys keep their insertion order. If no such item exists, the mailbox is
            // appended.
            string mailboxKey = string.Empty;
            try {
                mailboxKey = createSortKeyFunction(mailbox);
                var index = -1;
                // Retries if the collection changes between the search and the insert. A lookup
                // that misses the item, or an out-of-range insert, starts the search again.
                while(index == -1) {
                    var item = collection
                        .FirstOrDefault(x => string.Compare(createSortKeyFunction(x), mailboxKey) > 0);
                    if(item == null) {
                        collection.Add(mailbox);
                        break;
                    }
                    index = collection.IndexOf(item);
                    if(index >= 0) {
                        try {
                            collection.Insert(index, mailbox);
                            break;
                        } catch(ArgumentOutOfRangeException) {
                            index = -1;
                        }
                    }
                }
            } catch(Exception ex) {
                LantavoTracer.TraceException(ex, "The createSortKeyFunction function raised an exception. The insert operation couldn't be completed.");
                // Every failure in this block, not only one from the key function, is wrapped in
                // LantavoSortKeyException.
                throw new LantavoSortKeyException(ex);
            }

        }

        #endregion

        #region UpdateMailboxPosition [extension method]

        /// <summary>
        /// Extension of class <see cref="ObservableCollection{LantavoMailboxInfo}"/> to update the 
        /// position of a mailbox object into the collection. Use this method to sort the mailboxes
        /// by submailbox.
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="mailbox"></param>
        /// <returns></returns>
        public static bool UpdateMailboxPosition(
            this ObservableCollection<LantavoMailboxInfo> collection,
            LantavoMailboxInfo mailbox) {
            // Uses LantavoMailboxInfo.CreateSortKey as the key.
            return UpdateMailboxPosition(collection, mailbox, LantavoMailboxInfo.CreateSortKey);
        }

        /// <summary>
        /// Extension of class <see cref="ObservableCollection{LantavoMailboxInfo}"/> to update the 
        /// position according to a key create by <paramref name="createSortKeyFunction"/> of a 
        /// mailbox object into the collection.
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="mailbox"></param>
        /// <param name="createSortKeyFunction"></param>
        /// <returns></returns>
        public static bool UpdateMailboxPosition(
            this ObservableCollection<LantavoMailboxInfo> collection,
            LantavoMailboxInfo mailbox,
            Func<LantavoMailboxInfo, string> createSortKeyFunction) {

            if(collection == null) {
                throw new ArgumentNullException(nameof(collection));
            }
            if(mailbox == null) {
                throw new ArgumentNullException(nameof(mailbox));
            }
            if(createSortKeyFunction == null) {
                throw new ArgumentNullException(nameof(createSortKeyFunction));
            }

            // Returns false without moving anything when the mailbox is not in the collection.
            // Returns true when it is already in place or was moved.
            if(collection.Contains(mailbox)) {
                try {
                    string mailboxKey = createSortKeyFunction(mailbox);
                    bool isMoveDone = false;

                    var schleifenCounter = 0;
                    // Gives up after ten failed attempts, which happens when the collection keeps
                    // changing under the loop. In that case the method returns false.
                    while(isMoveDone == false && schleifenCounter < 10) {
                        var firstItem = collection
                            .FirstOrDefault(x => string.Compare(createSortKeyFunction(x), mailboxKey) > 0);

                        int newPosition = 0;
                        var oldIndex = collection.IndexOf(mailbox);
                        if(oldIndex == -1) {
                            LantavoTracer.TraceException("Can't update the position of the mailbox object, because it isn't in the collection.");
                            return false;
                        }

                        // No greater key exists, so the target is the last slot. The offset is
                        // relative, for example oldIndex 2 of 5 items gives 4 - 2 = 2.
                        if(firstItem == null) {
                            var numberOfItems = collection.Count - 1;

                            newPosition = numberOfItems - oldIndex;

                            if(newPosition == 0) {
                                // => Objekt befindet sich schon am Ende des Container-Listenfeldes
                                break;
                            }
                        } else {
                            var firstIndex = collection.IndexOf(firstItem);
                            if(firstIndex == -1) {
                                ++schleifenCounter;
                                continue;
                            }

                            newPosition = firstIndex - oldIndex;
                            if(oldIndex < firstIndex) {
                                // When moving forward, removing the item first shifts the target
                                // left by one. For example, oldIndex 1 and firstIndex 4 give an
                                // offset of 2, which lands at index 3, just before the greater
                                // item.
                                --newPosition;
                            }

                            if(newPosition == 0) {
                                break;
                            }
                        }

                        if(newPosition != 0) {
                            try {
                                // Move takes a relative offset here. Its two boolean flags are
                                // passed as they stand.
                                if(collection.Move(mailbox, newPosition, true, true) == false) {
                                    LantavoTracer.TraceException("Can't update the position of the mailbox object, because it isn't in the collection.");
                                    return false;
                                }
                                isMoveDone = true;
                            } catch(ArgumentOutOfRangeException) {
                                ++schleifenCounter;
                            }
                        }
                    }

                    if(schleifenCounter >= 10) {
                        LantavoTracer.TraceWarning("Tried {0} times to move the mailbox object without success.", schleifenCounter);
                        return false;
                    }
                } catch(Exception ex) {
                    LantavoTracer.TraceException(ex, "The createSortKeyFunction function raised an exception. The insert operation couldn't be completed.");
                    throw new LantavoSortKeyException(ex);
                }
            } else {
                LantavoTracer.TraceException("Can't update the position of the mailbox object, because it isn't in the collection.");
                return false;
            }
            return true;
        }

        #endregion

        #region ToBitmapSource [extension method]

        /// <summary>
        /// Converts the image to a bitmap source.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static BitmapSource ToBitmapSource(this Image source) {
            // A copy is made as a Bitmap so the overload for Bitmap can be used. The copy is
            // disposed once the BitmapSource has been created.
            using(var bmpSource = new Bitmap(source)) {
                return bmpSource.ToBitmapSource();
            }
        }

        /// <summary>
        /// Converts the bitmap to a bitmap source.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static BitmapSource ToBitmapSource(this Bitmap source) {
            if(source == null) {
                throw new ArgumentNullException(nameof(source));
            }
            BitmapSource bmp = null;
            // GetHbitmap creates a GDI object that the garbage collector does not free. The
            // finally block has to delete it, or every call leaks a handle.
            var hBmp = source.GetHbitmap();
            try {
                bmp = Imaging.CreateBitmapSourceFromHBitmap(
                    hBmp,
                    IntPtr.Zero,
                    Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions()
                );
            } catch(Win32Exception) {
                // A conversion failure returns null instead of throwing, so callers must check the
                // result.
                bmp = null;
            } finally {
                NativeMethods.DeleteObject(hBmp);
            }

            return bmp;
        }
        #endregion

        #region ByteArrayToHex [extension method]

        /// <summary>
        /// Calculates the hash code of the given byte array.
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static byte[] CalculateHash(this byte[] buffer) {
            if(buffer == null) {
                throw new ArgumentNullException(nameof(buffer));
            }
            using(var sha512 = new SHA512CryptoServiceProvider()) {
                // The result is always 64 bytes. An empty buffer still gives the hash of empty
                // input.
                return sha512.ComputeHash(buffer);
            }
        }

        /// <summary>
        /// This extension method converts a byte buffer to a human readable string.
        /// </summary>
        /// <param name="buffer">The byte buffer.</param>
        /// <param name="replaceString">Replaces each single hyphen in the string with that String.</param>
        /// <param name="maxCharacters">
        /// Limits the characters of the output string. If the argument is less than the real output
        /// string, the end of the output string is marked with three dots (...).
        /// </param>
        /// <returns></returns>
        public static string ByteArrayToHex(this byte[] buffer, string replaceString, int maxCharacters) {
            if(buffer == null) {
                throw new ArgumentNullException(nameof(buffer));
            }
            // BitConverter writes each byte as two uppercase hex digits separated by hyphens, for
            // example "0A-FF".
            var hex = BitConverter.ToString(buffer);
            if(replaceString != null) {
                hex = hex.Replace("-", replaceString);
            }
            // A zero or negative maxCharacters means no limit. When the text is cut, three dots
            // are added after the limit, so the result can be maxCharacters + 3 long.
            if(maxCharacters > 0 && maxCharacters < hex.Length) {
                hex = hex.Substring(0, maxCharacters);
                hex += "...";
            }
            return hex;
        }

        /// <summary>
        /// This extension method converts a byte buffer to a human readable string.
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static string ByteArrayToHex(this byte[] buffer) {
            if(buffer == null) {
                throw new ArgumentNullException(nameof(buffer));
            }

            // Gives the same digits without separators, for example {0x0A, 0xFF} becomes "0AFF".
            // This form is what HexStringToBytes reads back.
            return BitConverter.ToString(buffer).Replace("-", "");
        }

        #endregion

        #region HexStringToBytes [extension method]

        /// <summary>
        /// This extension method converts a human readable string to a byte array.
        /// </summary>
        /// <param name="hexString">The string in hexadecimal format.</param>
        /// <returns></returns>
        public static byte[] HexStringToBytes(this string hexString) {
            if(hexString == null) {
                throw new ArgumentNullException(nameof(hexString));
            }
            // Accepts no separators or prefix. Each pair of characters must be a valid hex byte,
            // otherwise Byte.Parse throws FormatException.
            if(hexString.Length % 2 != 0) {
                throw new ArgumentOutOfRangeException(
                    nameof(hexString), hexString, @"hexString must contain an even number of characters.");
            }

            var bytes = new byte[hexString.Length / 2];
            for(var i = 0; i < hexString.Length; i += 2) {
                bytes[i / 2] = Byte.Parse(
                    hexString.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return bytes;
        }

        #endregion

        #region AddLocalizedOpenApiCodeMessage [extension method]

        /// <summary>
        /// Gets the code handling message of the given numeric bit value.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="prefix"></param>
        /// <param name="splitCode">Specifies whether a definite code is split in the logical units.</param>
        /// <param name="hexFormat"></param>
        /// <returns></returns>
        private static IList<string> GetCodeList(long code, char prefix, bool splitCode, string hexFormat) {
            var codeList = new List<string>();

            // A zero code gives an empty list, so no messages are added.
            if(code != 0) {
                var format = "({0}-{1:" + hexFormat + "})";
                if(splitCode) {
                    var codeRemain = code;
                    long countBit = 0x01; // LSO
                    while(codeRemain != 0) {
                        // Emits one entry for each set bit, from the lowest bit upward. For
                        // example, code 5 with prefix 'E' and format "X" gives "(E-1)" and
                        // "(E-4)".
                        if(codeRemain % 2 != 0) {
                            codeList.Add(LantavoNewToolsPortable.InvariantFormat(format, prefix, countBit));
                        }
                        // Shifts as unsigned, so a negative code's sign bit is not spread and
                        // the loop ends.
                        codeRemain = (long)((ulong)codeRemain >> 1);
                        countBit = countBit << 1; // nächsthöhere Zweierpotenz
                    }
                } else {
                    codeList.Add(LantavoNewToolsPortable.InvariantFormat(format, prefix, code));
                }
            }
            return codeList;
        }

        /// <summary>
        /// Extends the <see cref="ICollection{string}"/> of messages with return codes if the
        /// code number is not equal zero.
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="messages"></param>
        /// <param name="code"></param>
        /// <param name="prefix"></param>
        /// <param name="splitCode"></param>
        /// <param name="localizationKeyPrefix"></param>
        public static void AddLocalizedOpenApiCodeMessage(
            this CultureInfo culture, ICollection<string> messages, long code, char prefix, bool splitCode,
            string localizationKeyPrefix) {

            if(messages == null) {
                throw new ArgumentNullException(nameof(messages));
            }

            if(localizationKeyPrefix != null) {
                // Strips the brackets and hyphen to build a key, for example "(E-4)" with key
                // prefix "Err" becomes "ErrE4". The format "X" leaves the digits unpadded so the
                // key stays short.
                var codeEntries = GetCodeList(code, prefix, splitCode, "X").Select(
                    item => localizationKeyPrefix + item.Replace("(", "").Replace(")", "").Replace("-", ""))
                    .ToList().Select(key => culture.GetLocalizedStringForKey(key));

                foreach(var codeEntry in codeEntries) {
                    messages.Add(codeEntry);
                }
            } else {
                // Without a key prefix the raw formatted codes are added, padded to four hex
                // digits, for example "(E-0004)".
                var codeEntries = GetCodeList(code, prefix, splitCode, "X4");
                foreach(var codeEntry in codeEntries) {
                    messages.Add(codeEntry);
                }
            }
        }
        #endregion
    }
}
