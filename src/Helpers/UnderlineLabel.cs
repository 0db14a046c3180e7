/*
 * A Label whose text is drawn underlined from the moment it is constructed.
 */
using Xamarin.Forms;

namespace DalsaVio.Helpers
{
    public class UnderlineLabel : Label
    {
        public UnderlineLabel()
        {
            TextDecorations = TextDecorations.Underline;
        }
    }
}
