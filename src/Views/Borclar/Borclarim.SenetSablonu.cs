/*
 * Builds the row template for the debts page: each bound item becomes a framed card with a
 * single-row grid of five equal columns of small bold labels, bound by property name to the row's
 * data. SenetSatiriTemplate lays out the card and hooks each cell's Appearing event to
 * ViewCell_Appearing. BoldMicroLabel creates every label, so the font, weight and binding setup
 * are set in one place.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio.Views.Borclar
{
    public partial class Borclarim : TabbedPage
    {
        private DataTemplate SenetSatiriTemplate()
        {
            // The factory lambda runs once for each cell the list creates, so every row gets its
            // own controls and its own Appearing subscription.
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();
                // Each card reports when it appears, so ViewCell_Appearing can grey a settled
                // account.
                cell.Appearing += ViewCell_Appearing;

                var grid = new Grid();
                // All five columns carry the same 2-star weight, so each gets one fifth of the
                // width; on a 400-unit-wide grid that is 80 units per column.
                for (int i = 0; i < 5; i++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                }
                // One auto-height row; every stack stays in row 0 because none sets Grid.Row.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var senetStack = new StackLayout();
                Grid.SetColumn(senetStack, 0);
                senetStack.Children.Add(BoldMicroLabel("SenetNumarasi", null, LayoutOptions.StartAndExpand, TextAlignment.Start));
                // The registration date is shown day-first, for example 05.03.2024.
                senetStack.Children.Add(BoldMicroLabel("KayitTarihi", "{0:dd.MM.yyyy }", LayoutOptions.End, TextAlignment.Start));
                grid.Children.Add(senetStack);

                var hesapStack = new StackLayout();
                Grid.SetColumn(hesapStack, 1);
                hesapStack.Children.Add(BoldMicroLabel("HesapTanimKodu", null, LayoutOptions.Start, TextAlignment.Start));
                hesapStack.Children.Add(BoldMicroLabel("TaksitSayisi", null, LayoutOptions.End, TextAlignment.Start));
                grid.Children.Add(hesapStack);

                var toplamStack = new StackLayout();
                Grid.SetColumn(toplamStack, 2);
                // The "C" format renders the amounts as currency in the current culture.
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
                // The balance sits alone in the last column, centred vertically and coloured dark
                // red so it stands out from the paired labels.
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
        /// Binds the label's Text to a property of the cell's BindingContext, the list item; a null
        /// stringFormat shows the value's plain string form.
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
    }
}
