/*
 * Shows a debt offset calculation result that the caller passes in and, when the user confirms,
 * submits that same model to the service. The constructor keeps the model in a field for the click
 * handler. While the request runs, a loading popup is shown. A failed result then shows an alert,
 * and a successful one opens a modal result page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using DalsaVio.Provider;
using DalsaVio.Model;

namespace DalsaVio.Views.Borclar
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MahsupBasvuruHesapSonuc : ContentPage
	{
        MahsupModel mahsup = new MahsupModel();
        ServiceManager servis = new ServiceManager();

        public MahsupBasvuruHesapSonuc (MahsupModel mahsupSonuc)
		{
			InitializeComponent ();

            // The click handler changes and sends this same instance.
            mahsup = mahsupSonuc;

            // "{0:C}" follows the current culture, so the currency symbol and separators depend on
            // the device locale.
            txtNrbAnapara.Text = string.Format("{0:C}", mahsupSonuc.PnbMahsupAnapara);
            txtNrbFaiz.Text = string.Format("{0:C}", mahsupSonuc.PnbMahsupFaiz);
            NrbFaizAcikalama.Text = string.Format("Karpayı {0:C}", mahsupSonuc.PnbOran);
            txtNrbTaksitTutari.Text = string.Format("{0:C}", mahsupSonuc.PnbYeniAylikOdeme);
            txtNrbTaksitSayisi.Text = mahsupSonuc.PnbTaksit.ToString();
        }

        async void btnMahsupOnayla_Clicked(object sender,EventArgs e)
        {
            // These fixed values replace whatever the incoming model carried, just before it is
            // submitted.
            mahsup.WinzartId = 3;
            mahsup.BasvuruKanali = 309;
            // gösterilecek popup sayfası...
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            //  popup sayfasını açtık...
            await Navigation.PushPopupAsync(loadingPage);

            // ...kodlar devam ederken bu nesne ile popup sayfası kapatılacak
            MobileResult Sonuc = await servis.MahsupProcess(mahsup);

            // The popup closes before either the alert or the result page appears.
            await Navigation.RemovePopupPageAsync(loadingPage);
            if (Sonuc.Result == false)
            {
                await DisplayAlert("Hata", Sonuc.Message.ToString(), "Tamam");
            }
            else
            {
                await Navigation.PushModalAsync(new IslemSonuc(Sonuc.Message));
            }
        }
	}
}
