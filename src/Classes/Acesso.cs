/*
 * Holds one client's remote-access data (token, client code, user, password, host and products)
 * and can turn the stored password from its encrypted string form into plaintext in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace VRemote_Client.Classes
{
    public class Acesso
    {
        public string token { get; set; }
        public string ClienteCodigo { get; set; }
        public string AcessoUsuario { get; set; }
        public string AcessoSenha { get; set; }
        public string Host { get; set; }
        public List<Produtos> Produtos { get; set; }

        /// <summary>
        /// Expects AcessoSenha as three Base64 parts joined by colons, in the order key, IV and
        /// ciphertext, and overwrites AcessoSenha with the decrypted text. Run it only once per
        /// loaded value, because a second call would parse the plaintext as if it were in that
        /// format.
        /// </summary>
        public void DecryptSenha()
        {
            var encryptedTextParts = this.AcessoSenha.Split(':');
            if (encryptedTextParts.Length != 3)
            {
                throw new ArgumentException("Invalid encrypted text format.");
            }

            // Invalid Base64 in any part throws FormatException. The key must be 16, 24 or 32
            // bytes and the IV 16 bytes, otherwise the setters below throw.
            var keyBytes = Convert.FromBase64String(encryptedTextParts[0]);
            var ivBytes = Convert.FromBase64String(encryptedTextParts[1]);
            var cipherTextBytes = Convert.FromBase64String(encryptedTextParts[2]);

            using (var aes = Aes.Create())
            {
                aes.Key = keyBytes;
                aes.IV = ivBytes;

                using (var decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                {
                    using (var csDecrypt = new CryptoStream(new MemoryStream(cipherTextBytes), decryptor, CryptoStreamMode.Read))
                    {
                        using (var srDecrypt = new StreamReader(csDecrypt))
                        {
                            // With the Aes.Create defaults (CBC mode, PKCS7 padding), a wrong key
                            // or damaged ciphertext typically surfaces here as a
                            // CryptographicException on the last block.
                            this.AcessoSenha = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
                    }

    }
}
