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
	/// Summary description for ManufacturerCatalogViewer_Warranty.
	/// </summary>
	public class ManufacturerCatalogViewer_Warranty : System.Web.UI.UserControl
	{
		/// <summary>
		/// ManufacturerInfoViewerApplet.InitialLoad loads this control into the viewer's
		/// SwapTab_Warranty tab. It only declares the warranty edit boxes.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebWarrantyPeriod;
		protected Welririx.UI.Web.Controls.EditBox ebWarrantyComments;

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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

	}
}
