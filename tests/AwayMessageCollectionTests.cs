/*
 * Checks that away messages saved by one AwayMessageCollection come back from Messages.dat in a
 * new collection, that removing one message or clearing them all also persists, how one message is
 * written in the list, and that a missing or unreadable file leaves the collection as it was. The
 * constructor deletes the file before every test, so each test starts with nothing saved. LoadNew
 * gives a fresh collection, so every check reads from the file and not from memory.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;

namespace WhileAwayWpf.Tests
{
    public class AwayMessageCollectionTests
    {
        public AwayMessageCollectionTests()
        {
            // xUnit builds a new instance for each test, so this deletion runs before every test
            // and clears messages saved by an earlier one.
            File.Delete(AppDataFolder.File("Messages.dat"));
        }

        static AwayMessage NewMessage(string sender, string text)
        {
            AwayMessage message = new AwayMessage();
            message.Sender = sender;
            message.Message = text;
            // A fixed local time of 14:05 lets the format test expect "[14:05]" and lets the round
            // trip compare When exactly.
            message.When = new DateTime(2031, 5, 6, 14, 5, 0, DateTimeKind.Local);
            return message;
        }

        static AwayMessageCollection LoadNew()
        {
            AwayMessageCollection messages = new AwayMessageCollection();
            messages.LoadFromDisk();
            return messages;
        }

        [Fact]
        public void MessageLeftIsReadBackByTheSettingsWindow()
        {
            AwayMessageCollection screensaver = new AwayMessageCollection();
            AwayMessage left = NewMessage("Bob", "Call me");
            left.IsPrivate = true;
            screensaver.Add(left);
            Assert.True(screensaver.Save());

            // Assert.Single fails unless exactly one message was loaded, so a duplicated or
            // dropped entry is caught.
            AwayMessage read = Assert.Single(LoadNew());
            Assert.Equal("Bob", read.Sender);
            Assert.Equal("Call me", read.Message);
            Assert.True(read.IsPrivate);
            Assert.Equal(left.When, read.When);
        }

        [Fact]
        public void DeletingOneAndDeletingAllPersist()
        {
            AwayMessageCollection saved = new AwayMessageCollection();
            saved.Add(NewMessage("Bob", "first"));
            saved.Add(NewMessage("Cy", "second"));
            saved.Save();

            AwayMessageCollection settings = LoadNew();
            // Index 0 is Bob's "first", so after reloading only "second" should remain.
            settings.RemoveAt(0);
            settings.Save();
            Assert.Equal("second", Assert.Single(LoadNew()).Message);

            settings.Clear();
            settings.Save();
            Assert.Empty(LoadNew());
        }

        [Fact]
        public void SettingsListShowsTimeTextAndSender()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The invariant culture fixes the time format; the finally block restores the old
            // culture even when the assertion fails.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("[14:05] Call me by Bob", NewMessage("Bob", "Call me").ToString());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not saved messages")]
        public void MissingOrUnreadableFileLeavesTheCollectionAsItWas(string fileContent)
        {
            // With null no file exists, because the constructor deleted it; otherwise the file
            // holds text that is not saved messages.
            if (fileContent != null)
                File.WriteAllText(AppDataFolder.File("Messages.dat"), fileContent);
            AwayMessageCollection messages = new AwayMessageCollection();
            messages.Add(NewMessage("Bob", "kept"));

            messages.LoadFromDisk();

            // The message added before LoadFromDisk must still be the only one there.
            Assert.Equal("kept", Assert.Single(messages).Message);
        }
    }
}
