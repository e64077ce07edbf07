/*
 * Encrypts text kept on the device (the remembered user name and password, the device id) with
 * Triple DES: the key is the MD5 hash of the secret, the text is taken as UTF-16 ("Unicode") and the
 * result is Base64. Decrypting an empty string gives an empty string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class TripleDES
{
    public static string EncryptUnicode(string inText, string inKey)
    {
        byte[] data = Encoding.Unicode.GetBytes(inText);
        using (ICryptoTransform encryptor = CreateCipher(inKey).CreateEncryptor())
        {
            return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
        }
    }

    public static string DecryptUnicode(string inText, string inKey)
    {
        if (string.IsNullOrEmpty(inText))
        {
            return string.Empty;
        }
        byte[] data = Convert.FromBase64String(inText);
        using (ICryptoTransform decryptor = CreateCipher(inKey).CreateDecryptor())
        {
            return Encoding.Unicode.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
        }
    }

    private static System.Security.Cryptography.TripleDES CreateCipher(string inKey)
    {
        System.Security.Cryptography.TripleDES cipher = System.Security.Cryptography.TripleDES.Create();
        cipher.Key = MD5.HashData(Encoding.Unicode.GetBytes(inKey));
        cipher.Mode = CipherMode.ECB;
        cipher.Padding = PaddingMode.PKCS7;
        return cipher;
    }
}
