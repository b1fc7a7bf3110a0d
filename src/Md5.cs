/*
 * MD5 digest of a text's UTF-8 bytes as lowercase hex; HTTP signs the Flappy score with it.
 */
using System.Text;

public static class Md5
{
    public static string Md5Sum(string strToEncrypt)
    {
        byte[] hashBytes = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
        StringBuilder hashString = new StringBuilder(hashBytes.Length * 2);
        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString.Append(hashBytes[i].ToString("x2"));
        }
        return hashString.ToString();
    }
}
