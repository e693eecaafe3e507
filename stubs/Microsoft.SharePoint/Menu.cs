// Stand-in for SharePoint's web part menu, not SharePoint itself: the items a part adds, each a
// caption, an id and the handler that the host calls when the item is chosen.
using System;
using System.Collections;

namespace Microsoft.SharePoint.WebPartPages
{
	public class Menu
	{
		private ArrayList items = new ArrayList();

		public ArrayList MenuItems
		{
			get {return items;}
		}
	}

	public class MenuItem
	{
		public string Caption;
		public string ID;
		public EventHandler Click;

		public MenuItem(string caption, string id, EventHandler click)
		{
			Caption = caption;
			ID = id;
			Click = click;
		}
	}
}
