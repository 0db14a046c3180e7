/*
 * A centred popup with a running spinner and a wait label. Callers push it before a service call
 * and remove that same instance afterwards.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace DalsaVio.Views
{
    /// <summary>
    /// Shown over the page while a service call runs.
    /// </summary>
    public class LoadingPopupPage : PopupPage
    {
        public LoadingPopupPage()
        {
            // The spinner colour uses the same hex as Constants.RecordSelectColor but is written
            // out here, so changing one does not change the other.
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new ActivityIndicator { IsRunning = true, Color = Color.FromHex("#1BBDC8") },
                    new Label { Text = "Lütfen Bekleyiniz...", HorizontalTextAlignment = TextAlignment.Center }
                }
            };
        }
    }
}
