using System.Resources;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DalsaVio.Views.Hesaplar {
	public partial class Hesaplarim : global::Xamarin.Forms.TabbedPage {

		private sealed partial class BalanceRowTemplate {
			/// <summary>
			/// Builds the same three-column row as HesapSatirSablonu: the name, ToplamAnaPara as
			/// currency and a static arrow. Every call creates a new tree.
			/// </summary>
			internal object LoadDataTemplate() {
				var grid = new Grid();
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });

				var nameLabel = new Label {
					VerticalOptions = LayoutOptions.Center,
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontAttributes = FontAttributes.None
				};
				nameLabel.SetBinding(Label.TextProperty, new Binding("HesapTanimAdi"));
				Grid.SetColumn(nameLabel, 0);
				grid.Children.Add(nameLabel);

				var amountLabel = new Label {
					VerticalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = TextAlignment.End,
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontAttributes = FontAttributes.Bold
				};
				amountLabel.SetBinding(Label.TextProperty, new Binding("ToplamAnaPara", stringFormat: "{0:C}"));
				Grid.SetColumn(amountLabel, 1);
				grid.Children.Add(amountLabel);

				// FromRgb(27, 189, 200) is #1BBDC8, fully opaque, as in the other account rows.
				var arrowLabel = new Label {
					Text = ">",
					VerticalOptions = LayoutOptions.Center,
					HorizontalTextAlignment = TextAlignment.End,
					TextColor = Color.FromRgb(27, 189, 200),
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontAttributes = FontAttributes.Bold
				};
				Grid.SetColumn(arrowLabel, 2);
				grid.Children.Add(arrowLabel);

				var frame = new Frame {
					CornerRadius = 5f,
					Padding = new Thickness(5),
					Margin = new Thickness(2),
					HeightRequest = 20,
					Content = grid
				};

				return new ViewCell { View = frame };
			}
		}

		private sealed partial class BalanceRowTemplate {
			internal object[] parentValues;
			internal Hesaplarim root;
		}

		/// <summary>
		/// The payroll row, kept as the BordroSablonu DataTemplate in Hesaplarim.xaml.
		/// </summary>
		private sealed class BordroSablonu {
			internal object[] parentValues;
			internal Hesaplarim root;
			/// <summary>
			/// root must be set before this runs. The key must exist in the page's own Resources
			/// and hold a DataTemplate, or the indexer or the cast throws. Each call creates new
			/// content.
			/// </summary>
			internal object LoadDataTemplate() => ((DataTemplate)root.Resources["BordroSablonu"]).CreateContent();
		}

		private sealed partial class AccountRowTemplate {
			internal object[] parentValues;
			internal Hesaplarim root;
		}
	}
}
