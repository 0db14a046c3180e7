using System;
using Xamarin.Forms;

namespace DalsaVio.Ortak
{
    public static class Metodlar
    {
        /// <summary>
        /// Opens the phone's mail program on this address.
        /// </summary>
        public static void MailGonder(string adres)
        {
            Device.OpenUri(new Uri(String.Format("mailto:{0}", adres)));
        }
    }
}
