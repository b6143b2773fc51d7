using K_Visor_Libs.SecurityService;
using Xunit;

namespace KVisor.Tests
{
    public class CryptoServiceTests
    {
        /// <summary>
        /// Length of one encrypted block of the 1024-bit key in Base64.
        /// </summary>
        private const int Base64BlockLength = 172;

        [Fact]
        public void EncryptedText_OfSeveralBlocksWithNonAsciiLetters_DecryptsToItself()
        {
            const string text = "<App><ToReturn>Нажмите, чтобы вернуться</ToReturn><Flipped>Wischen Sie, um zu blättern</Flipped></App>";

            string encrypted = CryptoService.EncryptString(text);

            Assert.DoesNotContain("Нажмите", encrypted);
            Assert.True(encrypted.Length > Base64BlockLength);
            Assert.Equal(text, CryptoService.DecryptString(encrypted));
        }

        [Fact]
        public void EncryptedText_ThatFillsWholeBlocks_DecryptsToItself()
        {
            // 43 characters are 172 UTF-32 bytes: two full blocks of 86, then the loop's empty block.
            string text = new string('k', 43);

            string encrypted = CryptoService.EncryptString(text);

            Assert.Equal(3 * Base64BlockLength, encrypted.Length);
            Assert.Equal(text, CryptoService.DecryptString(encrypted));
        }
    }
}
