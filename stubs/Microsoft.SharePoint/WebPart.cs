// Stand-in for SharePoint's web part base class, not SharePoint itself: it plays the host's part
// for the web parts of this project. Once per request, after the part's child controls exist, it asks
// the part for its menu, renders each menu item as a postback link beside the part, and on that
// postback calls the item's handler.
using System;
using System.Web.UI;

namespace Microsoft.SharePoint.WebPartPages
{
	public class WebPart : Control, INamingContainer, IPostBackEventHandler
	{
		private Menu menu;

		public Menu WebPartMenu
		{
			get {return menu;}
			set {menu = value;}
		}

		public virtual void CreateWebPartMenu()
		{
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			EnsureChildControls();
			CreateWebPartMenu();
		}

		public void RaisePostBackEvent(string eventArgument)
		{
			if (menu == null)
				return;
			foreach (MenuItem item in menu.MenuItems)
			{
				if (item.ID == eventArgument)
					item.Click(this, EventArgs.Empty);
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (menu != null)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				foreach (MenuItem item in menu.MenuItems)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Id, item.ID);
					writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, item.ID));
					writer.RenderBeginTag(HtmlTextWriterTag.A);
					writer.WriteEncodedText(item.Caption);
					writer.RenderEndTag();
				}
				writer.RenderEndTag();
			}
			base.Render(writer);
		}
	}
}
