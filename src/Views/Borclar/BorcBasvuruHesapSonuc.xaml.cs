/*
 * Shows a debt calculation result page and fills its nrbList view with the result's PnbList
 * entries.
 */
using System.Linq;
using DalsaVio.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio.Views.Borclar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BorcBasvuruHesapSonuc : ContentPage
	{
		public BorcBasvuruHesapSonuc (WrapperDebtCalculate hesaplamaSonuc)
		{
			InitializeComponent ();
            // When PnbList is null, nrbList keeps no items source; otherwise it gets a new list
            // holding those entries.
            if (hesaplamaSonuc.PnbList != null)
                nrbList.ItemsSource = hesaplamaSonuc.PnbList.Select(x => x).ToList();
		}
    }
}
