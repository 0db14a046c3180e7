/*
 * Handles a password reset request. The button handler checks that txtTcKimlik holds exactly 11
 * characters and that txtGsmNo is not empty. It then shows a loading popup while
 * ServiceManager.ForgotPassword runs and displays the returned message, pushing Login modally on
 * success. Two TextChanged handlers cap each entry's length, color it red until full, and insert
 * dashes into the GSM number.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;
using DalsaVio.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SifremiUnuttum : ContentPage
    {
        private readonly ServiceManager manager = new ServiceManager();
        public SifremiUnuttum()
        {
            InitializeComponent();
        }

        async void btnGonder_Clicked(object sender, EventArgs e)
        {
            // Only the length is checked here, and txtTcKimlik_TextChanged caps the entry at 11,
            // so this rejects empty or short input.
            if (string.IsNullOrEmpty(txtTcKimlik.Text) || txtTcKimlik.Text.Length != 11)
            {
                await DisplayAlert("Hata:", "Sistemde Kayıtlı Olan T.C. Kimlik Numaranızı Girmelisiniz.", "Tamam");
                return;
            }
            if (string.IsNullOrEmpty(txtGsmNo.Text))
            {
                await DisplayAlert("Hata:", "Sistemde Kayıtlı Olan GSM Numaranızı Girmelisiniz.", "Tamam");
                return;
            }
            Views.LoadingPopupPage loadingPage = new Views.LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            // Dashes inserted by txtGsmNo_TextChanged are stripped, so "555-123-4567" is sent as
            // "5551234567".
            Model.MobileResult Sonuc = await manager.ForgotPassword(txtTcKimlik.Text.Trim(), txtGsmNo.Text.Trim().Replace("-", ""));
            await Navigation.RemovePopupPageAsync(loadingPage);
            if (Sonuc.Result)
            {
                await DisplayAlert("Dikkat:", Sonuc.Message, "TAMAM");
                await Navigation.PushModalAsync(new Login());
            }
            else
            {
                await DisplayAlert("Dikkat", Sonuc.Message, "TAMAM");
            }
        }


        void txtGsmNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            // Assigning Text raises TextChanged again. The nested call sees the shortened text and
            // does nothing more, and this call stops here so that it does not put it back.
            if (entry.Text.Length > 12)
            {
                var text = entry.Text;
                text = text.Remove(text.Length - 1);
                entry.Text = text;
                return;
            }
            // A full value is 12 characters, ten digits plus two inserted dashes, as in
            // "555-123-4567".
            if (entry.Text.Length < 12)
            {
                entry.TextColor = Color.Red;
            }
            else
            {
                entry.TextColor = Color.Black;
            }
            if (!string.IsNullOrWhiteSpace(e.NewTextValue))
            {
                // Deletions skip the dash logic, so backspacing "555-" to "555" does not put the
                // dash straight back.
                if (e.OldTextValue != null && e.NewTextValue.Length < e.OldTextValue.Length)
                    return;

                var name = e.NewTextValue;
                // Typing the third character turns "555" into "555-", and the seventh turns
                // "555-123" into "555-123-". The nested TextChanged from that assignment falls to
                // the else branch, which assigns the same text again.
                if (name.Length == 3)
                {
                    entry.Text = entry.Text + "-";
                }
                else if (name.Length == 7)
                {
                    entry.Text = entry.Text + "-";
                }
                else
                    entry.Text = e.NewTextValue;
            }
        }

        void txtTcKimlik_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            // Each trim raises TextChanged again, so pasted text longer than 11 loses one
            // character per nested call until 11 remain.
            if (entry.Text.Length > 11)
            {
                var text = entry.Text;
                text = text.Remove(text.Length - 1);
                entry.Text = text;
            }
            if (entry.Text.Length < 11)
            {
                entry.TextColor = Color.Red;
            }
            else
            {
                entry.TextColor = Color.Black;
            }
        }
    }
}
