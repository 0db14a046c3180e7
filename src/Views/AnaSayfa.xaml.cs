/*
 * Builds the app's menu shell after sign-in. The constructor fills the menu header labels from the
 * user stored in the "LoginUser" session, mirrors that user into the local SQLite store and then
 * wires menu selection. Selecting an item swaps the detail page, and the exit item asks for
 * confirmation before clearing the session and showing Login.
 */
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using DalsaVio.Helpers;
using DalsaVio.Model;
using DalsaVio.Provider;
using DalsaVio.Views.Ayarlar;
using DalsaVio.Views.Borclar;
using DalsaVio.Views.Hesaplar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AnaSayfa : MasterDetailPage
	{
        public AnaSayfa ()
		{
			InitializeComponent ();

            // When deserialization yields null, the labels keep their XAML text and the SQLite
            // record is left untouched.
            var KimlikModel = JsonConvert.DeserializeObject<Kimlik>(Settings.GetSession("LoginUser"));
            if (KimlikModel != null)
            {
                var labelUyeno = MasterPage.ListView.FindByName<Label>("lblUyeno");
                var labelKullanici = MasterPage.ListView.FindByName<Label>("lblKullanici");
                var labelTcNo = MasterPage.ListView.FindByName<Label>("lblTcNo");

                labelKullanici.Text = String.Format(": {0} {1}", KimlikModel.Adi.Trim(), KimlikModel.Soyadi.Trim());
                labelUyeno.Text = String.Format(": {0}", KimlikModel.UyeNo.Trim());
                labelTcNo.Text = String.Format(": {0}", KimlikModel.TcKimlikNo.Trim());


                var _sqliteManager = new SQLiteManager();
                // The store is treated as holding one user. The row returned by Get("") is
                // overwritten with the current user, and a new row is inserted only when none
                // exists, so signing in as another member replaces the earlier details.
                var kayitliKullanici = _sqliteManager.Get("");
                LoginUserInfo loginUser = new LoginUserInfo();

                if (kayitliKullanici == null)
                {
                    loginUser.KullaniciAdi = String.Format("{0} {1}", KimlikModel.Adi.Trim(), KimlikModel.Soyadi.Trim());
                    loginUser.TcKimlik = KimlikModel.TcKimlikNo.Trim();
                    loginUser.UyeNo = KimlikModel.UyeNo.Trim();
                    _sqliteManager.Insert(loginUser);
                }
                else
                {
                    kayitliKullanici.KullaniciAdi = String.Format("{0} {1}", KimlikModel.Adi.Trim(), KimlikModel.Soyadi.Trim());
                    kayitliKullanici.TcKimlik = KimlikModel.TcKimlikNo.Trim();
                    kayitliKullanici.UyeNo = KimlikModel.UyeNo.Trim();

                    _sqliteManager.Update(kayitliKullanici);
                }
            }


            MasterPage.ListView.ItemSelected += ListView_ItemSelectedAsync;
        }

        private async void ListView_ItemSelectedAsync(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem at the end raises ItemSelected again with a null item, and
            // this check ends that second call.
            var item = e.SelectedItem as AnaSayfaMenuItem;
            if (item == null)
                return;

            var page = new Page();
            // Ids 1 and 3 both open Hesaplarim. An id with no case leaves page as a blank Page,
            // which still replaces Detail.
            switch (item.Id)
            {
                case 0: page = new AnaSayfaDetail(); break;
                case 1: page = new Hesaplarim(); break;
                case 2: page = new Borclarim(); break;
                case 3: page = new Hesaplarim(); break;
                case 4: page = new Ayarlarim(); break;
                case 5: page = new iletisim(); break;
                case 9: page = null; break;
                default: break;
            }
            if (item.Id == 9)
            {
                await Cikis();
            }
            else
            {
                Detail = new NavigationPage(page);
            }
            IsPresented = false;

            // Clearing the selection lets the same item be tapped again.
            MasterPage.ListView.SelectedItem = null;
        }

        private async Task Cikis()
        {
            // On confirmation, the three session values are cleared before Login is shown. On
            // Android the process is ended once the modal push completes.
            bool mesajSonuc = await DisplayAlert("Dikkat :", "Çıkış Yapmak İstediğinizden Eminmisiniz?", "Evet", "Hayır");

            if (mesajSonuc)
            {
                Settings.SetSession("LoginUser", null);
                Settings.SetSession("Token", null);
                Settings.SetSession("Borclar", null);

                if(Device.RuntimePlatform == Device.Android)
                {
                    await Navigation.PushModalAsync(new Login());

                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                }
                else
                {
                    await Navigation.PushModalAsync(new Login());
                }
            }
            else
            {
                return;
            }
        }
    }
}
