/*
 * Lets a signed-in user change their password. The stored login identity is read from session
 * settings as JSON when the page is built. On tap, the three entry fields are checked in order,
 * then the service manager's password reset runs with the identity's key and the trimmed old and
 * new passwords. A loading popup covers the call, and the server's message is shown whatever the
 * outcome.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using DalsaVio.Model;
using Rg.Plugins.Popup.Extensions;
using DalsaVio.Provider;
using DalsaVio.Views;
using DalsaVio.Helpers;

namespace DalsaVio
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SifreTanimla : ContentPage
	{
        /// <summary>
        /// Read once when the page is constructed, so a session change made later is not seen by
        /// this page.
        /// </summary>
        Kimlik loginResult = JsonConvert.DeserializeObject<Kimlik>(Settings.GetSession("LoginUser"));
        readonly ServiceManager manager = new ServiceManager();
        public SifreTanimla ()
		{
			InitializeComponent ();
		}
        private async void btnGonder_Clicked(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(txtEskiSifre.Text))
            {
                await DisplayAlert("Hata:", "Şuan Sisteme Kayıtlı Olan Şifrenizi Girmelisiniz.", "Tamam");
                return;
            }
            if (string.IsNullOrEmpty(txtYeniSifre.Text))
            {
                await DisplayAlert("Hata:", "Yeni Şifrenizi Girmelisiniz.", "Tamam");
                return;
            }
            if (string.IsNullOrEmpty(txtYeniSifreTekrar.Text))
            {
                await DisplayAlert("Hata:", "Yeni Şifrenizi Doğrulamak İçin, Şifrenizi Tekrar Girmelisiniz.", "Tamam");
                return;
            }
            // Both entries are trimmed before comparing, so "abc " and "abc" count as a match, and
            // the trimmed value is what gets sent.
            if (txtYeniSifreTekrar.Text.Trim() != txtYeniSifre.Text.Trim())
            {
                await DisplayAlert("Hata:", "Yeni Şifreniz, Doğrulama Alanı ile Uyuşmuyor.", "Tamam");
                return;
            }
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            MobileResult Sonuc =
               await manager.PasswordReset(loginResult.KimlikPK, txtEskiSifre.Text.Trim(), txtYeniSifre.Text.Trim());
            // The popup is removed before the result is read, so no alert opens underneath it.
            await Navigation.RemovePopupPageAsync(loadingPage);
            if (Sonuc.Result)
            {
                await DisplayAlert("Dikkat:", Sonuc.Message, "TAMAM");
                // On success the login page is pushed modally over this one.
                await Navigation.PushModalAsync(new Login());
              
                return;
            }
            await DisplayAlert("Dikkat", Sonuc.Message, "TAMAM");
        }
    }
}
