/*
 * A web control that lays out a three-row table with a read-only request-key box, an editable
 * license-key box and a Register button, and raises LicenseEvent with the typed license key when
 * the button is clicked. The text boxes are made in the constructor, so RequestKey can be set
 * before CreateChildControls places them in the table. The button exists only after
 * CreateChildControls, and its Click handler is what fires the event.
 */
namespace Lorlevo.Licensing
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.ComponentModel;

	/// <summary>
	/// Carries the license text box contents to LicenseEvent subscribers.
	/// </summary>
	public class LicenseEventArgument : EventArgs
	{
		public string LicenseKey;
	}

	public delegate void LicenseEventHandler(object sender, LicenseEventArgument args);

	[
		ToolboxData("<{0}:LorlevoLicenser runat=server></{0}:LorlevoLicenser>")
	]
	public class LorlevoLicenser : System.Web.UI.WebControls.WebControl, INamingContainer
	{
		protected TextBox tbRequestKey;
		protected TextBox tbLicenseKey;
		protected Button btn;

		protected Table mainTable;

		private LicenseEventHandler m_LicenseHandler;
		public event LicenseEventHandler LicenseEvent
		{
			add { m_LicenseHandler += value; }
			remove { m_LicenseHandler -= value; }
		}
		public string RequestKey
		{
			get { return tbRequestKey.Text; }
			set { tbRequestKey.Text = value;}
		}
		public string LicenseKey
		{
			get {return tbLicenseKey.Text;}
		}
		protected void SubmitClick(Object sender, EventArgs e)
		{
			// With no subscribers the click does nothing and no argument object is built.
			if (m_LicenseHandler!=null)
			{
				LicenseEventArgument l = new LicenseEventArgument();
				l.LicenseKey = tbLicenseKey.Text;
				m_LicenseHandler(this,l);
			}
		}

		/// <summary>
		/// Text boxes exist from construction so the RequestKey and LicenseKey properties work
		/// before child controls are created.
		/// </summary>
		public LorlevoLicenser() : base() 
		{
			tbRequestKey = new TextBox();

			tbLicenseKey = new TextBox();
		}

		protected override void CreateChildControls() 
		{
			base.CreateChildControls();

			mainTable = new Table();
			this.Controls.Add(mainTable);

			mainTable.BorderStyle = BorderStyle.None;
			mainTable.Width = Unit.Percentage(100);

			tbRequestKey.Width = Unit.Percentage(100);
			// Users cannot edit the request key; only code sets it through RequestKey.
			tbRequestKey.ReadOnly = true;

			tbLicenseKey.Width = Unit.Percentage(100);

			//---Line--------------------------------------
			TableRow tr1 = new TableRow();
			mainTable.Rows.Add(tr1);
			
			//---Request key label
			TableCell cell1 = new TableCell();
			tr1.Cells.Add(cell1);
			cell1.Width = Unit.Percentage(10);

			Label l1 = new Label();
			l1.Text = "Key:";
			cell1.Controls.Add(l1);

			//---Requst key textbox
			TableCell cell2 = new TableCell();
			tr1.Cells.Add(cell2);
			cell2.Controls.Add(tbRequestKey);

			//---Line--------------------------------------
			TableRow tr2 = new TableRow();
			mainTable.Rows.Add(tr2);
			
			//---License key label
			TableCell cell3 = new TableCell();
			tr2.Cells.Add(cell3);

			Label l2 = new Label();
			l2.Text = "License:";
			cell3.Controls.Add(l2);

			//---License key textbox
			TableCell cell4 = new TableCell();
			tr2.Cells.Add(cell4);
			cell4.Controls.Add(tbLicenseKey);

			//---Line--------------------------------------
			TableRow tr3 = new TableRow();
			mainTable.Rows.Add(tr3);
			
			//---Submit btn
			TableCell cell5 = new TableCell();
			tr3.Cells.Add(cell5);

			btn = new Button();
			btn.Text = "Register";
			cell5.Controls.Add(btn);
			// The handler is attached only here, so SubmitClick runs only once CreateChildControls
			// has built the control tree.
			btn.Click += new System.EventHandler(this.SubmitClick);
		}
	}
}
