/*
 * Returns the SHA-256 digest of a string's UTF-8 bytes as 64 lowercase hex characters.
 */
using System.Security.Cryptography;
using System.Text;

public class Crypton
{
    public static string ComputeSha256Hash(string rawData)
    {
        using (SHA256 sha256Hash = SHA256.Create())
        {
            byte[] bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(rawData));
            var builder = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                // "x2" writes each byte as two lowercase hex digits, padding with a leading zero,
                // so 10 becomes "0a".
                builder.Append(bytes[i].ToString("x2"));
            }
            return builder.ToString();
        }
    }
}
