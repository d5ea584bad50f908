using System;
using System.Security.Cryptography;
using System.Text;
using VRemote_Client.Classes;
using Xunit;

namespace VRemote_Client.Tests
{
    public class AcessoTests
    {
        [Fact]
        public void DecryptSenhaTurnsKeyIvAndCipherIntoThePassword()
        {
            using var aes = Aes.Create();
            byte[] senha = Encoding.UTF8.GetBytes("S3nh@-Remota");
            byte[] cifra;
            using (var encryptor = aes.CreateEncryptor())
            {
                cifra = encryptor.TransformFinalBlock(senha, 0, senha.Length);
            }
            var acesso = new Acesso
            {
                AcessoSenha = $"{Convert.ToBase64String(aes.Key)}:{Convert.ToBase64String(aes.IV)}:{Convert.ToBase64String(cifra)}"
            };

            acesso.DecryptSenha();

            Assert.Equal("S3nh@-Remota", acesso.AcessoSenha);
        }

        [Fact]
        public void DecryptSenhaRefusesAValueWithoutThreeParts()
        {
            var acesso = new Acesso { AcessoSenha = "chave:cifra" };

            Assert.Throws<ArgumentException>(() => acesso.DecryptSenha());
        }
    }
}
