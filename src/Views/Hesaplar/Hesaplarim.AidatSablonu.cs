/*
 * Builds the visual for one row of an account list: a ViewCell holding a rounded Frame around a
 * three-column Grid. The first two columns show the account name and monthly amount, bound to the
 * row's item, and the last shows a fixed teal arrow.
 */
using Xamarin.Forms;

namespace DalsaVio.Views.Hesaplar
{
    public partial class Hesaplarim : TabbedPage
    {
        private sealed partial class AccountRowTemplate
        {
            /// <summary>
            /// Creates fresh labels and a fresh cell on every call, so rows never share view
            /// instances.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var nameLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.None,
                    VerticalOptions = LayoutOptions.Center
                };
                // No source is given, so the path is resolved against whatever BindingContext the
                // cell receives.
                nameLabel.SetBinding(Label.TextProperty, "HesapTanimAdi");
                // The column set here is what places each label; without these calls all three
                // labels would overlap in column 0.
                Grid.SetColumn(nameLabel, 0);

                var amountLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // The "0" custom format drops decimals by rounding, so 1250.6 is shown as "1251".
                amountLabel.SetBinding(Label.TextProperty, "AylikOdemeTutari", stringFormat: "{0:0}");
                Grid.SetColumn(amountLabel, 1);

                // Has no binding, so every row shows the same ">" glyph in an opaque teal color.
                var arrowLabel = new Label
                {
                    Text = ">",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.End,
                    TextColor = Color.FromRgba(27, 189, 200, 255),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(arrowLabel, 2);

                // The star column gives the name whatever width remains after the fixed 100-unit
                // amount column and 10-unit arrow column.
                return new ViewCell
                {
                    View = new Frame
                    {
                        CornerRadius = 5f,
                        Padding = new Thickness(5),
                        Margin = new Thickness(2),
                        HeightRequest = 20,
                        Content = new Grid
                        {
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) },
                                new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute) }
                            },
                            Children =
                            {
                                nameLabel,
                                amountLabel,
                                arrowLabel
                            }
                        }
                    }
                };
            }
        }
    }
}
