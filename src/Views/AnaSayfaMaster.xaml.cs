/*
 * Builds the menu page: the constructor loads the XAML layout, binds the page to a nested view
 * model holding a fixed menu list, then exposes the named list view through a public field.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnaSayfaMaster : ContentPage
    {
        /// <summary>
        /// Refers to the same instance as MenuItemsListView and stays null until the constructor
        /// has run.
        /// </summary>
        public ListView ListView;
        class AnaSayfaMasterViewModel: INotifyPropertyChanged
        {
            public ObservableCollection<AnaSayfaMenuItem> MenuItems { get; set; }

            public AnaSayfaMasterViewModel()
            {
                // Ids skip values, so an item's Id and its list position differ from the fourth
                // entry on; for example, Ayarlar sits at index 3 but has Id 4.
                MenuItems = new ObservableCollection<AnaSayfaMenuItem>(new[]
                {
                    new AnaSayfaMenuItem { Id=0, Title = "Ana Sayfa", IconUrl="home.png" },
                    new AnaSayfaMenuItem { Id=1, Title = "Hesaplarım", IconUrl="account.png" },
                    new AnaSayfaMenuItem { Id=2, Title = "Borçlarım", IconUrl="crd.png" },                    
                    new AnaSayfaMenuItem { Id=4, Title = "Ayarlar", IconUrl="setting.png" },
                    new AnaSayfaMenuItem { Id=5, Title = "Bize Ulaşın", IconUrl="write.png" },                  
                    new AnaSayfaMenuItem { Id=9, Title = "Çıkış", IconUrl="exit.png" },
                });
            }

            #region INotifyPropertyChanged Implementation
            public event PropertyChangedEventHandler PropertyChanged;
            private void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                // With no subscribers the event is null, so returning here avoids a
                // NullReferenceException.
                if (PropertyChanged == null)
                    return;

                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
        }
        public AnaSayfaMaster()
        {
            InitializeComponent();

            BindingContext = new AnaSayfaMasterViewModel();
            // This must follow InitializeComponent, which creates MenuItemsListView; any earlier
            // and the field would get null.
            ListView = MenuItemsListView;
        }
    }
}
