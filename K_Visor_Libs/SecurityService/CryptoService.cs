using System;
using System.Collections;
using System.Text;
using System.Security.Cryptography;

namespace K_Visor_Libs.SecurityService
{
    /// <summary>
    /// Класс, реализующий алгоритмы шифрования данных
    /// </summary> 
    public class CryptoService
    {
        /// <summary>
        /// Метод, шифрующий строку с помощью ключа, задаваемого в классе SecurityKeys
        /// </summary>
        /// <param name="inputString">Входная строка</param>
        /// <param name="dwKeySize">Размер ключа в битах</param>
        /// <returns>Зашифрованная строка</returns>
        public static string EncryptString(string inputString, int dwKeySize = 1024)
        {
            // Метод принимает строку и размер ключа в битах (1024 битный ключ = 128 байт)
            // Класс, используемый для шифрования, - RSACryptoServiceProvider
            RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider(dwKeySize);

            // В классе SecurityKeys заданы поля, содержащие ключи шифрования
            rsaCryptoServiceProvider.FromXmlString(SecurityKeys.EncryptKey);

            // 1Kb key = 128 Byte and cache
            // 2Kb key = 256 Byte and cache
            // get input string to bytes
            // В байты строковая переменная преобразуется с помощью инструмента UTF32Encoding, 
            // который различает к-ва байтов на символ в математических и других сложных знаках
            int dwBufferBlockLength = dwKeySize / 8 - 42;
            // UTF-32 always uses 4 bytes per character, so a 10-character string becomes 40 bytes
            // regardless of content.
            byte[] byData = System.Text.Encoding.UTF32.GetBytes(inputString);
            int dwDataLength = byData.Length;
            // With a 1024-bit key the block is 128 - 42 = 86 bytes, the most that fits under OAEP
            // padding; 200 bytes gives 2 full blocks plus a remainder, so 3 passes.
            int dwIterations = dwDataLength / dwBufferBlockLength;

            // Перевод строки, сформированной кодами байтов, в человечее кодировние ASCII с помощью
            // ToBase64String
            StringBuilder sBuilder = new StringBuilder();
            // The loop runs dwIterations + 1 times, so when the length is an exact multiple of the
            // block size the last pass encrypts an empty block and still appends a full ciphertext
            // chunk.
            for (int dwIteration = 0; dwIteration <= dwIterations; ++dwIteration)
            {
                // Every block is full-sized except the last, which takes whatever bytes remain.
                byte[] byTempBuffer = new byte[(dwDataLength - dwBufferBlockLength * dwIteration > dwBufferBlockLength) ? 
                    dwBufferBlockLength : dwDataLength - dwBufferBlockLength * dwIteration];
                Buffer.BlockCopy(byData, dwBufferBlockLength * dwIteration, byTempBuffer, 0, byTempBuffer.Length);
                // Passing true selects OAEP padding, which accounts for the 42 bytes of headroom
                // per block; DecryptString must use the same setting.
                var byEncryptedData = rsaCryptoServiceProvider.Encrypt(byTempBuffer, true);
                // The reversed byte order is part of the file format, so DecryptString reverses it
                // back before decrypting.
                Array.Reverse(byEncryptedData);
                // Each encrypted block is exactly keySize/8 bytes, so each Base64 chunk has a
                // fixed length and the chunks can be concatenated with no separator.
                sBuilder.Append(Convert.ToBase64String(byEncryptedData));
            }
            return sBuilder.ToString();
        }

        /// <summary>
        /// Метод, дешифрующий строку с помощью ключа, задаваемого в классе SecurityKeys
        /// </summary>
        /// <param name="inputString">Входная строка</param>
        /// <param name="dwKeySize">Размер ключа в битах</param>
        /// <returns>Незашифрованная строка</returns>
        public static string DecryptString(string inputString, int dwKeySize = 1024)
        {
            RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider(dwKeySize);
            rsaCryptoServiceProvider.FromXmlString(SecurityKeys.DecryptKey);

            // 1Kb key = 128 Byte and cache
            // 2Kb key = 256 Byte and cache
            int base64BlockSize = ((dwKeySize / 8) % 3 != 0) ? (((dwKeySize / 8) / 3) * 4) + 4 : ((dwKeySize / 8) / 3) * 4;
            // Integer division silently drops any trailing characters that do not make up a whole
            // chunk.
            int iterations = inputString.Length / base64BlockSize;
            ArrayList arrayList = new ArrayList();
            for (int i = 0; i < iterations; i++)
            {
                // Chunks are sliced at fixed offsets, so dwKeySize here must match the value used
                // for encryption or every slice is misaligned.
                byte[] encryptedBytes = System.Convert.FromBase64String(inputString.Substring(base64BlockSize * i, base64BlockSize));
                // Порядок байтов переворачивается так же, как при шифровании
                Array.Reverse(encryptedBytes);
                arrayList.AddRange(rsaCryptoServiceProvider.Decrypt(encryptedBytes, true));
            }
            // The decrypted blocks are joined before decoding, because the UTF-32 bytes of one
            // character may have been split across two blocks.
            return System.Text.Encoding.UTF32.GetString(arrayList.ToArray(typeof(byte)) as byte[]);
        }
    }
}
