using System;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Search;

namespace Welririx.Inventory.ManufacturerPartCatalog
{
	/// <summary>
	/// Summary description for AddToManufacturerCatalog.		
	/// </summary>
	public class AddToManufacturerCatalog : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Protected fields are bound by ASP.NET to the page's controls with the same ID, so
		/// renaming one needs the same change in the markup.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebPartDescription;
		protected Welririx.UI.Web.Controls.EditBox ebPartNumber;
		protected Welririx.UI.Web.Controls.EditBox ebManufacturerPartDescription;
		protected Welririx.UI.Web.Controls.EditBox ebManufacturer;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments;
		protected Welririx.UI.Web.Controls.GroupBox gbComments;
		protected Welririx.UI.Web.Controls.Grid gdVendor;
		protected Welririx.UI.Web.Controls.EditBox ebWarrantyComments;
		protected Welririx.UI.Web.Controls.EditBox ebWarrantyPeriod;
		protected Welririx.UI.Web.Controls.GroupBox gbWarrantyInfo;
		protected Welririx.UI.Web.Controls.NavigationBar nbAddToManufacturerCatalog;
		protected Welririx.UI.Web.Controls.EditBox ebManufacturerPartNumber;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so HeaderTitle and the Load handler are set
		/// before the base page handles Init.
		/// </summary>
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
			base.HeaderTitle = "Create Manufacturer Catalog";
			this.Load += new System.EventHandler(this.Page_Load);
		}

	}

}
