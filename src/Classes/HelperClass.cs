/*
 * Standalone helpers with no shared state: sending a token to a fixed TCP port, reading the CNPJ
 * claim from a JWT, password-based AES encryption of a text file and its reverse, a connectivity
 * watch loop, and an append-only timestamped log. EncryptFile and DecryptFile pair up only when
 * given the same password, and VerificarInternet records its failures through RegistrarLog.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace VRemote_Client.Classes
{
    public class HelperClass
    {
        /// <summary>
        /// Connects to host on the port in serverPort, then writes the UTF-8 token followed by the
        /// four bytes of porta in the machine's byte order. The two are sent back to back with no
        /// separator or length prefix, so the receiver must know the token's length.
        /// </summary>
        public void LiberaIP(string host, int porta, string token)
        {
            int serverPort = 12345;

            using TcpClient client = new TcpClient();
            client.Connect(host, serverPort);

            NetworkStream stream = client.GetStream();

            // Envia o token e a porta separadamente
            byte[] tokenBytes = Encoding.UTF8.GetBytes(token);
            byte[] portBytes = BitConverter.GetBytes(porta);
            stream.Write(tokenBytes, 0, tokenBytes.Length);
            stream.Write(portBytes, 0, portBytes.Length);

            client.Close();
        }

        /// <summary>
        /// Converts the middle segment from Base64url to Base64 and pads it to a multiple of four;
        /// for example, a 10-character segment has mod4 2 and gets two '=' to reach 12. Returns
        /// null when the payload has no CNPJ property, while malformed Base64 or JSON throws.
        /// </summary>
        public static string DecodeJwtPayload(string jwt)
        {
            // Split the JWT token by '.'
            string[] parts = jwt.Split('.');

            if (parts.Length != 3)
            {
                throw new ArgumentException("JWT Invalido.");
            }

            // The payload is the second part of the JWT
            string payload = parts[1].Replace('-', '+').Replace('_', '/');
            int mod4 = payload.Length % 4;
            if (mod4 > 0)
            {
                payload = payload.PadRight(payload.Length + (4 - mod4), '=');
            }

            // Decode the Base64-url-encoded payload
            var payloadBytes = Convert.FromBase64String(payload);
            var payloadRaw = Encoding.UTF8.GetString(payloadBytes);

            return JObject.Parse(payloadRaw)["CNPJ"]?.ToString();
        }

        /// <summary>
        /// The key is the full 32-byte SHA-256 of the password, and the IV is the UTF-8 bytes of
        /// its first 16 characters. The password therefore needs at least 16 characters that encode
        /// to exactly 16 bytes, or Substring or the IV setter throws. FileMode.Create replaces any
        /// existing file.
        /// </summary>
        public static void EncryptFile(string filePath, string content, string password)
        {
            // Use SHA-256 to hash the password and convert the hash to a 32-byte array
            byte[] key;
            using (var sha256 = SHA256.Create())
            {
                key = sha256.ComputeHash(Encoding.UTF8.GetBytes(password)).Take(32).ToArray();
            }

            // Perform AES encryption
            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = key;
                aesAlg.IV = Encoding.UTF8.GetBytes(password.Substring(0, 16));

                using (var fsEncrypt = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                using (var csEncrypt = new CryptoStream(fsEncrypt, aesAlg.CreateEncryptor(), CryptoStreamMode.Write))
                using (var swEncrypt = new StreamWriter(csEncrypt))
                {
                    swEncrypt.Write(content);
                }
            }
        }

        /// <summary>
        /// Must receive the same password EncryptFile used; a different one typically ends in a
        /// CryptographicException from the padding check while reading.
        /// </summary>
        public static string DecryptFile(string filePath, string password)
        {
            // Use SHA-256 to hash the password and convert the hash to a 32-byte array
            byte[] key;
            using (var sha256 = SHA256.Create())
            {
                key = sha256.ComputeHash(Encoding.UTF8.GetBytes(password)).Take(32).ToArray();
            }

            // Perform AES decryption
            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = key;
                aesAlg.IV = Encoding.UTF8.GetBytes(password.Substring(0, 16));

                using (var fsDecrypt = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                using (var csDecrypt = new CryptoStream(fsDecrypt, aesAlg.CreateDecryptor(), CryptoStreamMode.Read))
                using (var srDecrypt = new StreamReader(csDecrypt))
                {
                    // Read the entire decrypted content
                    return srDecrypt.ReadToEnd();
                }
            }
        }
        /// <summary>
        /// Never returns. It probes a fixed public host on port 443 every second. On failure it
        /// logs, shows a blocking error box and then waits 10 more seconds, so the calling thread
        /// stays occupied for good.
        /// </summary>
        public static void VerificarInternet()
        {
            while (true)
            {
                var logFilePath = @"C:\AlraVik\Autolac Online\log_erro_conexao.txt";
                try
                {
                    using (new TcpClient("8.8.8.8", 443))
                    {
                        // Conexão com a internet está ok
                    }
                }
                catch (Exception)
                {
                    var mensagem = "Identificado erro de conexão com a internet ";
                    RegistrarLog(logFilePath, mensagem);

                    var msg = "Foi identificado um problema na sua conexão com a internet. Como resultado, você poderá encontrar dificuldades ao acessar sistemas online. Recomendamos que contate um técnico para avaliar a qualidade da sua conexão";
                    MessageBox.Show(msg, "Erro", MessageBoxButton.OK, MessageBoxImage.Error);

                    System.Threading.Thread.Sleep(10000);
                }
                // Aguarda 1 segundo antes de tentar novamente
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// The body catches every exception, including a failed directory creation or write, so
        /// logging never throws to the caller and a lost message leaves no trace.
        /// </summary>
        public static void RegistrarLog(string filePath, string mensagem)
        {
            try
            {
                string logDirectory = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(logDirectory))
                {
                    Directory.CreateDirectory(logDirectory);
                }

                using (StreamWriter writer = File.AppendText(filePath))
                {
                    // Each line is the local time as yyyy-MM-dd HH:mm:ss, a dash and the message.
                    writer.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} - {mensagem}");
                }
            }
            catch (Exception)
            {
            }
        }
    }

}
