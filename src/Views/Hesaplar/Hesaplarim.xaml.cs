/*
 * Builds a four-tab account page entirely in code and fills each tab from ServiceManager calls
 * keyed by the KimlikPK of the user stored in the session. The Hesaplar and Para Çek tabs list
 * accounts fetched with GetFons. Para Çek, Aidat and the dues update all use only the rows whose
 * HesapDurumu is 172. A withdrawal sends the chosen fund and typed amount through FonWithdraw,
 * then opens the application page with the returned model. The dues tab keeps the chosen row and
 * its current amount in fields that bound the new value. The payroll tab keeps a month and year in
 * fields; its counter buttons change them and refetch the rows and totals. SekmeleriOlustur must
 * run before every loader, because the loaders write into controls it creates.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalsaVio.Helpers;
using DalsaVio.Model;
using DalsaVio.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio.Views.Hesaplar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Hesaplarim : TabbedPage
    {
        /// <summary>
        /// Payroll month, kept between 1 and 12 by the month buttons and sent zero-padded inside
        /// the period string.
        /// </summary>
        Int32 bordronunAyi;
        /// <summary>
        /// Payroll year; the year buttons change it by one with no bound, so it can move past the
        /// range the year field warns about.
        /// </summary>
        Int32 bordronunYili;
        /// <summary>
        /// Current dues of the selected row, used as the lower limit of a new amount; reset to 0
        /// when the selection is cleared.
        /// </summary>
        double sonAidatTutari;
        /// <summary>
        /// Row chosen in the dues list; its HesapPK identifies the account in FonUpdate. Null until
        /// a row is chosen and again after the selection is cleared.
        /// </summary>
        HesapModel seciliAidat;
        /// <summary>
        /// Fund chosen on the withdrawal tab; it keeps the last non-null choice and is sent as is
        /// in the withdrawal request, null if nothing was chosen.
        /// </summary>
        HesapModel seciliFon;
        ServiceManager servis = new ServiceManager();
        /// <summary>
        /// Read during field initialization, before the constructor body, so the session entry
        /// "LoginUser" must already hold a serialized Kimlik when the page is created; every
        /// service call here uses its KimlikPK.
        /// </summary>
        Kimlik loginResult = JsonConvert.DeserializeObject<Kimlik>(Settings.GetSession("LoginUser"));

        /// <summary>
        /// All controls below are created by SekmeleriOlustur rather than by XAML, so they are null
        /// until it has run.
        /// </summary>
        ListView lstVarliklarim;
        Label msgFon;
        ListView lstFonlarim;
        StackLayout lyKaydet;
        EntryCell txtSecilenFon;
        EntryCell txtTalepTutari;
        Button btnTelep;
        ListView lstAidatGuncelle;
        Label txtGuncellenecekFon;
        Entry txtaidattutari;
        Button btnAidatGuncelle;
        Label lblBordroDonem;
        Entry lblBordroAy;
        Button btnArttirAy;
        Button btnEksiltAy;
        Entry lblBordroYil;
        Button btnArttirYil;
        Button btnEksiltYil;
        ListView lstBordro;
        Label lblAciklama;
        Label lblToplamBorc;
        Label lblToplamTahsilat;
        Label lblToplamKalan;

        public Hesaplarim()
        {
            InitializeComponent();
            // Tabs are added in a fixed order (Hesaplar, Para Çek, Aidat, Kesintiler), which gives
            // the indexes 0 to 3 that the constructor relies on.
            SekmeleriOlustur();
            // VarliklariYukle has an empty body; the asset list is filled at the end of
            // FonlariYukle instead.
            VarliklariYukle();
            // FonlariYukle is async void, so the constructor continues at its first await without
            // waiting for the service.
            FonlariYukle();
            // Selecting "Para Çek" happens after SekmeleriOlustur has added all four tabs and
            // after the fund list is loaded, so the page opens on withdrawal.
            this.CurrentPage = this.Children[1];
            // Year and month must be set before BordroGetir, because BordroSatirlariGetir sends
            // these fields; left at zero the request would carry month 0 and year 0.
            bordronunYili = DateTime.Now.Year;
            bordronunAyi = DateTime.Now.Month;
            // Assigning Text raises the TextChanged handlers, so the month and year are validated
            // here as well as on each button press.
            lblBordroAy.Text = bordronunAyi.ToString();
            lblBordroYil.Text = bordronunYili.ToString();
            // BordroGetir and AidatGuncelleGetir are async void too; their requests run alongside
            // the fund request started above.
            BordroGetir();
            AidatGuncelleGetir();
        }

        private void SekmeleriOlustur()
        {
            Title = "Fon İşlemleri";
            FlexLayout.SetAlignSelf(this, FlexAlignSelf.Center);

            // Hesaplar
            var hesaplarSayfasi = new ContentPage { Title = "Hesaplar" };
            var hesaplarYigini = new StackLayout { Margin = new Thickness(5) };
            hesaplarYigini.Children.Add(BaslikCercevesiOlustur(":: Varlıklarım"));
            // Tapping an asset opens its detail page through OnItemSelected.
            lstVarliklarim = new ListView();
            lstVarliklarim.ItemSelected += OnItemSelected;
            var varlikSablonu = new BalanceRowTemplate { root = this };
            var varlikTemplate = new DataTemplate(varlikSablonu.LoadDataTemplate);
            // The row template gets this page as root and an array holding the template, the list,
            // its layout, the tab page and this page, in that order.
            varlikSablonu.parentValues = new object[] { varlikTemplate, lstVarliklarim, hesaplarYigini, hesaplarSayfasi, this };
            lstVarliklarim.ItemTemplate = varlikTemplate;
            hesaplarYigini.Children.Add(lstVarliklarim);
            hesaplarSayfasi.Content = hesaplarYigini;
            // The order of Children.Add calls fixes each tab's index in Children.
            Children.Add(hesaplarSayfasi);

            // Para Çek
            var paraCekSayfasi = new ContentPage { Title = "Para Çek" };
            var paraCekYigini = new StackLayout { Margin = new Thickness(5) };
            paraCekYigini.Children.Add(BaslikCercevesiOlustur(":: Fondan Para Çekme"));
            // Hidden until FonlariYukle finds no fund with status 172.
            msgFon = new Label
            {
                Text = "Listelenecek Yatırım Fonu Bulunamadı.",
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            paraCekYigini.Children.Add(msgFon);
            // StartAndExpand lets the list take the free height above the request form.
            lstFonlarim = new ListView { VerticalOptions = LayoutOptions.StartAndExpand };
            lstFonlarim.ItemSelected += lstFonlarim_ItemSelected;
            var fonSablonu = new BalanceRowTemplate { root = this };
            var fonTemplate = new DataTemplate(fonSablonu.LoadDataTemplate);
            fonSablonu.parentValues = new object[] { fonTemplate, lstFonlarim, paraCekYigini, paraCekSayfasi, this };
            lstFonlarim.ItemTemplate = fonTemplate;
            paraCekYigini.Children.Add(lstFonlarim);

            lyKaydet = new StackLayout();
            // Disabled, so the fund name can only come from a selection in lstFonlarim.
            txtSecilenFon = new EntryCell
            {
                IsEnabled = false,
                Label = "Seçilen Fon :"
            };
            // The numeric keyboard limits typing but not content; FonTalepOlustur still parses the
            // text and uses 0 when parsing fails.
            txtTalepTutari = new EntryCell
            {
                Keyboard = Keyboard.Numeric,
                Label = "Talep Tutarı :",
                HorizontalTextAlignment = TextAlignment.End
            };
            btnTelep = new Button { Text = "Gönder" };
            btnTelep.Clicked += btnTelep_Clicked;
            var talepBolumu = new TableSection();
            talepBolumu.Add(txtSecilenFon);
            talepBolumu.Add(txtTalepTutari);
            talepBolumu.Add(new ViewCell { View = btnTelep });
            var talepTablosu = new TableView
            {
                Intent = TableIntent.Form,
                Root = new TableRoot { talepBolumu }
            };
            lyKaydet.Children.Add(new Frame
            {
                CornerRadius = 5,
                Padding = new Thickness(5),
                Margin = new Thickness(2),
                Content = talepTablosu
            });
            paraCekYigini.Children.Add(lyKaydet);
            paraCekSayfasi.Content = paraCekYigini;
            Children.Add(paraCekSayfasi);

            // Aidat
            var aidatSayfasi = new ContentPage { Title = "Aidat" };
            var aidatYigini = new StackLayout { Margin = new Thickness(5) };
            aidatYigini.Children.Add(BaslikCercevesiOlustur(":: Aidat Güncelle"));
            var aidatListeYigini = new StackLayout();
            // HasUnevenRows lets each dues row size to its template content instead of a fixed row
            // height.
            lstAidatGuncelle = new ListView { HasUnevenRows = true };
            lstAidatGuncelle.ItemSelected += lstAidatGuncelle_ItemSelected;
            var aidatSablonu = new AccountRowTemplate { root = this };
            var aidatTemplate = new DataTemplate(aidatSablonu.LoadDataTemplate);
            // This array has six entries, one more than the other templates, because the list sits
            // in the extra inner layout aidatListeYigini.
            aidatSablonu.parentValues = new object[] { aidatTemplate, lstAidatGuncelle, aidatListeYigini, aidatYigini, aidatSayfasi, this };
            lstAidatGuncelle.ItemTemplate = aidatTemplate;
            aidatListeYigini.Children.Add(lstAidatGuncelle);
            aidatYigini.Children.Add(aidatListeYigini);

            var seciliFonSatiri = new StackLayout { Orientation = StackOrientation.Horizontal };
            seciliFonSatiri.Children.Add(new Label
            {
                Text = "Seçilen Fon :",
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            });
            txtGuncellenecekFon = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            seciliFonSatiri.Children.Add(txtGuncellenecekFon);

            var aidatTutariSatiri = new StackLayout { Orientation = StackOrientation.Horizontal };
            aidatTutariSatiri.Children.Add(new Label
            {
                Text = "Aidat Tutarı :",
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            });
            // Filled with the selected row's current dues when a row is picked, so the user edits
            // from the existing amount.
            txtaidattutari = new Entry
            {
                Keyboard = Keyboard.Numeric,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            aidatTutariSatiri.Children.Add(txtaidattutari);

            var guncelleSatiri = new StackLayout();
            btnAidatGuncelle = new Button { Text = "Güncelle" };
            btnAidatGuncelle.Clicked += btnAidatGuncelle_Clicked;
            guncelleSatiri.Children.Add(btnAidatGuncelle);

            var aidatFormu = new StackLayout();
            aidatFormu.Children.Add(seciliFonSatiri);
            aidatFormu.Children.Add(aidatTutariSatiri);
            aidatFormu.Children.Add(guncelleSatiri);
            // EndAndExpand pushes the dues form to the bottom of the tab, below the list.
            var aidatAltYigin = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
            aidatAltYigin.Children.Add(new Frame
            {
                CornerRadius = 5,
                Padding = new Thickness(5),
                Margin = new Thickness(2),
                BackgroundColor = Color.LightGray,
                Content = aidatFormu
            });
            aidatYigini.Children.Add(aidatAltYigin);
            aidatSayfasi.Content = aidatYigini;
            Children.Add(aidatSayfasi);

            // Kesintiler
            var kesintilerSayfasi = new ContentPage { Title = "Kesintiler" };
            var kesintilerYigini = new StackLayout();
            var donemYigini = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            var donemBaslikYigini = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            lblBordroDonem = new Label
            {
                Text = "Bordro Dönemi : ",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            };
            donemBaslikYigini.Children.Add(lblBordroDonem);
            donemYigini.Children.Add(donemBaslikYigini);

            var aySatiri = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0)
            };
            aySatiri.Children.Add(new Label
            {
                Text = "Ay :",
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 200,
                VerticalOptions = LayoutOptions.Center
            });
            // Disabled, so the month only changes through the counter buttons and the constructor.
            lblBordroAy = new Entry
            {
                Margin = new Thickness(0),
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.Start,
                Keyboard = Keyboard.Numeric,
                VerticalOptions = LayoutOptions.Center,
                IsEnabled = false,
                HorizontalTextAlignment = TextAlignment.End
            };
            lblBordroAy.TextChanged += lblBordroAy_TextChanged;
            aySatiri.Children.Add(lblBordroAy);
            // The counter buttons carry no Text; which one increments or decrements is decided
            // only by the Clicked handler attached after each.
            btnArttirAy = SayacButonuOlustur();
            btnArttirAy.Clicked += btnArttirAy_Clicked;
            aySatiri.Children.Add(btnArttirAy);
            btnEksiltAy = SayacButonuOlustur();
            btnEksiltAy.Clicked += btnEksiltAy_Clicked;
            aySatiri.Children.Add(btnEksiltAy);
            donemYigini.Children.Add(aySatiri);

            var yilSatiri = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0)
            };
            yilSatiri.Children.Add(new Label
            {
                Text = "Yıl :",
                Margin = new Thickness(0),
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            });
            lblBordroYil = new Entry
            {
                Margin = new Thickness(0),
                WidthRequest = 100,
                Keyboard = Keyboard.Numeric,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.End,
                IsEnabled = false
            };
            lblBordroYil.TextChanged += lblBordroYil_TextChanged;
            yilSatiri.Children.Add(lblBordroYil);
            btnArttirYil = SayacButonuOlustur();
            btnArttirYil.Clicked += btnArttirYil_Clicked;
            yilSatiri.Children.Add(btnArttirYil);
            btnEksiltYil = SayacButonuOlustur();
            btnEksiltYil.Clicked += btnEksiltYil_Clicked;
            yilSatiri.Children.Add(btnEksiltYil);
            donemYigini.Children.Add(yilSatiri);

            kesintilerYigini.Children.Add(new Frame
            {
                CornerRadius = 5,
                HasShadow = true,
                Padding = new Thickness(5),
                Margin = new Thickness(5),
                Content = donemYigini
            });

            // Rows come from BordroGetir for the period held in bordronunYili and bordronunAyi.
            lstBordro = new ListView();
            var bordroSablonu = new BordroSablonu { root = this };
            var bordroTemplate = new DataTemplate(bordroSablonu.LoadDataTemplate);
            bordroSablonu.parentValues = new object[] { bordroTemplate, lstBordro, kesintilerYigini, kesintilerSayfasi, this };
            lstBordro.ItemTemplate = bordroTemplate;
            kesintilerYigini.Children.Add(lstBordro);

            kesintilerYigini.Children.Add(new BoxView
            {
                BackgroundColor = Color.Gray,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            var toplamlarYigini = new StackLayout { Margin = new Thickness(1, 0, 1, 10) };
            var toplamlarTablosu = new Grid();
            // Star widths 5:2:2:2 give the description column 5/11 of the width and each of the
            // three total columns 2/11.
            toplamlarTablosu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            toplamlarTablosu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            toplamlarTablosu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            toplamlarTablosu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            toplamlarTablosu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Passing null leaves Text unset, so the description cell starts empty while the
            // totals start at "0".
            lblAciklama = ToplamEtiketiOlustur(null, TextAlignment.Start);
            var aciklamaHucresi = new StackLayout();
            aciklamaHucresi.Children.Add(lblAciklama);
            Grid.SetColumn(aciklamaHucresi, 0);
            toplamlarTablosu.Children.Add(aciklamaHucresi);

            lblToplamBorc = ToplamEtiketiOlustur("0", TextAlignment.End);
            var borcHucresi = new StackLayout();
            borcHucresi.Children.Add(lblToplamBorc);
            Grid.SetColumn(borcHucresi, 1);
            toplamlarTablosu.Children.Add(borcHucresi);

            lblToplamTahsilat = ToplamEtiketiOlustur("0", TextAlignment.End);
            var tahsilatHucresi = new StackLayout { HorizontalOptions = LayoutOptions.End };
            tahsilatHucresi.Children.Add(lblToplamTahsilat);
            Grid.SetColumn(tahsilatHucresi, 2);
            toplamlarTablosu.Children.Add(tahsilatHucresi);

            lblToplamKalan = ToplamEtiketiOlustur("0", TextAlignment.End);
            var kalanHucresi = new StackLayout { HorizontalOptions = LayoutOptions.End };
            kalanHucresi.Children.Add(lblToplamKalan);
            Grid.SetColumn(kalanHucresi, 3);
            toplamlarTablosu.Children.Add(kalanHucresi);

            toplamlarYigini.Children.Add(toplamlarTablosu);
            kesintilerYigini.Children.Add(toplamlarYigini);
            kesintilerSayfasi.Content = kesintilerYigini;
            Children.Add(kesintilerSayfasi);
        }

        /// <summary>
        /// Returns a rounded, shadowed frame holding a white, medium-sized label with the given
        /// title; used as the header of three tabs.
        /// </summary>
        Frame BaslikCercevesiOlustur(string baslik)
        {
            return new Frame
            {
                CornerRadius = 5,
                BackgroundColor = Color.FromRgb(27, 189, 200),
                HasShadow = true,
                Padding = new Thickness(5),
                Content = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = Color.White,
                    Text = baslik,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                }
            };
        }

        /// <summary>
        /// Returns a 40 by 40 button, left-aligned and vertically centred, used for the month and
        /// year counters.
        /// </summary>
        Button SayacButonuOlustur()
        {
            return new Button
            {
                Margin = new Thickness(0),
                HeightRequest = 40,
                WidthRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
        }

        /// <summary>
        /// Returns a bold micro-sized label with the given alignment; a null text leaves Text
        /// unset.
        /// </summary>
        Label ToplamEtiketiOlustur(string metin, TextAlignment hizalama)
        {
            var etiket = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = hizalama
            };
            if (metin != null)
                etiket.Text = metin;
            return etiket;
        }

        void VarliklariYukle()
        {
        }

        /// <summary>
        /// Opens HesapDetay for the tapped asset row.
        /// </summary>
        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The item is taken from the event args first, because clearing the selection on the
            // next line raises ItemSelected again.
            var item = (HesapModel)e.SelectedItem;
            ((ListView)sender).SelectedItem = null;
            // The re-entry caused by clearing the selection arrives with a null item and is
            // skipped here; clearing lets the same row be tapped again.
            if (item != null)
                Navigation.PushAsync(new HesapDetay(item));
        }

        private void lstFonlarim_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A cleared selection is ignored, so seciliFon and the shown name keep the last chosen
            // fund.
            if (e.SelectedItem == null)
                return;
            seciliFon = (HesapModel)e.SelectedItem;
            txtSecilenFon.Text = seciliFon.HesapTanimAdi;
        }

        async void AidatGuncelleGetir()
        {
            // Replacing ItemsSource can clear the list's selection, which
            // lstAidatGuncelle_ItemSelected answers by dropping seciliAidat.
            lstAidatGuncelle.ItemsSource = await AidatGuncelleList();
        }

        /// <summary>
        /// Fills the withdrawal list, toggles the empty-list message, then fills the asset list.
        /// </summary>
        async void FonlariYukle()
        {
            msgFon.IsVisible = false;
            // Each FonlarimGetir call goes through VarliklarimGetir, so the count check below
            // fetches the list from the service again.
            lstFonlarim.ItemsSource = await FonlarimGetir();
            // An empty result (including a failed request, which yields an empty list) shows
            // msgFon.
            if ((await FonlarimGetir()).Count == 0)
                msgFon.IsVisible = true;
            else
                msgFon.IsVisible = false;
            // The asset list gets every account returned by GetFons, without the status filter.
            lstVarliklarim.ItemsSource = await VarliklarimGetir();
        }

        public async Task<List<HesapModel>> VarliklarimGetir()
        {
            // GetFons returns a MobileResult; on success its Data is expected to hold a JSON array
            // of HesapModel.
            var Sonuc = await servis.GetFons(loginResult.KimlikPK);
            // A result with Result false gives an empty list, so callers never receive null from a
            // failed request.
            return Sonuc.Result ? JsonConvert.DeserializeObject<List<HesapModel>>(Sonuc.Data.ToString()) : new List<HesapModel>();
        }

        /// <summary>
        /// The active funds (status 172), which money can be withdrawn from and whose dues can be
        /// changed.
        /// </summary>
        public async Task<List<HesapModel>> FonlarimGetir()
        {
            // Filters the full list fetched by VarliklarimGetir; nothing is cached between calls.
            return (await VarliklarimGetir()).Where(w => w.HesapDurumu == 172).ToList();
        }

        /// <summary>
        /// The dues list shows the same filtered funds as the withdrawal list.
        /// </summary>
        Task<List<HesapModel>> AidatGuncelleList() => FonlarimGetir();

        /// <summary>
        /// First step of a withdrawal from the chosen fund; the service answers with the
        /// application (bank, amount in words, payment date) that FondanParaCekmeBasvuru shows.
        /// </summary>
        Task<MobileResult> FonTalepOlustur()
        {
            // A text that does not parse leaves tutar at 0, and that 0 is still sent.
            decimal.TryParse(txtTalepTutari.Text, out decimal tutar);
            // The request carries the user's KimlikPK, the whole selected HesapModel and the
            // parsed amount; WinzartId is fixed at 1.
            return servis.FonWithdraw(new WithdrawModel { KimlikFk = loginResult.KimlikPK, Hesap = seciliFon, Amount = tutar, WinzartId = 1 });
        }

        private async void btnTelep_Clicked(object sender, EventArgs e)
        {
            // The request uses whatever fund and amount are in place at the moment of the tap.
            var sonuc = await FonTalepOlustur();
            // On success the confirmation is awaited before navigating, so the application page
            // opens after the alert is dismissed.
            if (sonuc.Result)
            {
                await DisplayAlert("Bilgilendirme", "Fon Talebiniz Kaydedilmiştir..", "Tamam");
                // The service's Data is deserialized into a WithdrawModel and handed to the
                // application page.
                await Navigation.PushAsync(new FondanParaCekmeBasvuru(JsonConvert.DeserializeObject<WithdrawModel>(sonuc.Data.ToString())));
            }
            else
            {
                // On failure only the alert is shown and the form keeps its values.
                DisplayAlert("Bilgilendirme", "Talebinizde Bir Sorun Oluştu..", "Tamam");
            }
        }

        /// <summary>
        /// Raises the month up to 12; at 12 it stays 12 but the payroll is still fetched again.
        /// </summary>
        private void btnArttirAy_Clicked(object sender, EventArgs e)
        {
            if (bordronunAyi < 12)
            {
                ++bordronunAyi;
                lblBordroAy.Text = bordronunAyi.ToString();
            }
            // Called on every press, even when the month did not change.
            BordroGetir();
        }

        private void btnEksiltAy_Clicked(object sender, EventArgs e)
        {
            if (bordronunAyi > 1)
            {
                --bordronunAyi;
                lblBordroAy.Text = bordronunAyi.ToString();
            }
            BordroGetir();

        }

        /// <summary>
        /// No bound is applied here; a year outside 2019 to 2050 only triggers the warning from
        /// lblBordroYil_TextChanged and is still requested.
        /// </summary>
        private void btnArttirYil_Clicked(object sender, EventArgs e)
        {
            ++bordronunYili;
            lblBordroYil.Text = bordronunYili.ToString();
            BordroGetir();
        }

        private void btnEksiltYil_Clicked(object sender, EventArgs e)
        {
            --bordronunYili;
            lblBordroYil.Text = bordronunYili.ToString();
            BordroGetir();
        }
        /// <summary>
        /// Shows the payroll rows of the chosen period and their totals.
        /// </summary>
        async void BordroGetir()
        {
            // The list and all three totals come from the same fetched rows.
            List<BordroModel> bordro = await BordroSatirlariGetir();
            lstBordro.ItemsSource = bordro;
            // For an empty list each Sum is zero, so the labels show "0" as at start-up.
            lblToplamBorc.Text = bordro.Sum(s => s.ToplamTahakkuk).ToString();
            lblToplamTahsilat.Text = bordro.Sum(s => s.TahsilatToplam).ToString();
            lblToplamKalan.Text = bordro.Sum(s => s.Kalan).ToString();
        }

        public async Task<List<BordroModel>> BordroSatirlariGetir()
        {
            // The period is the year followed by the month padded to two digits: month 3 gives the
            // year followed by "03", month 11 the year followed by "11".
            var Sonuc = await servis.GetBordro(loginResult.KimlikPK, $"{bordronunYili}{bordronunAyi:00}");
            return Sonuc.Result ? JsonConvert.DeserializeObject<List<BordroModel>>(Sonuc.Data.ToString()) : new List<BordroModel>();
        }

        private async void btnAidatGuncelle_Clicked(object sender, EventArgs e)
        {
            // A value that fails to parse leaves aidatTutar at 0 and leads to the digits-only
            // warning.
            double aidatTutar = 0;
            bool isDouble = double.TryParse(txtaidattutari.Text, out aidatTutar);
            if (isDouble)
            {
                // The new dues must be at least the amount held for the selected row and at most
                // 1000. Example: if the current dues are 150, any value from 150 to 1000 is
                // accepted and 120 is refused. With no row selected, seciliAidat is null and any
                // amount is refused.
                if (seciliAidat != null && sonAidatTutari <= aidatTutar && aidatTutar <= 1000)
                {
                    // Only HesapPK and the new AylikOdemeTutari are set on the model sent to
                    // FonUpdate; the double is converted to decimal for it.
                    var sonuc = await servis.FonUpdate(new HesapModel { HesapPK = seciliAidat.HesapPK, AylikOdemeTutari = (decimal)aidatTutar });
                    if (sonuc.Result)
                    {
                        // The local item and its lower limit are updated before the list is
                        // refetched, so the in-memory selection agrees with the stored value.
                        seciliAidat.AylikOdemeTutari = (decimal)aidatTutar;
                        sonAidatTutari = aidatTutar;
                        // The refetch is not awaited, so the confirmation appears while the dues
                        // list is still reloading.
                        AidatGuncelleGetir();
                        DisplayAlert("Uyarı", aidatTutar + " TL aidat tutarın olarak güncellendi.", "Tamam");
                    }
                    else
                    {
                        DisplayAlert("Uyarı", "Güncelleme yapılırken bir hata oluştu.", "Tamam");
                    }
                }
                else
                {
                    DisplayAlert("Uyarı", "Aidat tutarınız alt ve üst limite uygun değildir.", "Tamam");
                }
            }
            else
            {
                DisplayAlert("Uyarı", "Güncellenmek istenilen aidat tutarınız rakam olarak girilmelidir.", "Tamam");
            }
        }


        private void lstAidatGuncelle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // After the list is refreshed the selection may become null; the else branch then
                // resets the lower limit to 0 and drops the selected row with it.
                sonAidatTutari = (double)(e.SelectedItem as HesapModel).AylikOdemeTutari;
                seciliAidat = (e.SelectedItem as HesapModel);
                txtGuncellenecekFon.Text = seciliAidat.HesapTanimAdi;
                // Shows the current amount so that re-entering it unchanged meets the lower limit
                // exactly.
                txtaidattutari.Text = seciliAidat.AylikOdemeTutari.ToString();
            }
            else
            {
                sonAidatTutari = 0;
                seciliAidat = null;
                (sender as ListView).SelectedItem = null;
            }
        }

        /// <summary>
        /// Fires whenever the month text changes; it only warns and does not change bordronunAyi or
        /// stop the fetch.
        /// </summary>
        private void lblBordroAy_TextChanged(object sender, TextChangedEventArgs e)
        {
            Int32 ayDegeri;
            // Int32.TryParse fails on empty or non-numeric text, which leads to the digits-only
            // warning.
            bool isInt = Int32.TryParse((sender as Entry).Text, out ayDegeri);
            if (isInt)
            {
                // Months outside 1 to 12 get a warning; the counter buttons keep the value inside
                // this range.
                if (ayDegeri < 1 || ayDegeri > 12)
                {
                    DisplayAlert("Uyarı", "Görüntülenmek istenilen maaş bordronuz için (1 - 12) arasında sayı girmelisiniz.", "Tamam");
                }
            }
            else
            {
                DisplayAlert("Uyarı", "Maaş bordronuzun ay ifadesi rakam olarak ifade edilmelidir.", "Tamam");
            }
        }

        /// <summary>
        /// Fires whenever the year text changes; like the month check it only warns and leaves
        /// bordronunYili unchanged.
        /// </summary>
        private void lblBordroYil_TextChanged(object sender, TextChangedEventArgs e)
        {
            Int32 yilDegeri;
            bool isInt = Int32.TryParse((sender as Entry).Text, out yilDegeri);
            if (isInt)
            {
                // Years from 2019 through 2050 pass silently; a year outside them shows the range
                // warning but is still used for the request.
                if (yilDegeri < 2019 || yilDegeri > 2050)
                {
                    DisplayAlert("Uyarı", "Görüntülemek istediğiniz maaş bordrun için 2019 ve 2050 yılı arasındaki değerler geçerlidir.", "Tamam");
                }
            }
            else
            {
                DisplayAlert("Uyarı", "Maaş bordronuzun yıl ifadesi rakam olarak ifade edilmelidir.", "Tamam");
            }
        }
    }
}
