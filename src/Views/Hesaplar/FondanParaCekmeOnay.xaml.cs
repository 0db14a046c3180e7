/*
 * Confirms a fund withdrawal with an SMS code. The constructor shows the phone number and keeps
 * the request. The button handler sends the typed code with that request to the service behind a
 * loading popup, then opens a result page.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using DalsaVio.Model;
using DalsaVio.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio.Views.Hesaplar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FondanParaCekmeOnay : ContentPage
    {
        WithdrawModel _basvuru = new WithdrawModel();
        ServiceManager servis = new ServiceManager();
        /// <summary>
        /// Counts failed confirmations for this page instance only and is never reset, so every
        /// failure from the third on pushes a cancellation page.
        /// </summary>
        int sifre_deneme = 0;
        public FondanParaCekmeOnay(WithdrawModel basvuru)
        {
            InitializeComponent();

            // A null GsmTel shows as an empty number instead of failing.
            lblTelefon.Text = $"{basvuru.GsmTel ?? ""} Nolu telefonunuza gönderilen onay kodunu girin.";

            _basvuru = basvuru;
        }

        private async void btnOnay_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtSmsSifre.Text))
            {
                await DisplayAlert("Dikkat!", "Lütfen SMS Onay Kodunu Girin..", "Tamam");
                return;
            }

            // The typed code goes to the service, which checks it (and its three tries); the app
            // holds no copy of the code to compare with.
            _basvuru.SecurtCode = txtSmsSifre.Text;
            _basvuru.WinzartId = 3;
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            MobileResult Sonuc = await servis.FonWithdraw(_basvuru);

            // The popup closes before either outcome's alert or page appears.
            await Navigation.RemovePopupPageAsync(loadingPage);

            if (!Sonuc.Result)
            {
                sifre_deneme++;
                await DisplayAlert("Dikkat:", $"{Sonuc.Message} {sifre_deneme} Hatalı Giriş Yaptınız.", "Tamam");
                // On the third failure the alert reads "3 Hatalı…", then cancellation opens.
                if (sifre_deneme >= 3)
                {
                    await Navigation.PushModalAsync(new IslemSonuc("Başvuru İptal Edildi.."));
                }
                return;
            }
            await Navigation.PushModalAsync(new IslemSonuc(Sonuc.Message.ToString()));
        }
    }
}
