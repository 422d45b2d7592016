using System;
using System.IO;
using System.Security.Cryptography;

namespace CaldeVan
{
    public static class FileUtility
    {
        /// <summary>
        /// The file's MD5 as lowercase hex, as the server expects it.
        /// </summary>
        public static string CalculateMD5(string path)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLower();
            }
        }
    }
}
