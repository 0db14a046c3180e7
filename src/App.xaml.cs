/*
 * Sets up the Xamarin.Forms application, passes null for three stored session keys on every
 * construction, then shows the Login page; the lifecycle hooks are empty.
 */
using Xamarin.Forms;

namespace DalsaVio
{
    public partial class App : Xamarin.Forms.Application
    {
        public static string DbName { get; set; } = "BysMobil.db3";
        public static bool IsLoggedIn { get; set; }

        public App()
        {
            InitializeComponent();
            // This runs before MainPage is set, so the LoginUser, Token and Borclar session values
            // are already null when Login opens.
            Helpers.Settings.SetSession("LoginUser", null);
            Helpers.Settings.SetSession("Token", null);
            Helpers.Settings.SetSession("Borclar", null);
            MainPage = new Login();
        }

        protected override void OnStart() { }

        protected override void OnSleep() { }

        protected override void OnResume() { }
    }
}
