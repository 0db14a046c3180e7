/*
 * Shows a signed-in user's asset accounts, debts and limits on the home page. The constructor
 * reads the stored login session and, when a user is found, starts three service loads; each
 * deserializes its JSON into models, fills a nested view model or a layout's binding context, and
 * writes a currency total to a label. Both view models set Height to 35 per row whenever their
 * list is assigned, so bound lists can size to their contents. Tapping an account opens its detail
 * page, tapping a debt opens the debts page, and cells shade alternate rows by their position in
 * the list.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DalsaVio.Provider;
using Newtonsoft.Json;
using DalsaVio.Model;
using DalsaVio.Helpers;
using System.Linq;
using DalsaVio.Views.Hesaplar;
using DalsaVio.Views.Borclar;

namespace DalsaVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnaSayfaDetail : ContentPage
    {
        /// <summary>
        /// One service client is shared by all three loads.
        /// </summary>
        ServiceManager servis = new ServiceManager();
        HesaplarViewModel HesaplarModel = new HesaplarViewModel();
        BorclarViewModel BorcModel = new BorclarViewModel();

        public AnaSayfaDetail()
    	{
            InitializeComponent();
            // The session holds the logged-in identity as JSON under the "LoginUser" key;
            // deserialization yields null when nothing usable is stored, which skips all loading
            // below.
            var json = Settings.GetSession("LoginUser");
            var Kullanici = JsonConvert.DeserializeObject<Kimlik>(json);
            BindingContext = lstVarliklarim;
            if (Kullanici != null)
            {
                // These async void calls are not awaited; they finish in any order after the
                // constructor returns. Each leaves its part empty when the service gives no data.
                GetFons(Kullanici.KimlikPK);
                GetDebtsSummary(Kullanici.KimlikPK);
                GetLimits(Kullanici.KimlikPK);
                // The view models are bound after the loads start. A load that already finished
                // has set its property, and binding reads current values when the context is
                // assigned; later results arrive through PropertyChanged.
                lstVarliklarim.BindingContext = HesaplarModel;
                lstBorclarim.BindingContext = BorcModel;
            }
            else { return; }
        }

        private async void GetFons(int kimlikpk)
        {
            var fonSonuc = await servis.GetFons(kimlikpk);
            if (!fonSonuc.Result || fonSonuc.Data == null) return;
            // Data is turned back into JSON text with ToString and parsed again as the typed list.
            var hesaplar = JsonConvert.DeserializeObject<List<HesapModel>>(fonSonuc.Data.ToString());
            // Only accounts whose HesapDurumu equals 172 are listed, and the header total sums
            // those same rows.
            HesaplarModel.Hesaplar = hesaplar.Where(w => w.HesapDurumu == 172).ToList();
            // C2 formats with the current culture's currency and two decimals; in en-US, sums of
            // 1000 and 234.5 give "Toplam: $1,234.50".
            lblToplamVarlik.Text = String.Format("Toplam: {0:C2}", HesaplarModel.Hesaplar.Sum(s => s.ToplamAnaPara));
        }

        private async void GetDebtsSummary(int kimlikpk)
        {
            var BorcSonuc = await servis.GetDebtsSummary(kimlikpk);
            if (!BorcSonuc.Result || BorcSonuc.Data == null) return;
            var borclarim = JsonConvert.DeserializeObject<List<HesapModel>>(BorcSonuc.Data.ToString());
            BorcModel.Borclar = borclarim;
            // Unlike the asset list, every returned debt row is shown and summed, with no status
            // filter.
            lblToplamBorc.Text = String.Format("Toplam: {0:C2}", borclarim.Sum(s => s.ToplamAnaPara));
        }

        private async void GetLimits(int kimlikpk)
        {
            var Sonuc = await servis.Limits(kimlikpk);
            if (!Sonuc.Result || Sonuc.Data == null) return;
            var limitlerim = JsonConvert.DeserializeObject<LimitModel>(Sonuc.Data.ToString());
            // The limit fields are read by the layout's own XAML bindings from this model.
            lytLimitler.BindingContext = limitlerim;
        }

        void lstVarliklarim_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = (HesapModel)e.SelectedItem;
            var listview = (ListView)sender;
            // Clearing the selection lets the same row be tapped again; it raises this handler
            // once more with a null item, which the else branch ignores.
            listview.SelectedItem = null;
            if (item != null)
            {
                Navigation.PushAsync(new HesapDetay(item));
            }
            else { return; }
        }

        void lstBorclarim_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Any tap opens the debts page. As above, the selection is cleared so that the same
            // row fires again, and the re-fire with a null item is ignored.
            if (e.SelectedItem == null) return;
            ((ListView)sender).SelectedItem = null;
            Navigation.PushAsync(new Borclar.Borclarim());
        }

        /// <summary>
        /// Holds the asset rows and a derived Height for the asset list.
        /// </summary>
        public class HesaplarViewModel : INotifyPropertyChanged
        {
            int height;
            List<HesapModel> hesaplar;

            public HesaplarViewModel()
            {
                
            }

            public int Height
            {
                get { return height; }
                set
                {
                    height = value;
                    OnPropertyChanged("Height");
                }
            }

            public List<HesapModel> Hesaplar
            {
                get { return hesaplar; }
                set
                {
                    hesaplar = value;
                    // Height follows the row count at 35 each, so 4 accounts give 140; Height is
                    // announced before Hesaplar. The assigned list must not be null, since Count
                    // is read from it.
                    Height = (hesaplar.Count * 35);
                    OnPropertyChanged("Hesaplar");
                }
            }

            public ICommand ChangeListViewSizeCommand { get; }

            public event PropertyChangedEventHandler PropertyChanged;

            void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Same shape as the asset view model, holding the debt rows and their Height.
        /// </summary>
        public class BorclarViewModel : INotifyPropertyChanged
        {
            int height;
            List<HesapModel> borclar;

            public BorclarViewModel()
            {

            }

            public int Height
            {
                get { return height; }
                set
                {
                    height = value;
                    OnPropertyChanged("Height");
                }
            }

            public List<HesapModel> Borclar
            {
                get { return borclar; }
                set
                {
                    borclar = value;
                    // Also 35 per row, so 3 debts give 105; a null list cannot be assigned because
                    // Count is read.
                    Height = (borclar.Count * 35);
                    OnPropertyChanged("Borclar");
                }
            }

            public ICommand ChangeListViewSizeCommand { get; }

            public event PropertyChangedEventHandler PropertyChanged;

            void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        void ViewCell_Appearing(object sender, EventArgs e)
        {
            var viewCell = (ViewCell)sender;
            // Each list shades by the row's own index: the 2nd, 4th, ... rows are grey, however
            // often and in whatever order cells appear.
            var satirlar = (viewCell.Parent as ListView)?.ItemsSource as System.Collections.IList;
            // IndexOf returns -1 for an item not in the source, and -1 % 2 is -1 in C#, so such a
            // cell stays white, as does a cell whose parent is not a ListView.
            var isRowEven = satirlar != null && satirlar.IndexOf(viewCell.BindingContext) % 2 == 1;
            if (isRowEven)
            {
                viewCell.View.BackgroundColor = Color.LightGray;
            }
            else
            {
                viewCell.View.BackgroundColor = Color.White;
            }
        }
    }
}
