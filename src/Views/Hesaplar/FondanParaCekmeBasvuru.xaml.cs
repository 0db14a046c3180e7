/*
 * Shows the details of a fund withdrawal request and, when the user confirms, submits it to the
 * service layer. The constructor copies the request into labels and keeps it in a field. The
 * button handler sends that field while a loading popup is shown, and on success opens the next
 * page with the request the server returns.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;

namespace DalsaVio.Views.Hesaplar
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FondanParaCekmeBasvuru : ContentPage
	{
    /// <summary>
    /// Default instance, so the click handler still has a request to send when the constructor
    /// receives null.
    /// </summary>
    Model.WithdrawModel _basvuru = new Model.WithdrawModel();
    Provider.ServiceManager servis = new Provider.ServiceManager();
		public FondanParaCekmeBasvuru (Model.WithdrawModel basvuru)
		{
			InitializeComponent();
      // With a null argument, the labels keep their XAML values.
      if (basvuru!=null)
        {
          _basvuru = basvuru;
          lblBanka.Text = basvuru.Banka.BankaAdi.ToString();
          lblFon.Text = basvuru.Hesap.HesapTanimAdi ?? "";
          lblTutar.Text = basvuru.Amount.ToString();
          lblTutarYazi.Text = basvuru.AmountWithText ?? "";
          lblIban.Text = basvuru.Banka.IbanNo ?? "";
          lblBankaSube.Text = basvuru.Banka.SubeAdi ?? "";
          lblTarih.Text = basvuru.PaymantDate.Date.ToString();
        }
		}

    async void btnTamam_Clicked(object sender, EventArgs e)
      {
        _basvuru.WinzartId = 2;
        LoadingPopupPage _loadingPage = new LoadingPopupPage();
        await Navigation.PushPopupAsync(_loadingPage);
        Model.MobileResult Sonuc = await servis.FonWithdraw(_basvuru);
        // The popup is removed before the result is checked, so both the error path and the
        // success path close it.
        await Navigation.RemovePopupPageAsync(_loadingPage);

        if (Sonuc.Result == false)
          {
            await DisplayAlert("Hata", Sonuc.Message.ToString(), "Tamam");
            return;
          }
           // Sonuc.Data is turned into a string and deserialized, so the next page gets the
           // server's copy of the request instead of the local one.
           _basvuru = JsonConvert.DeserializeObject<Model.WithdrawModel>(Sonuc.Data.ToString());
          await Navigation.PushAsync(new FondanParaCekmeOnay(_basvuru));
      }
  }
 }
