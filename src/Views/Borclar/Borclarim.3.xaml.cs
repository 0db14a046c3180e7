using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DalsaVio.ViewModels.Borclar;
using DalsaVio.Views.Borclar;
using DalsaVio.Models;
using DalsaVio.Helpers;
using DalsaVio.ViewModels;
using Rg.Plugins.Popup.Services;

namespace DalsaVio.Views.Borclar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Borclarim : TabbedPage
    {
        /// <summary>
        /// Page counters for the two tabs, starting at 1. Each is raised before the next page is
        /// requested, so it always names the last page asked for.
        /// </summary>
        private int borclarimPage = 1, alacaklarimPage = 1;
        public event EventHandler NavigationWebView;
        BorclarimViewModel model = new BorclarimViewModel();
        public Borclarim ()
		{
			InitializeComponent ();
            // Takes the handler from the BindingContext set up by InitializeComponent, so it has
            // to run after that call. This is a different instance from the model field.
            NavigationWebView = ((BorclarimViewModel)this.BindingContext).Navigation.NavigationWebView;
        }

        /// <summary>
        /// Builds the card for one note. Five equal star columns hold number/date,
        /// account/instalments, principal/interest, paid/monthly payment and the balance.
        /// </summary>
        private DataTemplate SenetSatiriTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();
                // Each card reports when it appears, which is what drives the paged loading while
                // scrolling.
                cell.Appearing += ViewCell_Appearing;

                var grid = new Grid();
                for (int i = 0; i < 5; i++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                }
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var senetStack = new StackLayout();
                Grid.SetColumn(senetStack, 0);
                senetStack.Children.Add(BoldMicroLabel("SenetNumarasi", null, LayoutOptions.StartAndExpand, TextAlignment.Start));
                // The date is shown as day.month.year, with a trailing space inside the format.
                senetStack.Children.Add(BoldMicroLabel("KayitTarihi", "{0:dd.MM.yyyy }", LayoutOptions.End, TextAlignment.Start));
                grid.Children.Add(senetStack);

                var hesapStack = new StackLayout();
                Grid.SetColumn(hesapStack, 1);
                hesapStack.Children.Add(BoldMicroLabel("HesapTanimKodu", null, LayoutOptions.Start, TextAlignment.Start));
                hesapStack.Children.Add(BoldMicroLabel("TaksitSayisi", null, LayoutOptions.End, TextAlignment.Start));
                grid.Children.Add(hesapStack);

                var toplamStack = new StackLayout();
                Grid.SetColumn(toplamStack, 2);
                toplamStack.Children.Add(BoldMicroLabel("ToplamAnaPara", "{0:C}", LayoutOptions.StartAndExpand, TextAlignment.End));
                toplamStack.Children.Add(BoldMicroLabel("ToplamFaiz", "{0:C}", LayoutOptions.End, TextAlignment.End));
                grid.Children.Add(toplamStack);

                var odemeStack = new StackLayout();
                Grid.SetColumn(odemeStack, 3);
                odemeStack.Children.Add(BoldMicroLabel("OdenenMiktar", "{0:C}", LayoutOptions.Start, TextAlignment.End));
                odemeStack.Children.Add(BoldMicroLabel("AylikOdemeTutari", "{0:C}", LayoutOptions.End, TextAlignment.End));
                grid.Children.Add(odemeStack);

                var bakiyeStack = new StackLayout();
                Grid.SetColumn(bakiyeStack, 4);
                // The balance is the only value in the last column, centred vertically and shown
                // in dark red.
                var bakiyeLabel = BoldMicroLabel("Bakiye", "{0:C}", LayoutOptions.CenterAndExpand, TextAlignment.End);
                bakiyeLabel.TextColor = Color.DarkRed;
                bakiyeLabel.VerticalTextAlignment = TextAlignment.Center;
                bakiyeStack.Children.Add(bakiyeLabel);
                grid.Children.Add(bakiyeStack);

                var frame = new Frame
                {
                    CornerRadius = 5,
                    Padding = new Thickness(5),
                    HasShadow = true,
                    Margin = new Thickness(2),
                    HeightRequest = 20,
                    Content = grid
                };

                cell.View = frame;
                return cell;
            });
        }

        /// <summary>
        /// Makes a bold label in the platform's Micro size, bound to the given property path. A
        /// null stringFormat binds the value without formatting.
        /// </summary>
        private static Label BoldMicroLabel(string path, string stringFormat, LayoutOptions verticalOptions, TextAlignment horizontalTextAlignment)
        {
            var label = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = verticalOptions,
                HorizontalTextAlignment = horizontalTextAlignment
            };
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            return label;
        }

        /// <summary>
        /// Loads the next page once a card near the end of the loaded rows appears. Pages appear to
        /// hold 10 rows.
        /// </summary>
        private void ViewCell_Appearing(object sender, EventArgs e)
        {
            int row;
            if (sender is ViewCell)
            {
                var vw = sender as ViewCell;
                if (vw.BindingContext is odenecek)
                {
                    BorclarimViewModel vm =(BorclarimViewModel)this.BindingContext;
                    row = vm.BorclarimListe.IndexOf((odenecek)vw.BindingContext);
                        // Loads early, five rows before the end. On page 1, row 5 (the sixth item)
                        // asks for page 2; on page 2, row 15 asks for page 3.
                        if (row >= 10*borclarimPage - 5)
                        {
                            // Raised before the request, so later cards past the threshold do not
                            // ask for the same page again.
                            borclarimPage++;
                            vm.getBorclarim(borclarimPage);
                        }
                }
                else if (vw.BindingContext is odenecek)
                {
                    BorclarimViewModel vm = (BorclarimViewModel)this.BindingContext;
                    row = vm.AlacaklarimListesi.IndexOf((odenecek)vw.BindingContext);
                    if (row >= 10 * alacaklarimPage - 5)
                    {
                        alacaklarimPage++;
                        vm.getAlacaklarim(alacaklarimPage);
                    }
                }
            }
        }

        /// <summary>
        /// Selecting an entry opens its details. The handler then clears the selection so the same
        /// entry can be tapped again.
        /// </summary>
        private void odemeListesi_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (((ListView)sender).SelectedItem == null)
            {
                // Clearing SelectedItem fires this handler again with null, and this return ends
                // that second call.
                return;
            }
            else if (((ListView)sender).SelectedItem is odeme)
            {
                // The selection is passed to the model field, not to the page's BindingContext.
                model.goToOdemelerPage((odeme)((ListView)sender).SelectedItem);
            }
            ((ListView)sender).SelectedItem = null;
        }

        private void odenecekListesi_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (((ListView)sender).SelectedItem == null)
            {
                return;
            }
            else if (((ListView)sender).SelectedItem is odenecek)
            {
                model.goToOdenecekPage((odenecek)((ListView)sender).SelectedItem);
            }
            ((ListView)sender).SelectedItem = null;
        }
    }
}
