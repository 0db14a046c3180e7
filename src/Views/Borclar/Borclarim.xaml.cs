/*
 * Shows the signed-in user's debts, debt requests and payment plan on a tabbed page, loading them
 * one after another behind a loading popup as soon as the page is built. The user comes from the
 * "LoginUser" session JSON, and its KimlikPK keys every service call. Each loader shows the server
 * message and opens Login modally on failure, then returns false, which skips the remaining loads.
 * Debts are cached as raw JSON in the "Borclar" session entry, so once cached the active/all
 * buttons only refilter that text. Deleting a request goes through the service and then reloads
 * the request list.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalsaVio.Helpers;
using DalsaVio.Model;
using DalsaVio.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio.Views.Borclar
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Borclarim : TabbedPage
	{
        ServiceManager servis = new ServiceManager();
        /// <summary>
        /// Deserialized once when the page is created; every loader and delete handler reads
        /// KimlikPK from this object.
        /// </summary>
        Kimlik loginResult = JsonConvert.DeserializeObject<Kimlik>(Settings.GetSession("LoginUser"));
        /// <summary>
        /// Last non-null selection from the mahsup list, read by btnMahsupTalepSil_Clicked and
        /// cleared only after a successful delete there.
        /// </summary>
        KimlikBorcBasvuruModel seciliMahsup;
        public Borclarim()
        {
            InitializeComponent();

            // Not awaited, because a constructor cannot await; the page shows while the lists fill
            // in.
            DataGetir();

            // Tapping imgButton opens the same PopUpMenu as btnEkle_Clicked.
            imgButton.GestureRecognizers.Add(new TapGestureRecognizer((view, obj) =>
            {
                OnTap(view, obj);
            }));
        }
        async void OnTap(View arg1, Object arg2) 
        {
            await Navigation.PushPopupAsync(new PopUpMenu(), true);
        }
        /// <summary>
        /// Runs the loads in a fixed order: active debts, then requests, then the plan. A false
        /// result stops the chain, and every exit path removes the popup pushed here.
        /// </summary>
        private async void DataGetir()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            if (await GetDebits(loginResult.KimlikPK, false) == false)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                return;
            }
            if (await GetBorcTaleplerim(loginResult.KimlikPK) == false)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                return;
            }
            if (await GetPlan(loginResult.KimlikPK) == false)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                return;
            }
            await Navigation.RemovePopupPageAsync(loadingPage);
        }
        /// <summary>
        /// The Data payload is turned back into a string and parsed as a request list; if parsing
        /// yields null, the previous ItemsSource stays in place.
        /// </summary>
        private async Task<bool> GetBorcTaleplerim(int kimlikpk)
        {
            MobileResult Sonuc = await servis.DebtRequests(kimlikpk);
            if (Sonuc.Result == true)
            {
                List<KimlikBorcBasvuruModel> taleplerim = JsonConvert.DeserializeObject<List<KimlikBorcBasvuruModel>>(Sonuc.Data.ToString());
                if (taleplerim != null) lstBorcTaleplerim.ItemsSource = taleplerim.ToList();
            }
            else
            {
                await DisplayAlert("Dikkat:", Sonuc.Message, "Tamam");
                await Navigation.PushModalAsync(new Login());
                return false;

            }
            return true;
        }
        /// <summary>
        /// Shows its own loading popup around the service call only. The popup is removed before
        /// the result is checked, so the alert and the Login page open without it.
        /// </summary>
        private async Task<bool> GetPlan(int kimlikpk)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            MobileResult Sonuc = await servis.GetPaymentPlan(kimlikpk);
            await Navigation.RemovePopupPageAsync(loadingPage);
            if (Sonuc.Result == true)
            {
                List<PaymentPlanModel> plan = JsonConvert.DeserializeObject<List<PaymentPlanModel>>(Sonuc.Data.ToString());
                if (plan != null) lstOdemePlani.ItemsSource = plan.ToList();
            }
            else
            {
                await DisplayAlert("Dikkat:", Sonuc.Message, "Tamam");
                await Navigation.PushModalAsync(new Login());
                return false;

            }
            return true;
        }

        /// <summary>
        /// Returns false only when the cache is empty and the service call fails. The service is
        /// always asked with true and its whole reply is cached, so the all flag only chooses the
        /// view locally.
        /// </summary>
        private async Task<bool> GetDebits(int kimlikpk, bool all)
        {
            string strBorclar = Settings.GetSession("Borclar");
            if (string.IsNullOrEmpty(strBorclar))
            {
                MobileResult Sonuc = await servis.GetDebts(kimlikpk, true);
                if (Sonuc.Result == true)
                {
                    Settings.SetSession("Borclar", Sonuc.Data.ToString());
                    strBorclar = Sonuc.Data.ToString();
                }
                else
                {
                    await DisplayAlert("Dikkat:", Sonuc.Message, "Tamam");
                    await Navigation.PushModalAsync(new Login());
                    return false;
                }
            }
            var borclar = JsonConvert.DeserializeObject<List<HesapModel>>(strBorclar);
            if (all == true)
            {
                // All rows, newest BaslangicTarihi first; rows with the same date are ordered by
                // the larger Bakiye.
                lstBorclarim.ItemsSource = borclar.OrderByDescending(o => o.BaslangicTarihi).ThenByDescending(o => o.Bakiye).ToList();
            }
            else
            {
                // Keeps rows with something still owed, e.g. KalanAnaPara 0 and KalanFaiz 12.5
                // gives 12.5 and stays, while 0 + 0 is dropped.
                lstBorclarim.ItemsSource = borclar.Where(w => (w.KalanAnaPara + w.KalanFaiz) > 0).ToList();
            }
            return true;
        }

        /// <summary>
        /// Rows with a Bakiye of exactly 0 turn light grey. Every other row is set back to white
        /// explicitly, so each row gets a colour from its own data.
        /// </summary>
        private void ViewCell_Appearing(object sender, EventArgs e)
        {
            var cell = (ViewCell)sender;
            var hesap = (HesapModel)cell.BindingContext;
            if (hesap != null)
            {
                if (hesap.Bakiye == 0)
                {
                    cell.View.BackgroundColor = Color.LightGray;
                }
                else
                {
                    cell.View.BackgroundColor = Color.White;
                }
            }
        }

        /// <summary>
        /// The bool from GetDebits is not checked here, so the button colours switch to this filter
        /// even when loading fails.
        /// </summary>
        private async void btnAktifBorclar_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            await GetDebits(loginResult.KimlikPK, false);
            await Navigation.RemovePopupPageAsync(loadingPage);
            btnAktifBorclar.BackgroundColor = Constants.RecordSelectColor;
            btnTumBorclar.BackgroundColor = Color.White;
        }

        /// <summary>
        /// Same flow as the active button, but with the unfiltered, sorted view.
        /// </summary>
        private async void btnTumBorclar_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            await GetDebits(loginResult.KimlikPK, true);
            await Navigation.RemovePopupPageAsync(loadingPage);
            btnTumBorclar.BackgroundColor = Constants.RecordSelectColor;
            btnAktifBorclar.BackgroundColor = Color.White;
        }

        /// <summary>
        /// The chosen request is parked on the delete button's CommandParameter, where
        /// btnBorcTalepSil_Clicked reads it back. A null selection keeps the earlier choice.
        /// </summary>
        private void lstBorcTaleplerim_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var secili = (KimlikBorcBasvuruModel)e.SelectedItem;
            if (secili != null) btnBorcTalepSil.CommandParameter = secili;
        }

        /// <summary>
        /// Pushed without awaiting; nothing from the form is read back here.
        /// </summary>
        private void btnBorcTalepEkle_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BorcBasvuruEkle());
        }

        /// <summary>
        /// Confirms using the request's TalepTarihi, deletes behind a loading popup, and shows the
        /// server message whether the delete succeeded or not.
        /// </summary>
        private async void btnBorcTalepSil_Clicked(object sender, EventArgs e)
        {
            var secSil = (KimlikBorcBasvuruModel)btnBorcTalepSil.CommandParameter;
            if (secSil == null)
            {
                await DisplayAlert("Hata :", "Silmek için En Az Bir Kayıt Seçmelisiniz.", "Tamam");
                return;
            }
            var mesajSonuc = await DisplayAlert("Dikkat", secSil.TalepTarihi.ToString() + " Tarihli Talebiniz Silinecek", "Tamam", "İptal");
            if (mesajSonuc)
            {
                LoadingPopupPage loadingPage = new LoadingPopupPage();
                await Navigation.PushPopupAsync(loadingPage);
                var Sonuc = await servis.DeleteDebtApply(secSil.KimlikBorcBasvuruPK);
                await Navigation.RemovePopupPageAsync(loadingPage);
                await DisplayAlert("Hata", Sonuc.Message, "Tamam");
                
                // Reloads the request list after the delete so the removed item disappears; a
                // failure there sends the user to Login. A deleted row is no longer selected.
                if (Sonuc.Result) btnBorcTalepSil.CommandParameter = null;
                await GetBorcTaleplerim(loginResult.KimlikPK);
            }
        }

        private void lstMahsupTaleplerim_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var secili = (KimlikBorcBasvuruModel)e.SelectedItem;
            // Mahsup selections are kept apart from loan requests, so each delete handler reads
            // its own selection.
            if (secili != null) seciliMahsup = secili;
        }

        /// <summary>
        /// Opens the mahsup form the same way BorcBasvuruEkle is opened, without awaiting.
        /// </summary>
        private void btnMahsupTalepEkle_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new MahsupBasvuruEkle());
        }

        /// <summary>
        /// Follows btnBorcTalepSil_Clicked, with three differences: there is no loading popup, the
        /// prompt shows KimlikBorcBasvuruPK, and the list reloads only after a successful delete.
        /// </summary>
        private async void btnMahsupTalepSil_Clicked(object sender, EventArgs e)
        {
            var secSil = seciliMahsup;
            if (secSil == null)
            {
                await DisplayAlert("Hata :", "Silmek için En Az Bir Kayıt Seçmelisiniz.", "Tamam");
                return;
            }
            var mesajSonuc = await DisplayAlert("Dikkat", secSil.KimlikBorcBasvuruPK.ToString() + " Silinecek", "Tamam", "İptal");
            if (mesajSonuc)
            {
                var Sonuc = await servis.DeleteDebtApply(secSil.KimlikBorcBasvuruPK);
                // On failure the message is shown and the list is left as it is.
                await DisplayAlert("Hata", Sonuc.Message, "Tamam");
                if (Sonuc.Result == false) return;
                seciliMahsup = null;
                await GetBorcTaleplerim(loginResult.KimlikPK);
            }
        }

        /// <summary>
        /// A request row is light grey when MahsupBirikim or MahsupNormal is set. It is white only
        /// when both are null.
        /// </summary>
        private void BorcTaleplerim_ViewCell_Appearing(object sender, EventArgs e)
        {
            var cell = (ViewCell)sender;
            var Talep = (KimlikBorcBasvuruModel)cell.BindingContext;
            if (Talep != null)
            {
                if (Talep.MahsupBirikim != null || Talep.MahsupNormal != null)
                {
                    cell.View.BackgroundColor = Color.LightGray;
                }
                else
                {
                    cell.View.BackgroundColor = Color.White;
                }
            }
        }

		/// <summary>
		/// Opens the same menu as the imgButton tap.
		/// </summary>
		private async void btnEkle_Clicked(object sender, EventArgs e)
		{
            await Navigation.PushPopupAsync(new PopUpMenu(), true);
		}
        /// <summary>
        /// Closes every open popup and then opens BorcBasvuruEkle. Neither call is awaited, so the
        /// push can start before the popups have finished closing.
        /// </summary>
        public void popUpKapat()
        {
            Navigation.PopAllPopupAsync();
            Navigation.PushAsync(new BorcBasvuruEkle());
        }
	}
}
