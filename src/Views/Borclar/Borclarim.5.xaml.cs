using System;

using Xamarin.Forms;
using DalsaVio.View;
using DalsaVio.Model;
using DalsaVio.Services;
using Plugin.Connectivity;
using System.Diagnostics;

namespace DalsaVio.Views.Borclar
{
	public partial class Borclarim : TabbedPage
	{		
		/// <summary>
		/// Runs each time a row's cell appears. The direct casts assume the sender is a ViewCell
		/// bound to a KasaBorclar, and a different binding context throws InvalidCastException. A
		/// null Aciklama throws on ToString before the colour is set.
		/// </summary>
		void BorcTaleplerim_ViewCell_Appearing(object sender, EventArgs e)
		{
			var listItem = (KasaBorclar)((ViewCell)sender).BindingContext;
			Debug.WriteLine("Appearing " + listItem.Aciklama.ToString());

			((ViewCell)sender).View.BackgroundColor = Color.LightGray;
		}

		DataTemplate BorcTaleplerimItemTemplate()
		{
			// The factory runs once per cell the list creates, so each cell gets its own grid,
			// labels and Appearing handler.
			return new DataTemplate(() =>
			{
				var grid = new Grid();
				// Star widths split the row 2:2:1:2, so with 7 parts on a 350-wide row the columns
				// get 100, 100, 50 and 100.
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
				// Binding paths are strings checked only at runtime. Renaming a KasaBorclar
				// property leaves the label blank without any error.
				talepTarihiLabel.SetBinding(Label.TextProperty, new Binding("TalepTarihi", stringFormat: "{0:dd.MM.yyyy}"));
				Grid.SetColumn(talepTarihiLabel, 0);
				grid.Children.Add(talepTarihiLabel);

				var toplamTalepLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontAttributes = FontAttributes.Bold,
					HorizontalTextAlignment = TextAlignment.End
				};
				// The "C" format uses the current culture's currency symbol and decimal separator.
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
				// Subscribing inside the factory attaches exactly one handler to each new cell.
				viewCell.Appearing += BorcTaleplerim_ViewCell_Appearing;
				return viewCell;
			});
		}
	}
}
