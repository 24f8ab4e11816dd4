using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WebBrowser
{
    /// <summary>
    /// ファイル暗号化モジュールです。
    /// An encrypted file is 16 check bytes derived from the password, then the file's bytes
    /// encrypted with AES under a key and IV derived from the same password.
    /// </summary>
    public class Encrypt
    {
        /// <summary>
        /// Writes filePath + ".enc", replacing an older one. The plain file is left in place; the
        /// callers delete it themselves.
        /// </summary>
        public static void EncryptFile(string filePath, string password)
        {
            byte[] plain = File.ReadAllBytes(filePath);
            byte[] check;
            using (Aes aes = CreateAes(password, out check))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] body = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                using (FileStream fs = new FileStream(filePath + ".enc", FileMode.Create, FileAccess.Write))
                {
                    fs.Write(check, 0, check.Length);
                    fs.Write(body, 0, body.Length);
                }
            }
        }

        /// <summary>
        /// Writes the plain bytes to encFilePath without its ".enc", replacing an older file; the
        /// encrypted file stays. The wrong password throws and writes nothing.
        /// </summary>
        public static void DecryptFile(string encFilePath, string password)
        {
            byte[] data = File.ReadAllBytes(encFilePath);
            byte[] check;
            using (Aes aes = CreateAes(password, out check))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                for (int i = 0; i < check.Length; i++)
                {
                    if (data.Length < check.Length || data[i] != check[i])
                    {
                        throw new CryptographicException("復号化できません：" + encFilePath);
                    }
                }
                byte[] plain = decryptor.TransformFinalBlock(data, check.Length, data.Length - check.Length);
                File.WriteAllBytes(encFilePath.Substring(0, encFilePath.Length - ".enc".Length), plain);
            }
        }

        private static Aes CreateAes(string password, out byte[] check)
        {
            Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes("WebBrowser.Encrypt"), 1000);
            Aes aes = Aes.Create();
            aes.Key = derive.GetBytes(32);
            aes.IV = derive.GetBytes(16);
            check = derive.GetBytes(16);
            return aes;
        }
    }
}
