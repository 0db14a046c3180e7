/*
 * Serves a contact page that fills two pickers from the service and sends the user's message, or
 * opens mail for a tapped address label. DataGetir runs once from the constructor and adds the
 * unit and request-type options. Each picker's selection handler copies the chosen text into its
 * Title, and btnGonder_Clicked reads those Titles, with the message text and the logged-in
 * identity's key, when it calls SRC. The tap handlers pass a label's text to Metodlar.MailGonder.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using DalsaVio.Helpers;
using DalsaVio.Model;
using DalsaVio.Ortak;
using DalsaVio.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio.Views.Ayarlar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class iletisim : ContentPage
    {
        ServiceManager servis = new ServiceManager();
        /// <summary>
        /// Read from the "LoginUser" session entry when the page is built; its KimlikPK goes with
        /// every sent message.
        /// </summary>
        Kimlik kmlk = JsonConvert.DeserializeObject<Kimlik>
            (Settings.GetSession("LoginUser"));

        public iletisim()
        {
            InitializeComponent();
            // DataGetir is async void, so the constructor goes on without waiting and the pickers
            // fill in later.
            DataGetir();
            // SendMail casts the tapped view to UnderlineLabel, so each label given this
            // recognizer must be of that type.
            lblUyeMail.GestureRecognizers.Add(new TapGestureRecognizer(SendMail));
            lblKrediler.GestureRecognizers.Add(new TapGestureRecognizer(SendMail));
            lblbordro.GestureRecognizers.Add(new TapGestureRecognizer(SendMail));
            lblfinans.GestureRecognizers.Add(new TapGestureRecognizer(SendMail));
            lblsigorta.GestureRecognizers.Add(new TapGestureRecognizer(SendMail));
            lblticaret.GestureRecognizers.Add(new TapGestureRecognizer(SendMail));
        }
        void OnTap(View arg1, object arg2)
        {
            Label l = (Label)arg1;
            Metodlar.MailGonder(l.Text);
        }
        private async void DataGetir()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            var result = await servis.GetSrcData();
            await Navigation.RemovePopupPageAsync(loadingPage);
            // With no data from the service the pickers stay empty.
            if (!result.Result || result.Data == null) return;

            // The data is two '|'-separated groups of ';'-separated entries: "A;B|X;Y" gives units
            // A and B and request types X and Y.
            string[] data = result.Data.ToString().Split('|');
            var birimler = data[0].Split(';').ToList();
            var BasvuruTurleri = data[1].Split(';').ToList();

            foreach (var item in birimler)
            {
                cmbBirim.Items.Add(item);
            }
            foreach (var item in BasvuruTurleri)
            {
                cmbBasvuruTuru.Items.Add(item);
            }
        }
        private async void btnGonder_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtMetin.Text))
            {
                await DisplayAlert("Dikkat:", "Lütfen Mesaj Metnini Giriniz.", "Tamam");
                return;
            }
            // The pickers' Titles, not their SelectedItem, are checked, because the selection
            // handlers store the chosen text there.
            if (string.IsNullOrWhiteSpace(cmbBasvuruTuru.Title))
            {
                await DisplayAlert("Dikkat:", "Lütfen Mesaj Türünü Giriniz.", "Tamam");
                return;
            }
            if (string.IsNullOrWhiteSpace(cmbBirim.Title))
            {
                await DisplayAlert("Dikkat:", "Lütfen İlgli Birimi Giriniz.", "Tamam");
                return;
            }

            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            var Sonuc = await servis.SRC(kmlk.KimlikPK,
                cmbBasvuruTuru.Title, cmbBirim.Title, this.txtMetin.Text);
            // The popup is closed before the result is checked, so it is gone for both the error
            // alert and the result page.
            await Navigation.RemovePopupPageAsync(loadingPage);
            if (!Sonuc.Result)
            {
                await DisplayAlert("Hata", Sonuc.Message.ToString(), "Tamam");
                return;
            }

            // On success the service message is shown on a modal result page.
            await Navigation.PushModalAsync(new IslemSonuc(Sonuc.Message.ToString()));
        }
        private void cmbBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            var cmb = (Picker)sender;
            int selectedIndex = cmb.SelectedIndex;
            // An index of -1 means nothing is selected, and the previous Title is kept.
            if (selectedIndex != -1)
            {
                cmb.Title = cmb.SelectedItem.ToString();
            }
        }

        private void cmbBasvuruTuru_SelectedIndexChanged(object sender, EventArgs e)
        {
            var cmb = (Picker)sender;

            int selectedIndex = cmb.SelectedIndex;

            if (selectedIndex != -1)
            {
                cmb.Title = cmb.SelectedItem.ToString();
            }
        }

        private void SendMail(View arg1, object arg2)
        {
            var item = (UnderlineLabel)arg1;

            Metodlar.MailGonder(item.Text);
        }
    }
}
