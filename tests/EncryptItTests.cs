/*
 * Tests EncryptIt with xUnit: round trips through both constructors, including empty text, a start
 * key above 65535 and multi-byte characters, a hand-worked result, a per-call key override, and
 * the zero-setting checks. The last test swaps Trace.Listeners for a recorder so failed asserts
 * are collected as messages rather than handled by the default listener.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Xunit;

namespace Swiss
{
    public class EncryptItTests
    {
        [Theory]
        [InlineData(12345, 52845, 22719, "Hello, World")]
        [InlineData(12345, 52845, 22719, "")]
        //A start key above 65535 puts bits above the low byte into the salt's upper bits
        [InlineData(123456, 52845, 22719, "Hello, World")]
        //Characters above 255 need more than one byte
        [InlineData(12345, 52845, 22719, "5 € für 日本")]
        public void DecryptGivesBackWhatEncryptMade(int CryptKey, int C1, int C2, string aValue)
        {
            using (EncryptIt FromInts = new EncryptIt(CryptKey, C1, C2))
            using (EncryptIt FromSaltAndKeys = new EncryptIt(new SaltAndKeys(CryptKey, C1, C2)))
            {
                // One instance encrypts and another, built from SaltAndKeys, decrypts, so a pass
                // shows both constructors set up the same keys.
                Assert.Equal(aValue, FromSaltAndKeys.Decrypt(FromInts.Encrypt(aValue)));
            }
        }

        [Fact]
        public void EncryptMatchesTheAnswerWorkedByHand()
        {
            //'A' 0x41 ^ 0x12 = 0x53; salt = ((0x53 + 4660) * 52845 + 22719) % 65536 = 0xDE3A
            //'B' 0x42 ^ 0xDE = 0x9C
            using (EncryptIt Crypt = new EncryptIt(4660, 52845, 22719))
            {
                Assert.Equal("539C", Crypt.Encrypt("AB"));
                //Hex made one byte a character, as before UTF-8, still reads back
                Assert.Equal("café", Crypt.Decrypt("716E082E"));
            }
        }

        [Fact]
        public void OverrideKeyReplacesTheConfiguredKey()
        {
            using (EncryptIt Crypt = new EncryptIt(12345, 52845, 22719))
            {
                string Encripted = Crypt.Encrypt("Hello, World", 999);
                // A different result shows the override key 999, not the configured 12345, seeded
                // the output.
                Assert.NotEqual(Crypt.Encrypt("Hello, World"), Encripted);
                Assert.Equal("Hello, World", Crypt.Decrypt(Encripted, 999));
            }
        }

        //Keeps the assert messages instead of ending the process as the default listener does
        private class FailRecorder : TraceListener
        {
            public List<string> Messages = new List<string>();
            /// <summary>
            /// Only Fail records; Write and WriteLine must be overridden because TraceListener
            /// declares them abstract, and they drop the text.
            /// </summary>
            public override void Fail(string message, string detailMessage) { Messages.Add(message); }
            public override void Write(string message) { }
            public override void WriteLine(string message) { }
        }

        [Fact]
        public void ZeroKeyAssertsWithItsOwnMessage()
        {
            // The listeners are saved first so the finally block can restore them for the other
            // tests.
            TraceListener[] saved = new TraceListener[Trace.Listeners.Count];
            Trace.Listeners.CopyTo(saved, 0);
            FailRecorder recorder = new FailRecorder();
            Trace.Listeners.Clear();
            Trace.Listeners.Add(recorder);
            try
            {
                new EncryptIt(0, 52845, 22719).Encrypt("a");
                new EncryptIt(12345, 0, 22719).Decrypt("61");
                new EncryptIt(12345, 52845, 0).Encrypt("a");
                // Valid settings come after the three zero cases, and the expected list holds
                // exactly three messages in order, so this call must add none.
                new EncryptIt(12345, 52845, 22719).Encrypt("a");
                Assert.Equal(new[] {
                    "CryptKey cannot be zero, please change this default value!",
                    "C1 cannot be zero, please change this default value!",
                    "C2 cannot be zero, please change this default value!" }, recorder.Messages);
            }
            finally
            {
                // Clearing first keeps the recorder from staying alongside the restored listeners.
                Trace.Listeners.Clear();
                Trace.Listeners.AddRange(saved);
            }
        }
    }
}
