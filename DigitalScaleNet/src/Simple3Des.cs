using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace DigitalScaleNet
{
    public sealed class Simple3Des
    {
        private TripleDESCryptoServiceProvider TripleDes = new TripleDESCryptoServiceProvider();

        /// <summary>
        /// SHA-1 yields 20 bytes; Resize pads with zeros or truncates.
        /// </summary>
        private byte[] TruncateHash(string key, int length)
        {
            SHA1CryptoServiceProvider Sha1 = new SHA1CryptoServiceProvider();

            // Hash the key.
            byte[] KeyBytes = Encoding.Unicode.GetBytes(key);
            byte[] Hash = Sha1.ComputeHash(KeyBytes);

            // Truncate or pad the hash.
            Array.Resize(ref Hash, length);

            return Hash;
        }


        public Simple3Des(string key)
        {

            // With the default 192-bit key this needs 24 bytes, so 4 zero bytes follow the 20 hash
            // bytes.
            TripleDes.Key = TruncateHash(key, TripleDes.KeySize / 8);
            // The IV depends on no input, so any instance built with the same key decrypts
            // another's output.
            TripleDes.IV = TruncateHash("", TripleDes.BlockSize / 8);
        }


        /// <summary>
        /// UTF-16 gives 2 bytes per character, which DecryptData must mirror.
        /// </summary>
        public string EncryptData(string plaintext)
        {

            // Convert the plaintext string to a byte array.
            byte[] PlaintextBytes = Encoding.Unicode.GetBytes(plaintext);

            // Create the stream.
            MemoryStream ms = new MemoryStream();

            // Create the encoder to write to the stream.
            CryptoStream encStream = new CryptoStream(ms, TripleDes.CreateEncryptor(), CryptoStreamMode.Write);

            // Use the crypto stream to write the byte array to the stream.
            encStream.Write(PlaintextBytes, 0, PlaintextBytes.Length);
            // Writes the final padded block; without it the last block is missing from ms.
            encStream.FlushFinalBlock();

            // Convert the encrypted stream to a printable string.
            return Convert.ToBase64String(ms.ToArray());
        }



        public string DecryptData(string encryptedtext)
        {

            // Convert the encrypted text string to a byte array.
            byte[] EncryptedBytes = Convert.FromBase64String(encryptedtext);

            // Create the stream.
            MemoryStream ms = new MemoryStream();

            // Create the decoder to write to the stream.
            CryptoStream decStream = new CryptoStream(ms, TripleDes.CreateDecryptor(), CryptoStreamMode.Write);

            // Use the crypto stream to write the byte array to the stream.
            decStream.Write(EncryptedBytes, 0, EncryptedBytes.Length);
            // A wrong key or altered text usually fails here with a CryptographicException on the
            // padding.
            decStream.FlushFinalBlock();

            // Convert the plaintext stream to a string.
            return Encoding.Unicode.GetString(ms.ToArray());
        }

    }

}
