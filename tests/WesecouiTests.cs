using System;
using Wesecoui.Encription;
using Xunit;

namespace Tests
{
    public class WesecouiTests
    {
        [Fact]
        public void AES_round_trips_and_gives_the_same_text_every_time()
        {
            AES aes = new AES();
            string once = aes.Encrypt("kid|pw|1:0:0|1:0:0", "key", 256);
            // Equal output for equal input, key and size means Encrypt uses no per-call random
            // salt or IV.
            Assert.Equal(once, aes.Encrypt("kid|pw|1:0:0|1:0:0", "key", 256));
            Assert.NotEqual(once, aes.Encrypt("kid|pw|1:0:0|1:0:0", "other", 256));
            Assert.Equal("kid|pw|1:0:0|1:0:0", aes.Decrypt(once, "key", 256));
        }

        [Fact]
        public void AES_decrypt_throws_on_another_password_or_foreign_text()
        {
            AES aes = new AES();
            string secret = aes.Encrypt("kid|pw|1:0:0|1:0:0", "key", 256);
            // A wrong password must throw rather than return garbage text; any exception type
            // passes.
            Assert.ThrowsAny<Exception>(() => aes.Decrypt(secret, "other", 256));
            Assert.ThrowsAny<Exception>(() => aes.Decrypt("not base64!", "key", 256));
        }
    }
}
