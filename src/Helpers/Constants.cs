using Xamarin.Forms;

namespace DalsaVio.Helpers
{
    public static class Constants
    {
        /// <summary>
        /// Background of the chosen filter button.
        /// </summary>
        public static readonly Color RecordSelectColor = Color.FromHex("#1BBDC8");
    }
}
