using System.Globalization;

namespace De.DorraRo {
    /// <summary>
    /// Describes a mailbox that is kept sorted in a collection.
    /// </summary>
    public class LantavoMailboxInfo {
        /// <summary>
        /// Gets or sets the id of the mailbox.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Creates the sort key of the mailbox: its id as a zero-padded decimal, so that the
        /// string order of the keys is the numeric order of the ids.
        /// </summary>
        /// <param name="mailbox"></param>
        /// <returns></returns>
        public static string CreateSortKey(LantavoMailboxInfo mailbox) {
            return mailbox.Id.ToString("D10", CultureInfo.InvariantCulture);
        }
    }
}
