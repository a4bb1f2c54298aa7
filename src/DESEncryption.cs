using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;


    /// <summary>
    /// The output is Base64 of an 8-byte IV followed by the DES ciphertext. The IV also serves as
    /// the PBKDF2 salt.
    /// </summary>
    public class DESEncryption : IEncryption
    {
        /// <summary>
        /// Encrypt and TryDecrypt must use the same count, or old data will not decrypt.
        /// </summary>
        private const int Iterations = 1000;

        /// <summary>
        /// Encrypt plain text using DES. The same string encrypted twice will give different cipher text.
        /// </summary>
        /// <param name="plainText">The plain text to encrypt.</param>
        /// <param name="password">The secret key. If the password is changed, old data won't be decryptable.</param>
        /// <returns>Base 64 encoded string.</returns>
        public string Encrypt(string plainText, string password)
        {
            if (plainText == null)
                throw new ArgumentNullException("plainText");

            // An empty password is rejected as well, with the same exception as null.
            if (string.IsNullOrEmpty(password))
                throw new ArgumentNullException("password");

            // 64 bit algorithm = blocksize
            var cipher = new DESCryptoServiceProvider();
            // Generate a mostly random value to use for the IV and salt
            cipher.GenerateIV();

            var pdb = new Rfc2898DeriveBytes(password, cipher.IV, Iterations);
            // 64/8 = 8 bytes, the DES key size.
            var key = pdb.GetBytes(64/8); // read N bytes from the key generator

            using (var ms = new MemoryStream())
            {
                // The IV is stored in front of the cipher text.
                ms.Write(cipher.IV, 0, cipher.IV.Length);

                using (var encryptor = new CryptoStream(ms, cipher.CreateEncryptor(key, cipher.IV), CryptoStreamMode.Write))
                {
                    var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
                    encryptor.Write(plainTextBytes, 0, plainTextBytes.Length);
                    // This writes the final padded block before the buffer is read.
                    encryptor.FlushFinalBlock();
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Decrypt cipher text using DES.
        /// </summary>
        /// <param name="cipherText">DES encrypted, base 64 encoded string.</param>
        /// <param name="password">The secret key. If the password is changed, old data won't be decryptable.</param>
        /// <param name="plainText">The decrypted result, unless the return value of this function is false.</param>
        /// <returns>True unless decryption fails.</returns>
        public bool TryDecrypt(string cipherText, string password, out string plainText)
        {
            // Empty input returns false instead of throwing.
            if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password))
            {
                plainText = string.Empty;
                return false;
            }

            try
            {
                var cipherBytes = Convert.FromBase64String(cipherText);
                using (var ms = new MemoryStream(cipherBytes))
                {
                    var cipher = new DESCryptoServiceProvider();

                    var iv = new byte[8];
                    // This consumes the IV prefix so that the stream is left at the ciphertext.
                    ms.Read(iv, 0, iv.Length);

                    // Set up the key
                    var pdb = new Rfc2898DeriveBytes(password, iv, Iterations);
                    var key = pdb.GetBytes(64/8); // read N bytes from the key generator

                    using (var decryptor = new CryptoStream(ms, cipher.CreateDecryptor(key, iv), CryptoStreamMode.Read))
                    using (var sr = new StreamReader(decryptor))
                    {
                        // A wrong password usually fails here on padding, and the catch below
                        // handles it.
                        plainText = sr.ReadToEnd();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including bad Base64, is logged and reported as false with empty
                // text.
                Console.WriteLine(e);
                plainText = string.Empty;
                return false;
            }
        }
    }
