using System;
using System.Security.Cryptography;
using System.Text;
using Android.Content;
using Android.Content.PM;

namespace CalleRix.Droid.Helper
{
    /// <summary>
    /// The 11-character app hash that the SMS retriever expects at the end of the verification SMS.
    /// </summary>
    public static class AppHashKeyHelper
    {
        public static string GetAppHashKey(Context context)
        {
            using (var sha = SHA256.Create())
            {
                var info = context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.Signatures);
                // Only the first signing certificate goes into the hash; a package with no
                // signatures throws here.
                var signature = info.Signatures[0].ToCharsString();
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(context.PackageName + " " + signature));
                // Base64 of 9 bytes is exactly 12 characters with no padding, and the first 11 are
                // the key; changing the byte count changes that length.
                return Convert.ToBase64String(hash, 0, 9).Substring(0, 11);
            }
        }
    }
}
