/*
 * Shows a faintly dimmed popup menu. Tapping its image closes it, and each button starts closing
 * it, then opens a debt or offset application page.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using DalsaVio.Views.Borclar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;

namespace DalsaVio.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class PopUpMenu : PopupPage
    {
        public PopUpMenu()
        {
            
            

            InitializeComponent ();

            

            // An alpha of 0.1 on black gives only a light tint behind the menu.
            FrameContainer.BackgroundColor = new Color(0, 0, 0, 0.1);

            // The tap handler is wired here in code rather than in XAML.
            imgButton.GestureRecognizers.Add(new TapGestureRecognizer(OnTap));

        }

        void OnTap(View arg1, object arg2)
        {
            PopupNavigation.RemovePageAsync(this);
        }

        private void LoginButton_Clicked(object sender, EventArgs e)
        {
			PopupNavigation.RemovePageAsync(this);
            Navigation.PushAsync(new BorcBasvuruEkle());

        }

        

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        private void btnMahsup_Clicked(object sender, EventArgs e)
        {
            PopupNavigation.RemovePageAsync(this);
            Navigation.PushModalAsync(new MahsupBasvuruEkle());
			// A new Borclarim instance, not one held by this popup, receives the popUpKapat call.
			Borclarim borCek = new Borclarim();
			borCek.popUpKapat();
        }

        private void btnBorc_Clicked(object sender, EventArgs e)
        {
			PopupNavigation.RemovePageAsync(this);
            // Unlike LoginButton_Clicked, this opens BorcBasvuruEkle as a modal page.
            Navigation.PushModalAsync(new BorcBasvuruEkle());
			Borclarim borCek = new Borclarim();
			borCek.popUpKapat();
        }
    }
}
