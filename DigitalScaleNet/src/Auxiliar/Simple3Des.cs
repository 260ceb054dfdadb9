using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace DigitalScaleNet.Auxiliar
{
    public sealed class Simple3Des
    {
        /// <summary>
        /// SHA1 always yields 20 bytes, so Array.Resize cuts the hash when length is smaller and
        /// pads it with zero bytes when larger. With the default 192-bit key, the 24-byte key is 20
        /// hash bytes plus 4 zeros.
        /// </summary>
        private byte[] TruncateHash(string key, int length)
        {

            System.Security.Cryptography.SHA1CryptoServiceProvider sha1 =
                new System.Security.Cryptography.SHA1CryptoServiceProvider();
            // Hash the key.
            byte[] keyBytes = System.Text.Encoding.Unicode.GetBytes(key);
            byte[] hash = sha1.ComputeHash(keyBytes);
            // Truncate or pad the hash.
            Array.Resize(ref hash, length);
            return hash;
        }

        private TripleDESCryptoServiceProvider TripleDes = new TripleDESCryptoServiceProvider();

        /// <summary>
        /// The same key string always gives the same Key and IV, so one instance can decrypt what
        /// another encrypted with that key.
        /// </summary>
        public Simple3Des(string key)
        {
            // Initialize the crypto provider.
            TripleDes.Key = TruncateHash(key, TripleDes.KeySize / 8);
            TripleDes.IV = TruncateHash("", TripleDes.BlockSize / 8);

        }

        public string EncryptData(string plaintext)
        {
            // Convert the plaintext string to a byte array.
            byte[] plaintextBytes = System.Text.Encoding.Unicode.GetBytes(plaintext);

            // Create the stream.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // Create the encoder to write to the stream.
            CryptoStream encStream = new CryptoStream(ms, TripleDes.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write);

            // Use the crypto stream to write the byte array to the stream.
            encStream.Write(plaintextBytes, 0, plaintextBytes.Length);
                        // FlushFinalBlock pads and writes the last block. Without it, ms.ToArray()
                        // would lack the final block.
                        encStream.FlushFinalBlock();
            
            // Convert the encrypted stream to a printable string.
            return Convert.ToBase64String(ms.ToArray());
        }

        public string DecryptData(string encryptedtext)
        {
            // Convert the encrypted text string to a byte array.
            byte[] encryptedBytes = Convert.FromBase64String(encryptedtext);

            // Create the stream.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // Create the decoder to write to the stream.
            CryptoStream decStream = new CryptoStream(ms, TripleDes.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write);

            // Use the crypto stream to write the byte array to the stream.
            decStream.Write(encryptedBytes, 0, encryptedBytes.Length);
                        // This strips the padding. It can throw CryptographicException on a wrong
                        // key or corrupted data.
                        decStream.FlushFinalBlock();            

            // The encoding must match the one used in EncryptData.
            return System.Text.Encoding.Unicode.GetString(ms.ToArray());
        }
    }
}
