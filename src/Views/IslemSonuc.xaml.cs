/*
 * Shows the message passed to the constructor, and its button opens a new AnaSayfa page modally.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IslemSonuc : ContentPage
    {
        public IslemSonuc(string Mesaj)
        {
            InitializeComponent();

            lblMesaj.Text = Mesaj;
        }

        private void btnAnaSayfa_Clicked(object sender, EventArgs e)
        {
                // The push is not awaited, so the handler returns before the modal navigation
                // completes.
                Navigation.PushModalAsync(new AnaSayfa());
        }
    }
}
