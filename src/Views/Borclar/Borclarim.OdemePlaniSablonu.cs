/*
 * Builds the visual row for one payment plan entry on the tabbed page. LoadDataTemplate assembles
 * a fresh Grid on each call, binds its three labels to the YIL, AY and TH properties of the row's
 * binding context, wraps it in a Frame and returns it as a ViewCell. IkinciSatirSablonu holds the
 * same two fields but builds no views here.
 */
namespace DalsaVio.Views.Borclar {
    using Xamarin.Forms;
    
    
    public partial class Borclarim : global::Xamarin.Forms.TabbedPage {
        private sealed class OdemePlaniSatiriSablonu {
            internal object[] parentValues;
            
            internal Borclarim root;
            
            public OdemePlaniSatiriSablonu() {
            }
            
            /// <summary>
            /// Builds one payment plan row: a three-column grid (year, month, amount) wrapped in a
            /// shadowed Frame inside a ViewCell. Each call creates new views, so rows share no
            /// controls.
            /// </summary>
            internal object LoadDataTemplate() {
                var grid = new Grid();
                // The three columns share one equal star weight of 2 each, so each takes a third
                // of the width; at 300 units wide, every column gets 100.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                // A single Auto row sizes to the tallest of the three labels.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var yilLabel = new Label {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against the cell's BindingContext; if the item has no YIL
                // property, Xamarin.Forms leaves the text empty instead of throwing.
                yilLabel.SetBinding(Label.TextProperty, new Binding("YIL"));
                var yilStack = new StackLayout();
                Grid.SetColumn(yilStack, 0);
                yilStack.Children.Add(yilLabel);
                grid.Children.Add(yilStack);

                var ayLabel = new Label {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                ayLabel.SetBinding(Label.TextProperty, new Binding("AY"));
                var ayStack = new StackLayout();
                Grid.SetColumn(ayStack, 1);
                ayStack.Children.Add(ayLabel);
                grid.Children.Add(ayStack);

                var tutarLabel = new Label {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.End
                };
                // "{0:C}" formats a numeric TH as currency in the current culture, so 1500 under
                // en-US shows "$1,500.00". A string value is passed through unchanged.
                tutarLabel.SetBinding(Label.TextProperty, new Binding("TH", stringFormat: "{0:C}"));
                // End alignment on both the stack and the label pushes the amount against the
                // right edge, while year and month stay centred.
                var tutarStack = new StackLayout {
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(tutarStack, 2);
                tutarStack.Children.Add(tutarLabel);
                grid.Children.Add(tutarStack);

                // Margin and padding of 2 on every side keep the shadowed frames of neighbouring
                // rows from touching.
                var frame = new Frame {
                    CornerRadius = 5F,
                    Padding = new Thickness(2),
                    HasShadow = true,
                    Margin = new Thickness(2),
                    HeightRequest = 20,
                    Content = grid
                };

                return new ViewCell {
                    View = frame
                };
            }
        }
        
        private sealed partial class IkinciSatirSablonu {
            internal object[] parentValues;
            
            internal Borclarim root;
            
            public IkinciSatirSablonu() {
            }
        }
    }
}
