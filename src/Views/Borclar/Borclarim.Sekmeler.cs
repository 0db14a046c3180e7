/*
 * Builds a three-tab debt page in code: a filtered debt list, a payment plan list, and a request
 * list with a delete toolbar item. Each list gets its rows from a template method below. On first
 * appearance, a toolbar button is added that shows or hides the request list together with its
 * delete button.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using DalsaVio.Helpers;
using Rg.Plugins.Popup.Extensions;

namespace DalsaVio.Views.Borclar
{
    public partial class Borclarim : TabbedPage
    {     
        Button btnAktifBorclar;
        Button btnTumBorclar;
        ListView lstBorclarim;
        ListView lstOdemePlani;
        ToolbarItem btnBorcTalepSil;
        ListView lstBorcTaleplerim;
        Image imgButton;

        void InitializeComponent()
        {
            Title = "Borç İşlemleri";
            Color baslikRengi = Color.FromHex("#1BBDC8");
            double kucukYazi = Device.GetNamedSize(NamedSize.Small, typeof(Label));

            // Borçlarım
            btnAktifBorclar = new Button
            {
                Text = "Aktif Borçlarım",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            btnAktifBorclar.Clicked += btnAktifBorclar_Clicked;

            btnTumBorclar = new Button
            {
                Text = "Tüm Borçlarım",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            btnTumBorclar.Clicked += btnTumBorclar_Clicked;

            Frame filtreCercevesi = new Frame
            {
                CornerRadius = 5,
                BackgroundColor = Color.White,
                HeightRequest = 40,
                Padding = 5,
                Margin = 2,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { btnAktifBorclar, btnTumBorclar }
                }
            };

            Grid borcBaslik = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            borcBaslik.Children.Add(new StackLayout
            {
                Padding = 0,
                Children =
                {
                    new Label { Text = "Senet No", TextColor = Color.White, FontSize = kucukYazi, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.Start },
                    new Label { Text = "Tarih", TextColor = Color.White, FontSize = kucukYazi, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.Start }
                }
            }, 0, 0);

            borcBaslik.Children.Add(new StackLayout
            {
                Children =
                {
                    new Label { Text = "Borç Türü", TextColor = Color.White, FontSize = kucukYazi, VerticalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start },
                    new Label { Text = "Taksit Sayısı", TextColor = Color.White, FontSize = kucukYazi, VerticalOptions = LayoutOptions.End, HorizontalTextAlignment = TextAlignment.Start }
                }
            }, 1, 0);

            borcBaslik.Children.Add(new StackLayout
            {
                Children =
                {
                    new Label { Text = "Anapara", TextColor = Color.White, FontSize = kucukYazi, VerticalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.End },
                    new Label { Text = "Karpayı", TextColor = Color.White, FontSize = kucukYazi, VerticalOptions = LayoutOptions.End, HorizontalTextAlignment = TextAlignment.End }
                }
            }, 2, 0);

            borcBaslik.Children.Add(new StackLayout
            {
                Children =
                {
                    new Label { Text = "Ödenen", TextColor = Color.White, FontSize = kucukYazi, VerticalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.End },
                    new Label { Text = "Taksit", TextColor = Color.White, FontSize = kucukYazi, VerticalOptions = LayoutOptions.End, HorizontalTextAlignment = TextAlignment.End }
                }
            }, 3, 0);

            borcBaslik.Children.Add(new StackLayout
            {
                Children =
                {
                    new Label { Text = "Kalan", TextColor = Color.White, FontSize = kucukYazi, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.End }
                }
            }, 4, 0);

            Frame borcBaslikCercevesi = new Frame
            {
                CornerRadius = 5,
                BackgroundColor = baslikRengi,
                HasShadow = true,
                Padding = 3,
                HeightRequest = 40,
                Content = new StackLayout { Children = { borcBaslik } }
            };

            lstBorclarim = new ListView { ItemTemplate = new DataTemplate(LoadBorclarimTemplate) };

            ContentPage borclarimSayfasi = new ContentPage
            {
                Title = "Borçlarım",
                Content = new StackLayout
                {
                    Margin = 3,
                    Children = { filtreCercevesi, borcBaslikCercevesi, lstBorclarim }
                }
            };
            Children.Add(borclarimSayfasi);

            // Ödeme Planı
            Grid planBaslik = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            planBaslik.Children.Add(new StackLayout
            {
                Children =
                {
                    new Label { Text = "Yıl", TextColor = Color.White, FontSize = kucukYazi, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.StartAndExpand }
                }
            }, 0, 0);

            planBaslik.Children.Add(new StackLayout
            {
                Children =
                {
                    new Label { Text = "Ay", TextColor = Color.White, FontSize = kucukYazi, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.StartAndExpand }
                }
            }, 1, 0);

            planBaslik.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Children =
                {
                    new Label { Text = "Tutar", TextColor = Color.White, FontSize = kucukYazi, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.StartAndExpand }
                }
            }, 2, 0);

            Frame planBaslikCercevesi = new Frame
            {
                CornerRadius = 5,
                BackgroundColor = baslikRengi,
                HasShadow = true,
                Padding = 2,
                HeightRequest = 30,
                Content = new StackLayout
                {
                    Padding = 2,
                    VerticalOptions = LayoutOptions.Center,
                    Children = { planBaslik }
                }
            };

            lstOdemePlani = new ListView { ItemTemplate = new DataTemplate(LoadOdemePlaniTemplate) };

            ContentPage odemePlaniSayfasi = new ContentPage
            {
                Title = "Ödeme Planı",
                Content = new StackLayout
                {
                    Margin = 3,
                    Children = { planBaslikCercevesi, lstOdemePlani }
                }
            };
            Children.Add(odemePlaniSayfasi);

            // Borç ve Mahsup
            ContentPage talepSayfasi = new ContentPage { Title = "Borç ve Mahsup" };

            btnBorcTalepSil = new ToolbarItem
            {
                Text = "Sil",
                Order = ToolbarItemOrder.Primary,
                Priority = 3
            };
            btnBorcTalepSil.Clicked += btnBorcTalepSil_Clicked;
            talepSayfasi.ToolbarItems.Add(btnBorcTalepSil);

            Grid talepBaslik = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            talepBaslik.Children.Add(new Label
            {
                Text = "Tarih",
                FontSize = kucukYazi,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center
            }, 0, 0);

            talepBaslik.Children.Add(new Label
            {
                Text = "Tutar",
                FontSize = kucukYazi,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End
            }, 1, 0);

            talepBaslik.Children.Add(new Label
            {
                Text = "Taksit",
                FontSize = kucukYazi,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            }, 2, 0);

            talepBaslik.Children.Add(new Label
            {
                Text = "Açıklama",
                FontSize = kucukYazi,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            }, 3, 0);

            Frame talepBaslikCercevesi = new Frame
            {
                CornerRadius = 5,
                BackgroundColor = baslikRengi,
                Margin = 2,
                Padding = 5,
                HeightRequest = 30,
                HasShadow = true,
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    Children = { talepBaslik }
                }
            };

            lstBorcTaleplerim = new ListView { ItemTemplate = new DataTemplate(LoadBorcTaleplerimTemplate) };
            lstBorcTaleplerim.ItemSelected += lstBorcTaleplerim_ItemSelected;

            StackLayout talepAlani = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                Children = { talepBaslikCercevesi, lstBorcTaleplerim }
            };

            imgButton = new Image
            {
                Source = "add.png",
                WidthRequest = 50
            };

            AbsoluteLayout ekleAlani = new AbsoluteLayout
            {
                Margin = 5,
                Children = { imgButton }
            };
            AbsoluteLayout.SetLayoutFlags(ekleAlani, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(ekleAlani, new Rectangle(1, 1, 0.15, 0.1));

            talepSayfasi.Content = new AbsoluteLayout
            {
                Children = { talepAlani, ekleAlani }
            };
            Children.Add(talepSayfasi);
        }

        object LoadBorclarimTemplate() => SenetSatiriTemplate().CreateContent();

        /// <summary>
        /// Gives the row template a reference back to this page.
        /// </summary>
        object LoadOdemePlaniTemplate() => new OdemePlaniSatiriSablonu { root = this }.LoadDataTemplate();

        object LoadBorcTaleplerimTemplate() => BorcTaleplerimItemTemplate().CreateContent();

        bool _toolbarAdded = false;
        protected override void OnAppearing()
        {
            // The flag keeps the toggle button from being added again each time the page
            // reappears.
            if (!_toolbarAdded)
            {
                _toolbarAdded = true;

                ToolbarItem toolbarArtir = new ToolbarItem()
                {
                    Icon = "down.png",
                    Command = new Command(Visible_Toolbar)
                };
                ToolbarItems.Add(toolbarArtir);

            }
        }

        /// <summary>
        /// Keeps the delete button enabled only while the request list is visible.
        /// </summary>
        void Visible_Toolbar()
        {
            if (lstBorcTaleplerim.IsVisible)
            {
                lstBorcTaleplerim.IsVisible = false;
                btnBorcTalepSil.IsEnabled = false;
            }
            else
            {
                lstBorcTaleplerim.IsVisible = true;
                btnBorcTalepSil.IsEnabled = true;
            }
        }
    }
}
