/*
 * Holds one menu entry's id, title, icon URL and target page type.
 */
using System;

namespace DalsaVio.Views
{
    public class AnaSayfaMenuItem
	{
		public AnaSayfaMenuItem()
		{
			// Defaults to AnaSayfaDetail, and the setter can replace it after construction.
			TargetType = typeof(AnaSayfaDetail);
		}
		public int Id { get; set; }
		public string Title { get; set; }

        public string IconUrl { get; set; }
		public Type TargetType { get; set; }
	}
}
