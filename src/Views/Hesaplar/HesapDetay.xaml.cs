/*
 * Shows one account's title and start date, then loads its fund detail rows from the service while
 * a loading popup is shown, and binds them to the list. If the service reports failure, its
 * message is shown and the login page is opened modally. Rows are shaded in alternating colors as
 * their cells appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using DalsaVio.Provider;
using DalsaVio.Model;

namespace DalsaVio.Views.Hesaplar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HesapDetay : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Flips on each appearing cell, so the shading follows the order in which cells appear
        /// rather than row position.
        /// </summary>
        bool isRowEven;
        ServiceManager servis = new ServiceManager();
        public HesapDetay(HesapModel hesap)
        {
            BindingContext = lstFonDetay;
            InitializeComponent();
            lblHesapTanim.Text = $"{hesap.HesapTanimAdi} ({hesap.HesapTanimKodu})";
            lblBaslangicTarihi.Text = $"{hesap.BaslangicTarihi:dd/MM/yyyy}";
            // Not awaited, so the constructor returns and the page shows before the rows arrive.
            GetFonsDetail(hesap.HesapPK);
        }
        private async void GetFonsDetail(int hesappk)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage, true);
            MobileResult Sonuc = await servis.GetFonDetail(hesappk);
            // Closed before the result is checked, so both the success and failure paths start
            // without the popup.
            await Navigation.RemovePopupPageAsync(loadingPage, true);
            if (Sonuc.Result)
            {
                List<HesapDetayModel> fondetay = JsonConvert.DeserializeObject<List<HesapDetayModel>>(Sonuc.Data.ToString());
                var count = fondetay.Count();
                for (int i = 0; i < count; i++)
                {
                    // Alacak becomes the net balance: 500 credit and 200 debit show as 300.
                    fondetay[i].Alacak = fondetay[i].Alacak - fondetay[i].Borc;
                }
                lstFonDetay.ItemsSource = fondetay.ToList();
            }
            else
            {
                await DisplayAlert("Dikkat:", Sonuc.Message, "Tamam");
                await Navigation.PushModalAsync(new Login());//login olması lazım
            }
        }
        void ViewCell_Appearing(object sender, System.EventArgs e)
        {
            ViewCell vc = (ViewCell)sender;
            if (vc.View != null)
            {
                if (isRowEven)
                {
                    vc.View.BackgroundColor = Color.LightGray;
                }
                else
                {
                    vc.View.BackgroundColor = Color.Azure;
                }

                isRowEven = !isRowEven;
            }
        }
    }
}
