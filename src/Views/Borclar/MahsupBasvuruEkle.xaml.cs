/*
 * Loads an offset calculation for the logged-in member when the page opens and shows four of its
 * figures as currency. When the button is clicked, it sends that stored model back with the chosen
 * instalment count and opens the result page modally. The session identity and the stored model
 * are shared between these steps, so the recalculation depends on the first load having succeeded.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using System;
using DalsaVio.Model;
using DalsaVio.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DalsaVio.Helpers;

namespace DalsaVio.Views.Borclar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MahsupBasvuruEkle : ContentPage
    {
        /// <summary>
        /// Read from the "LoginUser" session JSON once, when the page is built; both requests take
        /// KimlikPK from it.
        /// </summary>
        Model.Kimlik loginResult = JsonConvert.DeserializeObject<Kimlik>(Settings.GetSession("LoginUser"));
        /// <summary>
        /// Starts empty and is replaced by the service figures once the first load succeeds; the
        /// recalculation sends this instance back, so those figures go with it, and always the
        /// member's KimlikPK.
        /// </summary>
        MahsupModel mahsup = new MahsupModel();

        ServiceManager servis = new ServiceManager();
        public MahsupBasvuruEkle()
        {
            InitializeComponent();
            // Not awaited, so the page shows before the figures arrive and the labels fill in
            // later.
            MahsupHesapla();
        }
        async void MahsupHesapla()
        {
            #region Loading
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            #endregion

            // The first request carries only the member key and WinzartId 1; the recalculation
            // sends 2.
            MahsupModel mahsupBasvuru = new MahsupModel
            {
                KimlikPK = loginResult.KimlikPK,

                WinzartId=1
            };
            MobileResult Sonuc = await servis.MahsupProcess(mahsupBasvuru);
            #region Loading

            // The popup is removed before the result is checked, so it closes on the error path
            // too.
            await Navigation.RemovePopupPageAsync(loadingPage);
            #endregion
            if (!Sonuc.Result)
            {
                await DisplayAlert("Hata", Sonuc.Message.ToString(), "Tamam");
                return;
            }
            mahsupBasvuru = JsonConvert.DeserializeObject<MahsupModel>(Sonuc.Data.ToString());

            // If Data deserializes to null, the labels and the stored model stay as they were.
            if (mahsupBasvuru != null)
            {
                mahsup = mahsupBasvuru;
                txtNrbAnapara.Text = string.Format("{0:C}", mahsupBasvuru.PnbMahsupAnapara);
                txtNrbFaiz.Text = string.Format("{0:C}", mahsupBasvuru.PnbMahsupFaiz);
                txtNrbIade.Text = string.Format("{0:C}", mahsupBasvuru.PnbMahsupIadeFaiz);
                txtNrbYeniBorc.Text = string.Format("{0:C}", mahsupBasvuru.PnbMahsupDevir);
            }

        }
        async private void btnMahsupHesapla_Clicked(object sender, EventArgs e)
        {
            #region Loading
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            #endregion
            // Reuses the stored model, so the figures from the first load go out with this
            // request.
            mahsup.WinzartId = 2;
            mahsup.KimlikPK = loginResult.KimlikPK;
            // A null entry falls back to "0"; a stepper value of 3 arrives as "3" and is sent as
            // 3.
            mahsup.PnbTaksit = Convert.ToInt32(NRBTaksitSayisi.Text ?? "0");
            MobileResult Sonuc = await servis.MahsupProcess(mahsup);
            #region Loading

            await Navigation.RemovePopupPageAsync(loadingPage);
            #endregion
            if (!Sonuc.Result)
            {
                await DisplayAlert("Hata", Sonuc.Message.ToString(), "Tamam");
                return;
            }
            MahsupModel MahsupSonuc = JsonConvert.DeserializeObject<MahsupModel>(Sonuc.Data.ToString());

            await Navigation.PushModalAsync(new MahsupBasvuruHesapSonuc(MahsupSonuc));
        }

        void stepRzb_ValueChanged(System.Object sender, Xamarin.Forms.ValueChangedEventArgs e)
        {

        }

        void stepNrb_ValueChanged(System.Object sender, Xamarin.Forms.ValueChangedEventArgs e)
        {
            NRBTaksitSayisi.Text = e.NewValue.ToString();
            // At zero the entry is cleared rather than showing "0", and the click handler then
            // sends 0.
            if (e.NewValue == 0) NRBTaksitSayisi.Text = null;
        }
    }
}
