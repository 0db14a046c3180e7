/*
 * Runs the confirmation flow for a debt application, showing the bank or the other payment layout
 * by `OdemeKanali`. Confirming sends the application with `WinzartId` 2 and, on success, reveals
 * the SMS verification layout. Verifying sends the typed code with `WinzartId` 3 on the object the
 * service returned. Failed verifications are counted, and a result page is shown modally on
 * success or after three failures.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DalsaVio.Model;
using Rg.Plugins.Popup.Extensions;
using Newtonsoft.Json;
using DalsaVio.Provider;
using DalsaVio.Views;

namespace DalsaVio.Views.Borclar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BorcBasvuruOnay : ContentPage
    {
        /// <summary>
        /// Holds the application sent to the service. It is replaced by the service's returned copy
        /// after a successful confirm, so verification sends that copy.
        /// </summary>
        DebtApplyModel _basvuru = new DebtApplyModel();
        ServiceManager servis = new ServiceManager();
        public BorcBasvuruOnay(DebtApplyModel basvuru)
        {
            InitializeComponent();

            this.BindingContext = basvuru;

            _basvuru = basvuru;

            // A value of 0 shows `lytBanka` and any other value shows `lytPlatin`; nothing is
            // hidden here, so the other layout keeps its XAML visibility.
            if (basvuru.OdemeKanali == 0)
            {
                lytBanka.IsVisible = true;
            }

            else
            {
                lytPlatin.IsVisible = true;
            }


        }

        //Borç başvurusunu Onaylayana kadar

        private async void btnOnay_Clicked(object sender, EventArgs e)
        {
            

            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            // The same object later gets `WinzartId` 3 in `btnDogrula_Clicked`, after this call
            // has succeeded.
            _basvuru.WinzartId = 2;

            var Sonuc = await servis.DeptAppyProcess(_basvuru);

            await Navigation.RemovePopupPageAsync(loadingPage);

            if (Sonuc.Result == false)
            {
                await DisplayAlert("Dikkat", Sonuc.Message, "Tamam");

                return;
            }

            else
            {
                // `BindingContext` still points to the constructor's object, so bound fields do
                // not show this returned data.
                _basvuru = JsonConvert.DeserializeObject<DebtApplyModel>(Sonuc.Data.ToString());


                lytDogrula.IsVisible = true;


            }
        }

        /// <summary>
        /// Counts failed verifications on this page instance and is never reset.
        /// </summary>
        int sifre_deneme = 0;

        private async void btnDogrula_Clicked(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(txtSmsSifre.Text))
            {
                await DisplayAlert("Dikkat!", "Lütfen SMS Onay Kodunu Girin..", "Tamam");

            }
            else
            {
                // The typed code goes to the service, which checks it (and its three tries); the
                // app holds no copy of the code to compare with.
                _basvuru.GuvenlikKodu = txtSmsSifre.Text;
                _basvuru.WinzartId = 3;

                LoadingPopupPage loadingPage = new LoadingPopupPage();
                await Navigation.PushPopupAsync(loadingPage);


                var Sonuc = await servis.DeptAppyProcess(_basvuru);

                await Navigation.RemovePopupPageAsync(loadingPage);

                if (Sonuc.Result == false)
                {
                    // On the third failure the count becomes 3, the alert ends with "3 Hatalı
                    // Giriş Yaptınız.", and the cancellation page is pushed.
                    sifre_deneme += 1;

                    await DisplayAlert("Dikkat:", string.Format("{0} {1} Hatalı Giriş Yaptınız.", Sonuc.Message, sifre_deneme), "Tamam");

                    if (sifre_deneme >= 3)
                    {
                        await Navigation.PushModalAsync(new IslemSonuc("Başvuru İptal Edildi.."));
                    }
                }

                else
                {
                    // Başvurunuz oluşturuldu basarılı sayfası göster

                    await Navigation.PushModalAsync(new IslemSonuc(Sonuc.Message.ToString()));

                }

            }

        }

    }
}
