/*
 * Produces an eight-character random string drawn from ASCII letters and digits.
 */
using System;
namespace DalsaVio.Provider
{
    internal class Hashing
    {
        public static string RandomString()
        {
           
            string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            char[] stringChars = new char[8];
            Random random = new Random();
            for (int i = 0; i < stringChars.Length; i++)
            {
                // Next(chars.Length) returns 0 through 61, so each index stays inside the
                // 62-character pool.
                stringChars[i] = chars[random.Next(chars.Length)];
            }
            return new string(stringChars);
        }
    }
}
