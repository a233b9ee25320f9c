// Stand-in for Windows Identity Foundation 3.5 (Microsoft.IdentityModel.Web cookie transforms):
// each step that the session cookie bytes go through, and back.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Microsoft.IdentityModel.Web
{
    public abstract class CookieTransform
    {
        public abstract byte[] Encode(byte[] value);

        public abstract byte[] Decode(byte[] encoded);
    }

    public class DeflateCookieTransform : CookieTransform
    {
        public override byte[] Encode(byte[] value)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress))
                {
                    deflate.Write(value, 0, value.Length);
                }

                return output.ToArray();
            }
        }

        /// <summary>
        /// This stub inflates the whole input with no size cap, unlike the WIF class, whose
        /// MaxDecompressedSize property makes Decode throw once the output grows past that limit.
        /// </summary>
        public override byte[] Decode(byte[] encoded)
        {
            using (DeflateStream inflate = new DeflateStream(new MemoryStream(encoded), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                inflate.CopyTo(output);
                return output.ToArray();
            }
        }
    }

    /// <summary>
    /// Encrypts with a fresh AES key that is itself encrypted with the certificate's RSA public key
    /// (OAEP). Layout: key length (4 bytes), encrypted key, IV (16 bytes), AES-CBC cipher text.
    /// Decoding needs the certificate's private key.
    /// </summary>
    public class RsaEncryptionCookieTransform : CookieTransform
    {
        private readonly X509Certificate2 certificate;

        public RsaEncryptionCookieTransform(X509Certificate2 certificate)
        {
            // A null certificate is stored here and fails only when Encode or Decode first uses
            // it, unlike the WIF class, whose constructor throws ArgumentNullException at once.
            this.certificate = certificate;
        }

        public override byte[] Encode(byte[] value)
        {
            using (RSA rsa = this.certificate.GetRSAPublicKey())
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            using (MemoryStream output = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(output))
            {
                byte[] encryptedKey = rsa.Encrypt(aes.Key, RSAEncryptionPadding.OaepSHA1);
                writer.Write(encryptedKey.Length);
                writer.Write(encryptedKey);
                writer.Write(aes.IV);
                writer.Write(encryptor.TransformFinalBlock(value, 0, value.Length));
                writer.Flush();
                return output.ToArray();
            }
        }

        public override byte[] Decode(byte[] encoded)
        {
            using (RSA rsa = this.certificate.GetRSAPrivateKey() ?? throw new CryptographicException("The cookie certificate has no private key."))
            using (Aes aes = Aes.Create())
            using (BinaryReader reader = new BinaryReader(new MemoryStream(encoded)))
            {
                aes.Key = rsa.Decrypt(reader.ReadBytes(reader.ReadInt32()), RSAEncryptionPadding.OaepSHA1);
                aes.IV = reader.ReadBytes(aes.BlockSize / 8);
                byte[] cipherText = reader.ReadBytes(encoded.Length);
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return decryptor.TransformFinalBlock(cipherText, 0, cipherText.Length);
                }
            }
        }
    }

    /// <summary>
    /// Signs with the certificate's RSA private key (SHA-256, PKCS#1) and checks with its public key.
    /// Layout: signature length (4 bytes), signature, signed bytes.
    /// </summary>
    public class RsaSignatureCookieTransform : CookieTransform
    {
        private readonly X509Certificate2 certificate;

        public RsaSignatureCookieTransform(X509Certificate2 certificate)
        {
            this.certificate = certificate;
        }

        public override byte[] Encode(byte[] value)
        {
            using (RSA rsa = this.certificate.GetRSAPrivateKey() ?? throw new CryptographicException("The cookie certificate has no private key."))
            using (MemoryStream output = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(output))
            {
                byte[] signature = rsa.SignData(value, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                writer.Write(signature.Length);
                writer.Write(signature);
                writer.Write(value);
                writer.Flush();
                return output.ToArray();
            }
        }

        public override byte[] Decode(byte[] encoded)
        {
            using (RSA rsa = this.certificate.GetRSAPublicKey())
            using (BinaryReader reader = new BinaryReader(new MemoryStream(encoded)))
            {
                byte[] signature = reader.ReadBytes(reader.ReadInt32());
                byte[] value = reader.ReadBytes(encoded.Length);
                if (!rsa.VerifyData(value, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                {
                    throw new CryptographicException("The cookie signature is not valid.");
                }

                return value;
            }
        }
    }
}
