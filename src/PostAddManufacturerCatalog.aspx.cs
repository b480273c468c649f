/*
 * Code-behind for the page shown after a catalog is saved. It declares the text templates the
 * applet fills, sets the header title during OnInit, and its load handler does nothing.
 */
using Welririx.UI.Web.Controls;
using System;

namespace Welririx.Inventory.ManufacturerPartCatalog
{
  public class PostAddManufacturerCatalog : Welririx.UI.Web.Controls.Page
  {
    protected GroupBox GroupBox2;
    protected NavigationBar NavigationBar1;
    protected TextTemplate ttHeader;
    protected TextTemplate ttMfrPrtNo;
    protected TextTemplate ttMfrDesc;
    protected GroupBox GroupBox1;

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
      this.HeaderTitle = "Create Manufacturer Catalog";
      this.Load += new EventHandler(this.Page_Load);
    }
  }
}
