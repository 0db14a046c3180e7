/*
 * Builds the row template for a list of debt requests: each row is a framed one-row grid of four
 * labels bound to an item's TalepTarihi, ToplamTalep, TalepTaksit and Aciklama. Every cell it
 * creates raises BorcTaleplerim_ViewCell_Appearing when it appears.
 */
using System;

using Xamarin.Forms;

namespace DalsaVio.Views.Borclar
{
	public partial class Borclarim : TabbedPage
	{		
		DataTemplate BorcTaleplerimItemTemplate()
		{
			// The factory lambda runs for each cell the list creates, so every row gets its own
			// grid, labels and event subscription.
			return new DataTemplate(() =>
			{
				var grid = new Grid();
				// Star widths split the row 2:2:1:2; on a 350-unit-wide row the columns get 100,
				// 100, 50 and 100 units.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var talepTarihiLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					HorizontalTextAlignment = TextAlignment.Start,
					FontAttributes = FontAttributes.None
				};
				// Shows the date as a two-digit day and month and a four-digit year, separated by
				// dots.
				talepTarihiLabel.SetBinding(Label.TextProperty, new Binding("TalepTarihi", stringFormat: "{0:dd.MM.yyyy}"));
				Grid.SetColumn(talepTarihiLabel, 0);
				grid.Children.Add(talepTarihiLabel);

				var toplamTalepLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontAttributes = FontAttributes.Bold,
					HorizontalTextAlignment = TextAlignment.End
				};
				// The currency format follows the current culture, so the symbol and separators
				// change with the device setting.
				toplamTalepLabel.SetBinding(Label.TextProperty, new Binding("ToplamTalep", stringFormat: "{0:C}"));
				Grid.SetColumn(toplamTalepLabel, 1);
				grid.Children.Add(toplamTalepLabel);

				var talepTaksitLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontAttributes = FontAttributes.Bold,
					HorizontalTextAlignment = TextAlignment.Center
				};
				talepTaksitLabel.SetBinding(Label.TextProperty, new Binding("TalepTaksit"));
				Grid.SetColumn(talepTaksitLabel, 2);
				grid.Children.Add(talepTaksitLabel);

				var aciklamaLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontAttributes = FontAttributes.Bold,
					HorizontalTextAlignment = TextAlignment.Start
				};
				aciklamaLabel.SetBinding(Label.TextProperty, new Binding("Aciklama"));
				Grid.SetColumn(aciklamaLabel, 3);
				grid.Children.Add(aciklamaLabel);

				var frame = new Frame
				{
					CornerRadius = 5,
					HasShadow = true,
					Margin = new Thickness(2),
					Padding = new Thickness(2),
					Content = grid
				};

				var viewCell = new ViewCell { View = frame };
				// The handler receives this ViewCell as the sender.
				viewCell.Appearing += BorcTaleplerim_ViewCell_Appearing;
				return viewCell;
			});
		}
	}
}
