/*
 * Login screen that can reuse a user stored in SQLite: when one exists, its name label replaces
 * the ID entry, which keeps the stored member number, and tapping the image brings back manual
 * entry. The login button checks both fields and shows a loading popup. It then requests a token,
 * saves it to the session, calls login with the device IP, saves the returned data and opens the
 * main page. Every failure path closes the popup before its alert.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using DalsaVio.Helpers;
using DalsaVio.Model;
using DalsaVio.Provider;
using DalsaVio.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Login : ContentPage
	{
		SQLiteManager SQmanager;
		readonly ServiceManager manager = new ServiceManager();

		public Login()
		{
			InitializeComponent();

			LoginUserInfo User = new LoginUserInfo();
			SQmanager = new SQLiteManager();
			// A null result means no stored user, so only the entry stays visible.
			User = SQmanager.Get("");

			if (User != null)
			{
				// The tap handler is registered only when a stored user exists.
				imgButton.GestureRecognizers.Add(new TapGestureRecognizer((o, e) => OnTap(o, e)));
				lblKullanici.IsVisible = true;
				lblKullanici.Text = User.KullaniciAdi.ToString();
				// The hidden entry still holds the member number, so the login button sends it
				// untyped.
				txtKullanici.Text = User.UyeNo.ToString();
				txtKullanici.IsVisible = false;
				imgButton.IsVisible = true;
			}
			else
			{
				lblKullanici.IsVisible = false;
				imgButton.IsVisible = false;
			}
		}

		private async void btnSifre(View arg1, object arg2)
		{
			await Navigation.PushModalAsync(new SifremiUnuttum());
		}

		private void OnTap(View arg1, object arg2)
		{
			imgButton.IsVisible = false;
			txtKullanici.IsVisible = true;
			lblKullanici.IsVisible = false;
			// Clearing forces a new ID; an empty submit is rejected by the check below.
			txtKullanici.Text = "";
			txtKullanici.Focus();
		}

		private async void btnGiris_Clicked(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(txtKullanici.Text))
			{
				await DisplayAlert("Dikkat", "Üye Numaranızı veya T.C. Kimlik Numaranızı Girmelisiniz.", "Tamam");
				return;
			}
			if (string.IsNullOrEmpty(txtPassword.Text))
			{
				await DisplayAlert("Dikkat", "Şifrenizi Girin", "Tamam");
				return;
			}

			LoadingPopupPage loadingPage = new LoadingPopupPage();
			await Navigation.PushPopupAsync(loadingPage);

			Token DeviceToken = await manager.Token(txtKullanici.Text, txtPassword.Text);

			if (DeviceToken.access_token == null && DeviceToken.error != null)
			{
				await Navigation.RemovePopupPageAsync(loadingPage);
				await DisplayAlert("Hata:", DeviceToken.error_description, "TAMAM");
				return;
			}

			// Needs a non-empty token and no error; an empty token with no error falls to the
			// generic alert.
			if (DeviceToken.access_token != null && DeviceToken.access_token != "" && DeviceToken.error == null)
			{
				Settings.SetSession("Token", Newtonsoft.Json.JsonConvert.SerializeObject(DeviceToken));

				string IpAdresim = DependencyService.Get<Ortak.IIPAddressManager>().GetIPAddress();

				MobileResult Sonuc = await manager.Login(txtKullanici.Text, txtPassword.Text, IpAdresim);

				// The popup is closed before either result branch runs.
				await Navigation.RemovePopupPageAsync(loadingPage);

				if (Sonuc.Result && Sonuc.Data != null)
				{
					Settings.SetSession("LoginUser", Sonuc.Data.ToString());
					await Navigation.PushModalAsync(new AnaSayfa());
				}
				else
				{
					await DisplayAlert("Hata:", Sonuc.Message, "TAMAM");
				}
			}
			else
			{
				await Navigation.RemovePopupPageAsync(loadingPage);
				await DisplayAlert("Hata:", "Giriş Yapılamadı Lütfen İnternet Bağlantınızı Kontrol Edip Tekrar Deneyin.", "TAMAM");
			}

		}

		private async void btnSifremiUnuttum_Clicked(object sender, EventArgs e)
		{
			await Navigation.PushModalAsync(new SifremiUnuttum());
		}
	}
}
