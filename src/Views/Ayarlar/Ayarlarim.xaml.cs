/*
 * Settings screen for the logged-in user, covering a predefined installment count, a password
 * change and an e-mail change. The user identity is read once from the stored session into a
 * field, and its KimlikPK goes to every ServiceManager call on the page. The installment count is
 * fetched when the page is built and is saved only when its button is pressed. Password and e-mail
 * changes check the entry fields first, call the service behind a loading popup, and on success
 * open the Login page modally.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Net.Http;
using DalsaVio.Helpers;
using DalsaVio.Model;
using DalsaVio.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio.Views.Ayarlar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Ayarlarim : TabbedPage
    {
        /// <summary>
        /// Deserialized once, when the page is created, from the session saved under "LoginUser";
        /// every handler here relies on it.
        /// </summary>
        Kimlik loginResult = JsonConvert.DeserializeObject<Kimlik>(Settings.GetSession("LoginUser"));
        private readonly ServiceManager manager = new ServiceManager();

        public Ayarlarim()
        {
            InitializeComponent();

            // TaksitGetir is async void and is not awaited, so the constructor returns at once and
            // txtTaksit is filled in later, when the service answers.
            TaksitGetir();
        }

        private async void TaksitGetir()
        {
            var Sonuc = await manager.GetOnTanimliTaksit(loginResult.KimlikPK);
            // On success the stored count arrives in Data as JSON text; a null result leaves
            // txtTaksit as it was, and a failure shows the service message.
            if (Sonuc.Result)
            {
                var taksit = JsonConvert.DeserializeObject<OnTanimliTaksit>(Sonuc.Data.ToString());
                if (taksit == null)
                    return;

                txtTaksit.Text = taksit.Taksit.ToString();
            }
            else
            {
                await DisplayAlert("Hata", Sonuc.Message.ToString(), "Tamam");
            }
        }
        private async void TaksitGuncelle()
        {
            // Blank, the literal "0" and text that is not a whole number are rejected here; other
            // counts, such as "00", go to the service, which checks the range.
            if (String.IsNullOrEmpty(txtTaksit.Text) || txtTaksit.Text == "0" || !int.TryParse(txtTaksit.Text, out int taksit))
            {
                await DisplayAlert("Hatalı Giriş", "Lütfen Geçerli Bir Taksit Sayısı Giriniz.", "Tamam");
                return;
            }
            // The parsed number is sent, not the raw text, so an entry of "007" is saved as 7.
            var Sonuc = await manager.SetOnTanimliTaksit(loginResult.KimlikPK, taksit);
            if (Sonuc.Result)
            {
                await DisplayAlert("Dikkat", Sonuc.Message.ToString(), "Tamam");
            }
            else
            {
                await DisplayAlert("Hata", Sonuc.Message.ToString(), "Tamam");
            }
        }
        private async void btnSifreGuncelle_Clicked(object sender, EventArgs e)
        {
            // Opens SifreTanimla modally; that page does not use the password fields read in
            // btnGonder_Clicked.
            await Navigation.PushModalAsync(new SifreTanimla());
        }
        private async void btnGonder_Clicked(object sender, EventArgs e)
        {
            // Checks stop at the first failure, in this order: old password, new password,
            // confirmation, then match. Both fields are trimmed before they are compared, so "abc
            // " matches "abc", and the trimmed values are what PasswordReset receives.
            if (String.IsNullOrEmpty(txtEskiSifre.Text))
            {
                await DisplayAlert("Hata:", "Şuan Sisteme Kayıtlı Olan Şifrenizi Girmelisiniz.", "Tamam");
                return;
            }
            if (String.IsNullOrEmpty(txtYeniSifre.Text))
            {
                await DisplayAlert("Hata:", "Yeni Şifrenizi Girmelisiniz.", "Tamam");
                return;
            }
            if (String.IsNullOrEmpty(txtYeniSifreTekrar.Text))
            {
                await DisplayAlert("Hata:", "Yeni Şifrenizi Doğrulamak İçin, Şifrenizi Tekrar Girmelisiniz.", "Tamam");
                return;
            }
            if (txtYeniSifreTekrar.Text.Trim() != txtYeniSifre.Text.Trim())
            {
                await DisplayAlert("Hata:", "Yeni Şifreniz, Doğrulama Alanı ile Uyuşmuyor.", "Tamam");
                return;
            }

            var loadingPage = new LoadingPopupPage();
            // The loading popup covers only the service call and is removed before the result
            // alert appears.
            await Navigation.PushPopupAsync(loadingPage);
            var Sonuc = await manager.PasswordReset(loginResult.KimlikPK, txtEskiSifre.Text.Trim(), txtYeniSifre.Text.Trim());
            await Navigation.RemovePopupPageAsync(loadingPage);
            if (Sonuc.Result)
            {
                await DisplayAlert("Dikkat:", Sonuc.Message, "TAMAM");
                // After a successful change, Login is pushed modally over this page, so the user
                // signs in again.
                await Navigation.PushModalAsync(new Login());
            }
            else
            {
                await DisplayAlert("Dikkat", Sonuc.Message, "TAMAM");
            }
        }
        private async void btnEpostaGunceller_Clicked(object sender, EventArgs e)
        {
            // Only emptiness and a trimmed match are checked; the address format is not tested
            // before UpdateMail.
            if (String.IsNullOrEmpty(txtYeniEposta.Text))
            {
                await DisplayAlert("Hata:", "Yeni E-Posta Girmelisiniz.", "Tamam");
                return;
            }
            if (String.IsNullOrEmpty(txtYeniEpostaTekrar.Text))
            {
                await DisplayAlert("Hata:", "Yeni E-Posta Adresinizi Doğrulamak İçin, Tekrar Girmelisiniz.", "Tamam");
                return;
            }
            if (txtYeniEposta.Text.Trim() != txtYeniEpostaTekrar.Text.Trim())
            {
                await DisplayAlert("Hata:", "Yeni E-Posta Adresiniz, Doğrulama Alanı ile Uyuşmuyor.", "Tamam");
                return;
            }

            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            var Sonuc = await manager.UpdateMail(loginResult.KimlikPK, txtYeniEposta.Text.Trim());
            await Navigation.RemovePopupPageAsync(loadingPage);
            if (Sonuc.Result)
            {
                await DisplayAlert("Dikkat:", Sonuc.Message, "TAMAM");
                await Navigation.PushModalAsync(new Login());
            }
            else
            {
                await DisplayAlert("Dikkat", Sonuc.Message, "TAMAM");
            }
        }

        private void BtnTaksitGuncelle_Clicked(object sender, EventArgs e)
        {
            // TaksitGuncelle is async void, so this handler returns at once while its checks and
            // alerts run.
            TaksitGuncelle();
        }
    }
}
