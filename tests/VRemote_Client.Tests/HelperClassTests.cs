using System;
using System.IO;
using System.Security.Cryptography;
using VRemote_Client.Classes;
using Xunit;

namespace VRemote_Client.Tests
{
    public class HelperClassTests
    {
        private const string Token = "eyJhbGciOiJIUzI1NiJ9.eyJDTlBKIjoiMTIzNDU2NzgwMDAxOTkifQ.c2lnbmF0dXJh";

        [Fact]
        public void TokenFileOpensWithTheCpuItWasWrittenWith()
        {
            string path = Path.GetTempFileName();
            try
            {
                HelperClass.EncryptFile(path, Token, "BFEBFBFF000906EA");

                Assert.Equal(Token, HelperClass.DecryptFile(path, "BFEBFBFF000906EA"));
                Assert.ThrowsAny<CryptographicException>(() => HelperClass.DecryptFile(path, "178BFBFF00A20F12"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DecodeJwtPayloadReadsTheCnpjOfABase64UrlPayload()
        {
            // The payload holds a '-' and needs one '=' of padding.
            string jwt = "eyJhbGciOiJIUzI1NiJ9.eyJDTlBKIjoiMTIzNDU2NzgwMDAxOTkiLCJub21lIjoiQ2zDrW5pY2EgPz8-In0.c2ln";

            Assert.Equal("12345678000199", HelperClass.DecodeJwtPayload(jwt));
        }

        [Fact]
        public void DecodeJwtPayloadRefusesATokenWithoutThreeParts()
        {
            Assert.Throws<ArgumentException>(() => HelperClass.DecodeJwtPayload("eyJhbGciOiJIUzI1NiJ9.eyJDTlBKIjoiMSJ9"));
        }
    }
}
