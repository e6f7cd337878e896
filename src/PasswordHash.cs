using System;
using System.Security.Cryptography;

namespace rentals
{
    // The sign-in and profile passwords are stored as "salt:hash" (Base64), the hash being PBKDF2 with SHA-256.
    public static class PasswordHash
    {
        private const int Iterations = 100000;

        public static string Hash(string password)
        {
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, 16, Iterations, HashAlgorithmName.SHA256))
            {
                return Convert.ToBase64String(pbkdf2.Salt) + ":" + Convert.ToBase64String(pbkdf2.GetBytes(32));
            }
        }

        // A password that was never set (an empty column) matches only an empty password, as before.
        public static bool Verify(string password, string stored)
        {
            string[] parts = stored.Split(':');
            if (parts.Length != 2)
            {
                return stored == "" && password == "";
            }
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, Convert.FromBase64String(parts[0]), Iterations, HashAlgorithmName.SHA256))
            {
                return Convert.ToBase64String(pbkdf2.GetBytes(32)) == parts[1];
            }
        }
    }
}
