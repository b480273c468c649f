using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Inventory.ManufacturerPartCatalog
{
    /// <summary>
    /// Summary description for ManufacturerPartDeleteConfirm
    /// </summary>
    public class ManufacturerPartDeleteConfirm : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// ManufacturerLookupApplet.OnManufacturerPartDelete opens this page as a 400 by 236 modal
        /// window after saving the keys to delete in state. The page itself holds no logic.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.TextButton tbMfrPartDeleteConfirm;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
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
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
