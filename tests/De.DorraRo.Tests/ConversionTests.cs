/*
 * Checks the byte and code helpers by their outputs. These cover hashing, hex formatting with a
 * separator and a cut, hex parsing, and the splitting of a code into one message per set bit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Xunit;

namespace De.DorraRo.Tests {
    public class ConversionTests {
        [Fact]
        public void CalculateHash_GivesSha512() {
            var hash = Encoding.ASCII.GetBytes("abc").CalculateHash();
            Assert.Equal(64, hash.Length);
            Assert.StartsWith("DDAF35A193617ABACC417349AE204131", hash.ByteArrayToHex());
        }

        [Fact]
        public void ByteArrayToHex_ReplacesSeparatorAndCuts() {
            var buffer = new byte[] { 0x0A, 0xFF, 0x01 };
            Assert.Equal("0A-FF-01", buffer.ByteArrayToHex(null, 0));
            // Traced: with ':' the text is 0A:FF:01, eight characters long. A limit of 5 keeps
            // 0A:FF and appends three dots. The call above shows that null gives dashes and 0
            // means no cut.
            Assert.Equal("0A:FF...", buffer.ByteArrayToHex(":", 5));
            Assert.Equal("0AFF01", buffer.ByteArrayToHex());
        }

        [Fact]
        public void HexStringToBytes_ReadsBackHexAndRejectsOddLength() {
            var buffer = new byte[] { 0x00, 0x7F, 0xAB };
            Assert.Equal(buffer, buffer.ByteArrayToHex().HexStringToBytes());
            // An odd count of hex digits cannot form whole bytes and is rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => "ABC".HexStringToBytes());
        }

        private static List<string> Messages(long code, string localizationKeyPrefix) {
            var messages = new List<string>();
            CultureInfo.InvariantCulture.AddLocalizedOpenApiCodeMessage(messages, code, 'E', true, localizationKeyPrefix);
            return messages;
        }

        [Fact]
        public void AddLocalizedOpenApiCodeMessage_WithoutKeyPrefix_GivesPaddedCodes() {
            // 5 is 1 + 4, so each set bit becomes its own entry, padded to four hex digits. 0 has
            // no set bits and adds nothing.
            Assert.Equal(new[] { "(E-0001)", "(E-0004)" }, Messages(5, null));
            Assert.Empty(Messages(0, null));
        }

        [Fact]
        public void AddLocalizedOpenApiCodeMessage_SplitsCodeWithTopBitSet() {
            // Bits 0 and 63 are set. The top bit prints with all sixteen digits, wider than the
            // four-digit padding.
            Assert.Equal(new[] { "(E-0001)", "(E-8000000000000000)" }, Messages(long.MinValue | 1, null));
        }

        [Fact]
        public void AddLocalizedOpenApiCodeMessage_WithKeyPrefix_GivesTextOrKey() {
            // 9 is 1 + 8. The key for bit 1 has a text, while OpenApiE8 has none and comes back as
            // the key.
            Assert.Equal(new[] { "The request is invalid.", "OpenApiE8" }, Messages(9, "OpenApi"));
        }
    }
}
