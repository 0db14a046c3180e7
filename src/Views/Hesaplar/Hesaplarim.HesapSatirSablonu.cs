/*
 * Builds the row template used to show each account in a list: every row is a cell holding a
 * framed grid with the account name, its currency-formatted amount and a ">" marker. Each label's
 * text comes from bindings on the row's item.
 */
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio.Views.Hesaplar {
    public partial class Hesaplarim : TabbedPage {
        private DataTemplate HesapSatirSablonu() {
            // The factory runs once for each cell that is created, so every row gets its own grid
            // and labels, and the bindings resolve against that row's item.
            return new DataTemplate(() => {
                var grid = new Grid();
                // The star column takes whatever width the two fixed columns leave; a 300-unit row
                // gives 300 - 100 - 10 = 190 units for the name.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });

                var lblHesapAdi = new Label {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.None
                };
                lblHesapAdi.SetBinding(Label.TextProperty, new Binding("HesapTanimAdi"));
                Grid.SetColumn(lblHesapAdi, 0);
                grid.Children.Add(lblHesapAdi);

                var lblAnaPara = new Label {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.End,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold
                };
                // The "C" format renders the value as currency in the current culture, so the
                // symbol and separators follow the device's locale.
                lblAnaPara.SetBinding(Label.TextProperty, new Binding("ToplamAnaPara", stringFormat: "{0:C}"));
                Grid.SetColumn(lblAnaPara, 1);
                grid.Children.Add(lblAnaPara);

                var lblOk = new Label {
                    Text = ">",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.End,
                    TextColor = Color.FromHex("#1BBDC8"),
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold
                };
                // The marker is static text with no binding, so it looks the same on every row.
                Grid.SetColumn(lblOk, 2);
                grid.Children.Add(lblOk);

                var frame = new Frame {
                    CornerRadius = 5,
                    Padding = new Thickness(5),
                    Margin = new Thickness(2),
                    HeightRequest = 20,
                    Content = grid
                };

                // The frame, not the bare grid, becomes the cell's view, so its padding and margin
                // apply to each row.
                return new ViewCell { View = frame };
            });
        }
    }
}
