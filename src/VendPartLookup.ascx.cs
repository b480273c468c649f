/*
 * Code-behind for the vendor part lookup control, with search boxes, a result grid and navigation.
 * InitializeComponent only hooks an empty load handler before base initialization.
 */
using System;
using System.Web.UI;
using Welririx.UI.Web.Controls;

namespace Welririx.Inventory.ManufacturerPartCatalog
{
	public class VendPartLookup : UserControl
	{
		protected EditBox ebVendPartNumber;
		protected EditBox ebVendPartDescription;
		protected EditBox ebVendCode;
		protected Grid gdVendPartResults;
		protected NavigationBar nbVendPartLookup;
		protected SearchGridLayout SearchGridLayout1;

		private void Page_Load(object sender, EventArgs e)
		{
		}


		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
