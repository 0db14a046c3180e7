/*
 * A signed-in member enters a loan amount and a term on this page, then either asks for a
 * repayment table or submits the application. Both buttons first run GirisKontrol. They then show
 * a LoadingPopupPage while the ServiceManager call runs and remove it when the call returns. A
 * failed MobileResult shows its Message. On success, the Data payload is parsed as JSON and the
 * matching result page opens modally.
 */
using System;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using DalsaVio.Helpers;
using DalsaVio.Model;
using DalsaVio.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio.Views.Borclar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BorcBasvuruEkle : ContentPage
    {
        /// <summary>
        /// Read from the session once, when the page is constructed, so this instance keeps
        /// whichever member was signed in at that moment.
        /// </summary>
        Kimlik loginResult = JsonConvert.DeserializeObject<Kimlik>(Settings.GetSession("LoginUser"));
        ServiceManager servis = new ServiceManager();

        public BorcBasvuruEkle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Amount and term must both be whole positive numbers; otherwise the page says so and
        /// nothing is sent.
        /// </summary>
        async System.Threading.Tasks.Task<bool> GirisKontrol()
        {
            // Both checks parse with the device's current culture. For example, "0", "-5" or "abc"
            // in the amount field stops here with the first alert.
            if (!decimal.TryParse(txtTutar.Text, out decimal tutar) || tutar <= 0)
            {
                await DisplayAlert("Dikkat:", "Lütfen Talep Edilen Tutarı Giriniz.", "Tamam");
                return false;
            }
            if (!int.TryParse(txtTaksit.Text, out int taksit) || taksit <= 0)
            {
                await DisplayAlert("Dikkat:", "Lütfen Taksit Sayısını Giriniz.", "Tamam");
                return false;
            }
            return true;
        }

        async void btnHesapla_Clicked(object sender, EventArgs e)
        {
            if (!await GirisKontrol()) return;
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            // Convert.ToDecimal and Convert.ToInt32 parse the text again with the same styles and
            // culture that GirisKontrol accepted, so this parsing does not throw.
            MobileResult Sonuc = await servis.DebtCalculateTotal(new DebtCalculateTotalRequest
            {
                KimlikPK = loginResult.KimlikPK,
                Amount = Convert.ToDecimal(txtTutar.Text),
                InsNumber = Convert.ToInt32(txtTaksit.Text)
            });
            // The popup is removed before any alert or navigation, so it is not left covering the
            // error message or the next page.
            await Navigation.RemovePopupPageAsync(loadingPage);
            if (!Sonuc.Result)
            {
                await DisplayAlert("Hata", Sonuc.Message, "Tamam");
                return;
            }
            // The text Data gives through ToString is parsed as JSON, so Data must render as its
            // JSON text for this to work.
            await Navigation.PushModalAsync(new BorcBasvuruHesapSonuc(JsonConvert.DeserializeObject<WrapperDebtCalculate>(Sonuc.Data.ToString())));
        }

        async void btnBasvur_Clicked(object sender, EventArgs e)
        {
            if (!await GirisKontrol()) return;
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            // WinzartId 1 and OdemeKanali 0 are fixed here. BorcBasvuruOnay receives the model the
            // service returns in Data, not the one sent.
            MobileResult Sonuc = await servis.DeptAppyProcess(new DebtApplyModel
            {
                KimlikFk = loginResult.KimlikPK,
                OdemeKanali = 0,
                ToplamTalep = Convert.ToDecimal(txtTutar.Text),
                TalepTaksit = Convert.ToInt32(txtTaksit.Text),
                WinzartId = 1
            });
            await Navigation.RemovePopupPageAsync(loadingPage);
            if (!Sonuc.Result)
            {
                await DisplayAlert("Hata", Sonuc.Message, "Tamam");
                return;
            }
            await Navigation.PushModalAsync(new BorcBasvuruOnay(JsonConvert.DeserializeObject<DebtApplyModel>(Sonuc.Data.ToString())));
        }
    }
}
