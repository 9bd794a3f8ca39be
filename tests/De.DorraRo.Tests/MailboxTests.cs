/*
 * Checks that InsertMailboxInfo keeps the collection ordered by sort key and that
 * UpdateMailboxPosition moves a changed mailbox back into order. Create adds ids one at a time, so
 * any order seen comes from the insertion alone.
 */
using De.Lantavo.Exceptions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;

namespace De.DorraRo.Tests {
    public class MailboxTests {
        private static ObservableCollection<LantavoMailboxInfo> Create(params int[] ids) {
            var collection = new ObservableCollection<LantavoMailboxInfo>();
            foreach(var id in ids) {
                collection.InsertMailboxInfo(new LantavoMailboxInfo { Id = id });
            }
            return collection;
        }

        [Fact]
        public void InsertMailboxInfo_SortsById() {
            // The default key pads ids to ten digits, so 0000000009 sorts before 0000000010. Plain
            // strings would put 10 before 9.
            Assert.Equal(new[] { 2, 9, 10, 30 }, Create(30, 9, 2, 10).Select(x => x.Id));
        }

        [Fact]
        public void InsertMailboxInfo_PutsEqualKeyAfterItsTwin() {
            var collection = Create(1, 5);
            var twin = new LantavoMailboxInfo { Id = 1 };
            collection.InsertMailboxInfo(twin);
            // The twin with key 1 lands after the first 1 and before 5, at index 1.
            Assert.Same(twin, collection[1]);
        }

        [Fact]
        public void InsertMailboxInfo_UsesKeyFunction() {
            var collection = new ObservableCollection<LantavoMailboxInfo>();
            // The keys are 097, 093 and 095 for ids 3, 7 and 5, so ascending key order is 7, 5, 3.
            Func<LantavoMailboxInfo, string> descending = x => (100 - x.Id).ToString("D3");
            foreach(var id in new[] { 3, 7, 5 }) {
                collection.InsertMailboxInfo(new LantavoMailboxInfo { Id = id }, descending);
            }
            Assert.Equal(new[] { 7, 5, 3 }, collection.Select(x => x.Id));
        }

        [Fact]
        public void InsertMailboxInfo_WrapsKeyFunctionFault() {
            var ex = Assert.Throws<LantavoSortKeyException>(() => Create().InsertMailboxInfo(
                new LantavoMailboxInfo(), x => throw new InvalidOperationException()));
            // A failure in the key function surfaces as LantavoSortKeyException, with the original
            // exception kept as its inner exception.
            Assert.IsType<InvalidOperationException>(ex.InnerException);
        }

        [Fact]
        public void UpdateMailboxPosition_MovesForwardBackAndToEnd() {
            // Ids are changed in place before each call. The mailbox moves forward past 30, back
            // to the front, then to the end.
            var collection = Create(10, 20, 30, 40);
            var mailbox = collection[0];

            mailbox.Id = 35;
            Assert.True(collection.UpdateMailboxPosition(mailbox));
            Assert.Equal(new[] { 20, 30, 35, 40 }, collection.Select(x => x.Id));

            mailbox.Id = 5;
            Assert.True(collection.UpdateMailboxPosition(mailbox));
            Assert.Equal(new[] { 5, 20, 30, 40 }, collection.Select(x => x.Id));

            mailbox.Id = 50;
            Assert.True(collection.UpdateMailboxPosition(mailbox));
            Assert.Equal(new[] { 20, 30, 40, 50 }, collection.Select(x => x.Id));
        }

        [Fact]
        public void UpdateMailboxPosition_MailboxNotInCollection_GivesFalse() {
            // The new mailbox has the same Id as one in the list but is another object, so it is
            // not found.
            Assert.False(Create(1, 2).UpdateMailboxPosition(new LantavoMailboxInfo { Id = 1 }));
        }
    }
}
