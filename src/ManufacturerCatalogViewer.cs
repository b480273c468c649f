using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.AccessControl;

namespace Welririx.Inventory.ManufacturerPartCatalog
{
	/// <summary>
	/// Summary description for ManufacturerCatalogViewer.
	/// </summary>
	public class ManufacturerCatalogViewer : Welririx.UI.Web.Controls.InfoViewerPage
	{

		/// <summary>
		/// This is the page opened by ManufacturerInfoViewerApplet.PageUrl. That applet reads and
		/// writes edit boxes such as ebPartNumber by name.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebPartDescription;
		protected Welririx.UI.Web.Controls.EditBox ebPartNumber;
	
		/// <summary>
		/// ManufacturerInfoViewerApplet.InitialLoad finds this pane by the ID tpMCInfoViewer and
		/// casts every child to TabPage, so it must hold only TabPage controls.
		/// </summary>
		protected Welririx.UI.Web.Controls.TabPane tpMCInfoViewer;
		protected Welririx.UI.Web.Controls.EditBox ebManufacturerPartNumber;
		protected Welririx.UI.Web.Controls.EditBox ebManufacturer;
		protected Welririx.UI.Web.Controls.EditBox ebManufacturerPartDescription;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.NavigationBar nbManufacturerCatalogViewer;


		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.ebManufacturerPartDescription.TextChanged +=new EventHandler(ebManufacturerPartDescription_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void ebManufacturerPartDescription_TextChanged(object sender, System.EventArgs e)
		{
		
		}

	}
}
