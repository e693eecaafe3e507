/*
 * Renders a composite web control: a bordered, full-width table with a read-only request key box,
 * an editable license box and a Register button. On postback the button runs SubmitClick, which
 * copies the license box text into a LicenseEventArgument and raises LicenseEvent to the hosting
 * page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Lorlevo.Licensing
{
	public delegate void LicenseEventHandler(object sender, LicenseEventArgument args); 

	[ToolboxData("<{0}:LorlevoLicenser runat=server></{0}:LorlevoLicenser>")]
	public class LorlevoLicenser : WebControl, INamingContainer
	{
		/// <summary>
		/// Both boxes exist from construction, so RequestKey can be set and LicenseKey read before
		/// CreateChildControls runs; they only render once placed in the table.
		/// </summary>
		protected TextBox tbRequestKey = new TextBox();
		protected TextBox tbLicenseKey = new TextBox();
		protected Button btn;
		protected Table mainTable;

		public event LicenseEventHandler LicenseEvent;

		public string RequestKey 
		{
			get 
			{
				return tbRequestKey.Text;
			}
			set { tbRequestKey.Text = value; }
		}

		public string LicenseKey 
		{
			get {return tbLicenseKey.Text;}
		}

		/// <summary>
		/// Does nothing when no handler is subscribed; otherwise handlers get the raw box text,
		/// which may be empty.
		/// </summary>
		protected void SubmitClick(object sender, EventArgs e)
		{
			if (LicenseEvent!=null) 
			{
				LicenseEventArgument lea = new LicenseEventArgument();
				lea.LicenseKey = tbLicenseKey.Text; 
				LicenseEvent(this, lea);	
			}	
		}

		protected override void CreateChildControls()
		{
			// now, create the necessary child controls

			base.CreateChildControls();

			// Three rows: label and request key, label and license, then the button alone in one
			// cell.
			mainTable = new Table();
			Controls.Add(mainTable);

			mainTable.BorderStyle=BorderStyle.Solid;
			mainTable.Width=Unit.Percentage(100);

			tbRequestKey.Width=Unit.Percentage(100);
			tbRequestKey.ReadOnly = true;

			tbLicenseKey.Width=Unit.Percentage(100);

			TableRow tr = new TableRow();
			mainTable.Rows.Add(tr);	

			TableCell tc = new TableCell();
			tr.Cells.Add(tc);
			tc.Width = Unit.Percentage(10);

			Label lbl = new Label();
			lbl.Text="Key:";
			tc.Controls.Add(lbl);

			tc = new TableCell();
			tr.Cells.Add(tc);
			tc.Controls.Add(tbRequestKey);

			tr = new TableRow();
			mainTable.Rows.Add(tr);	

			tc = new TableCell();
			tr.Cells.Add(tc);

			lbl = new Label();
			lbl.Text="License:";
			tc.Controls.Add(lbl);

			tc = new TableCell();
			tr.Cells.Add(tc);
			tc.Controls.Add(tbLicenseKey);

			tr = new TableRow();
			mainTable.Rows.Add(tr);	


			tc = new TableCell();
			tr.Cells.Add(tc);

			btn = new Button();
			btn.Text = "Register";
			// The handler is attached each time the children are built, so the posted-back button
			// finds SubmitClick.
			btn.Click += new System.EventHandler(this.SubmitClick);
			tc.Controls.Add(btn);
		}
	}
}
