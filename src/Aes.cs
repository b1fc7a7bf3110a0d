/*
 * The request cipher: HTTP sends every request body as Encrypt(json) and reads every answer with
 * Decrypt. AES-CBC with PKCS7 padding over the UTF-8 text; the key and IV are fixed here, so any
 * two instances (the game's and the game server's) read each other's text.
 */
using System;
using System.Text;

public class Aes
{
    private static readonly byte[] Key = Encoding.UTF8.GetBytes("EG-Game-Request-Cipher-Key-2014!");
    private static readonly byte[] IV = Encoding.UTF8.GetBytes("EG-Game-Req-IV16");

    public Aes()
    {
    }

    /// <summary>
    /// Encrypts the UTF-8 bytes of the text and returns them as base64.
    /// </summary>
    public string Encrypt(string plainText)
    {
        using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
        {
            aes.Key = Key;
            byte[] data = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(aes.EncryptCbc(data, IV, System.Security.Cryptography.PaddingMode.PKCS7));
        }
    }

    /// <summary>
    /// Reads the base64 text back to the plain UTF-8 text.
    /// </summary>
    public string Decrypt(string cipherText)
    {
        using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
        {
            aes.Key = Key;
            byte[] data = Convert.FromBase64String(cipherText);
            return Encoding.UTF8.GetString(aes.DecryptCbc(data, IV, System.Security.Cryptography.PaddingMode.PKCS7));
        }
    }
}
