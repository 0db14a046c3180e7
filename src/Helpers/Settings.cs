using System.Collections.Generic;

namespace DalsaVio.Helpers
{
    /// <summary>
    /// Session values of the running app (token, signed-in member, cached debts). A missing or
    /// null value reads as "".
    /// </summary>
    public static class Settings
    {
        static readonly Dictionary<string, string> oturum = new Dictionary<string, string>();

        public static string GetSession(string anahtar)
        {
            return oturum.TryGetValue(anahtar, out var deger) && deger != null ? deger : string.Empty;
        }

        public static void SetSession(string anahtar, string deger)
        {
            oturum[anahtar] = deger;
        }
    }
}
