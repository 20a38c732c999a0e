/*
 * Menu entry data: an id, a display title, and the page type to open, which defaults to
 * MenuPageDetail.
 */
using System;

namespace DalroVia.Views.Menu
{
    public class MenuPageMenuItem
    {
        public MenuPageMenuItem()
        {
            TargetType = typeof(MenuPageDetail);
        }
        public int Id { get; set; }
        public string Title { get; set; }

        public Type TargetType { get; set; }
    }
}
