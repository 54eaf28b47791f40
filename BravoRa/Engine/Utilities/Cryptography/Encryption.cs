using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace BravoRa.Engine.Utilities.Cryptography
{
    /// <summary>
    /// Rijndael in CBC mode with a key derived from a pass phrase. Decrypt only recovers the text
    /// when given the same pass phrase, salt, hash name, iteration count, IV and key size that
    /// Encrypt used.
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// The IV string must give exactly 16 ASCII bytes, the default 128-bit block size, and
        /// keySize must be 128, 192 or 256 bits, or CreateEncryptor throws. Example: keySize 256
        /// asks for GetBytes(32).
        /// </summary>
        public static string Encrypt(string plainText,
           string passPhrase,
           string saltValue,
           string hashAlgorithm,
           int passwordIterations,
           string initVector,
           int keySize)
        {
            // Convert strings into byte arrays.
            // Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8 
            // encoding.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            // Under ASCII encoding, non-ASCII characters in the salt or IV become '?', so two
            // different strings can give the same bytes.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            // Convert our plaintext into a byte array.
            // Let us assume that plaintext contains UTF8-encoded characters.
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // Create a password from the pass phrase and salt value, using the
            // specified hash algorithm and number of iterations.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes,
                                            hashAlgorithm, passwordIterations);

            // Use pass phrase to generate encryption key.
            byte[] keyBytes = password.GetBytes(keySize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // Set encryption mode to CBC (standard).
            symmetricKey.Mode = CipherMode.CBC;

            // Generate encryptor from the existing key bytes and initialization 
            // vector. Key size will be defined based on the number of the key
            // bytes.
            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes,
                                                          initVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            MemoryStream memoryStream = new MemoryStream();

            // Define cryptographic stream (always use Write mode for encryption).
            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor,
                                                      CryptoStreamMode.Write);
            // Start encrypting.
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

            // Finish encrypting.
            cryptoStream.FlushFinalBlock();

            // Convert our encrypted data from a memory stream into a byte array.
            byte[] cipherTextBytes = memoryStream.ToArray();

            // Close both streams.
            memoryStream.Close();
            // FlushFinalBlock has already written the padded last block, so the array taken from
            // memoryStream is complete. Default PKCS7 padding rounds up to the next 16 bytes and
            // always adds at least one. 20 bytes of UTF-8 give 32 cipher bytes and 44 Base64
            // characters, and exactly 16 bytes also give 32.
            cryptoStream.Close();

            // Convert encrypted data into a base64-encoded string.
            string cipherText = Convert.ToBase64String(cipherTextBytes);

            // Return encrypted string.
            return cipherText;
        }

        /// <summary>
        /// Reverses Encrypt. cipherText must be Base64 or FormatException is thrown. A mismatched
        /// parameter or altered text usually ends in a CryptographicException when the padding is
        /// checked.
        /// </summary>
        public static string Decrypt(string cipherText,
           string passPhrase,
           string saltValue,
           string hashAlgorithm,
           int passwordIterations,
           string initVector,
           int keySize)
        {
            // Convert strings defining encryption key characteristics into byte
            // arrays. Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8
            // encoding.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            // PasswordDeriveBytes gives the same bytes for the same inputs, which is what lets the
            // key Encrypt used be rebuilt here.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            // Convert our ciphertext into a byte array.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            // First, we must create a password, from which the key will be
            // derived. This password will be generated from the specified
            // passphrase and salt value. The password will be created using
            // the specified hash algorithm. Password creation can be done in
            // several iterations.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase,
                                                                saltValueBytes,
                                                                hashAlgorithm,
                                                               passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] keyBytes = password.GetBytes(keySize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            symmetricKey.Mode = CipherMode.CBC;

            // Generate decryptor from the existing key bytes and initialization
            // vector. Key size will be defined based on the number of the key
            // bytes.
            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            MemoryStream memoryStream = new MemoryStream(cipherTextBytes);

            // Define cryptographic stream (always use Read mode for decryption).
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);

            // Since at this point we don't know what the size of decrypted data
            // will be, allocate the buffer long enough to hold ciphertext;
            // plaintext is never longer than ciphertext.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];

            // Start decrypting.
            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);

            // Close both streams.
            memoryStream.Close();
            // The buffer is sized to the ciphertext because removing padding only shortens the
            // data. decryptedByteCount limits the decode so the unused zero bytes at the end are
            // left out. Example: 32 cipher bytes made from 20 bytes of text hold 20 bytes of text.
            cryptoStream.Close();

            // Convert decrypted data into a string.
            // Let us assume that the original plaintext string was UTF8-encoded.
            string plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);

            // Return decrypted string.
            return plainText;
        }
    }
}
