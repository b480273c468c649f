/*
 * Search applet that lists vendor catalog entries for the part chosen in its parent applet.
 * PerformSearch builds its own filter from the part number it reads through the parent's
 * GetPartNumber property and passes it to the base search. The vendor popup fills ebVendCode, and
 * ApplyChanges accepts the edits of the grid that raised the event.
 */
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;

namespace Welririx.Inventory.ManufacturerPartCatalog
{
  public class VendorPartLookupApplet : Welririx.Search.SearchApplet
  {
    public VendorPartLookupApplet()
    {
    }

    public override Result InitView()
    {
      return this.InitView(true, true, this.PagePath + "/VendPartLookup.ascx");
    }

    public Result ApplyChanges()
    {
      // The event's source control is taken as a GridState, and its pending edits are accepted.
      return ((GridState) this.GetControlValue(this.VContext.SourceID)).AcceptEdits();
    }

    protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
    {
      Result result = Result.Success;
      string partNumber = this.GetDelegateProperty(this.ParentDelegate, "GetPartNumber").ToString();
      try
      {
        // The incoming wheres are discarded, so only the part number match and the non-deleted
        // filter reach the base search.
        wheres = new DBOperativeCollection();
        wheres.Add(new IDOperativeByCommonID("Inventory", "VendorCatalog.Part.PartNumber", ComparisonOperator.Equals, partNumber));
        wheres.Add(new IDOperativeByCommonID("Inventory", "VendorCatalog.IsDeleted", ComparisonOperator.Equals, 0));
        result = base.PerformSearch(wheres, substitute);
      }
      catch (Exception ex)
      {
        this.OpenErrorBox(ex);
        // After showing the error box, an error result with code 30107 is returned.
        result = new Result(30107L, ResultSeverity.Error, "Error searching in vendor part lookup applet", ex);
      }
      return result;
    }

    public Result OnVendorPopup()
    {
      Result result = Result.Success;
      string vendorCode = (string) this.GetControlValueContaining("ebVendCode");
      result = this.CallChildApplet("Welririx.Resources.VendorPopupApplet", new EventDelegate(this.OnVendorPopupClosed), vendorCode);
      return result;
    }

    public Result OnVendorPopupClosed(params object[] parameters)
    {
      Result result = Result.Success;
      if (parameters != null && parameters.Length > 0)
      {
        string vendorCode = parameters[0].ToString();
        result = result + this.SetControlValue(this.GetDecoratedName("ebVendCode"), vendorCode);
      }
      return result;
    }
  }
}
