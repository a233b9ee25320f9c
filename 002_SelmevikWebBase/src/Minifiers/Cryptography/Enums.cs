/*
 * The symmetric algorithms a caller can choose, and whether a transform encrypts or decrypts.
 */
namespace Selmevik.Web.Base.Minifiers.Cryptography
{
    public enum EncryptionTypes
    {
        DES = 0,
        RC2 = 1,
        Rijndael = 2,
        TripleDES = 3
    }

    public enum TransformDirection
    {
        Encrypt = 0,
        Decrypt = 1
    }
}
