/*
 * Drives a page flow that creates a manufacturer catalog entry. SetDefaultValues registers a fresh
 * catalog component in CompList under the "ManufacturerCatalog" key, and the save, vendor
 * selection and info viewer steps all fetch it by that key. The user picks a part through a popup;
 * OpenVendLookupWin stores its number in state for the vendor lookup child applet, which reads it
 * back through GetPartNumber. Vendor rows picked in the lookup become cross-references on the
 * catalog. Saving adds the catalog inside a transaction; on commit it stores the number and
 * description in state and switches to the post-add page, where InitialLoad shows them.
 */
using Welririx.Core;
using Welririx.Inventory.PurchasingCommon;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;
using System.Collections;

namespace Welririx.Inventory.ManufacturerPartCatalog
{
  public class ManufacturerSetupApplet : ManufacturerSetupBaseApplet
  {
    /// <summary>
    /// Key under which the catalog component is registered in CompList and looked up by
    /// SaveManufacturerCatalog, OnSelectVendPart and OpenInfoviewer.
    /// </summary>
    private const string m_MANUFACTURERCATALOG = "ManufacturerCatalog";

    public ManufacturerSetupApplet()
    {
    }

    /// <summary>
    /// Entry page of the flow; SaveManufacturerCatalog switches to PostAddManufacturerCatalog.aspx
    /// only after a commit.
    /// </summary>
    protected override string PageUrl => this.PagePath + "/AddToManufacturerCatalog.aspx";

    /// <summary>
    /// VendorPartLookupApplet reads this through GetDelegateProperty on its parent;
    /// OpenVendLookupWin stores the value before it opens the lookup.
    /// </summary>
    public string GetPartNumber => this.GetStateValue("PartNumber").ToString();

    public override Result InitView()
    {
      Result result = Result.Success;
      result = this.SetViewPage(this.PageUrl);
      return result;
    }

    protected override Result InitialLoad()
    {
      Result result = Result.Success;
      try
      {
        result = base.InitialLoad();
        // The labels are filled only on the post-add page, from the state values
        // SaveManufacturerCatalog saved after commit; the second label of each template gets the
        // value.
        if (this.VContext.Page.ViewPage == "PostAddManufacturerCatalog.aspx")
        {
          ((TextTemplate) this.FindControl("ttHeader")).Labels[1].Text = this.GetStateValue("ManufacturerPartNumber").ToString();
          ((TextTemplate) this.FindControl("ttMfrPrtNo")).Labels[1].Text = this.GetStateValue("ManufacturerPartNumber").ToString();
          ((TextTemplate) this.FindControl("ttMfrDesc")).Labels[1].Text = this.GetStateValue("ManufacturerPartDescription").ToString();
        }
      }
      catch (Exception ex)
      {
        // An exception is shown in an error box, and the result from base.InitialLoad is still
        // returned.
        this.OpenErrorBox(ex);
      }
      return result;
    }

    protected override Result SetDefaultValues()
    {
      Result result = Result.Success;
      // These three state values are nulled before the base defaults run, so a restarted flow
      // shows nothing from an earlier entry.
      this.SaveStateValue("PartNumber", null);
      this.SaveStateValue("ManufacturerPartNumber", null);
      this.SaveStateValue("ManufacturerPartDescription", null);
      try
      {
        result = base.SetDefaultValues();
        // A new catalog component replaces any registered one, so a restarted flow starts from an
        // empty entry.
        if (result.IsSuccess)
        {
          IManufacturerCatalog manufacturerCatalog = (IManufacturerCatalog) ServerApplication.NewComponent("Welririx.Inventory.ManufacturerCatalog", null, this.CurrentUser);
          if (manufacturerCatalog != null)
          {
            this.CompList.Add(manufacturerCatalog, m_MANUFACTURERCATALOG);
            // Audit fields get the current employee and local time when the component is created,
            // not when it is saved.
            manufacturerCatalog.AddedBy = this.CurrentUser.Employee.ToString();
            manufacturerCatalog.AddedDateTime = DateTime.Now;
          }
        }
      }
      catch (Exception ex)
      {
        this.OpenErrorBox(ex);
      }
      return result;
    }

    protected override void CleanUpStateSettings()
    {
      base.CleanUpStateSettings();
      this.ClearStateValue("PartNumber");
      this.ClearStateValue("ManufacturerPartNumber");
      this.ClearStateValue("ManufacturerPartDescription");
    }

    public Result SaveManufacturerCatalog()
    {
      Result result = Result.Success;
      // Null when SetDefaultValues has registered no component; nothing is saved and Success is
      // returned.
      IManufacturerCatalog manufacturerCatalog = (IManufacturerCatalog) this.CompList.GetByID(m_MANUFACTURERCATALOG);
      if (manufacturerCatalog != null)
      {
        // The part's deleted flag is cleared before validation, so it changes even when validation
        // fails and nothing is saved.
        manufacturerCatalog.Part.IsDeleted = 0;
        if (this.ValidatePageControls())
        {
          try
          {
            manufacturerCatalog.BeginTransaction();
            manufacturerCatalog.ProcessCollectionsRecursively = true;
            manufacturerCatalog.IsDeleted = 0;
            result = manufacturerCatalog.Add();
            if (result.IsSuccess)
            {
              // Commit runs only after a successful Add; if the commit fails, its result is
              // returned and the view stays on the add page.
              result = manufacturerCatalog.CommitTransaction();
              if (result.IsSuccess)
              {
                this.SaveStateValue("ManufacturerPartNumber", manufacturerCatalog.ManufacturerPartNumber);
                this.SaveStateValue("ManufacturerPartDescription", manufacturerCatalog.Description);
                result = this.SetViewPage(this.PagePath + "/PostAddManufacturerCatalog.aspx");
              }
            }
            else
            {
              // A failed Add is rolled back; code 6011 becomes a uniqueness message on
              // ebManufacturerPartNumber, and the AddCommand result replaces the failed one.
              manufacturerCatalog.RollBackTransaction();
              if (result.Code == 6011L)
                result = this.Page.AddCommand(new CmdSetValidationMsg("ebManufacturerPartNumber", "Manufacturer Part Number should be unique. A part with the same number already exists."));
            }
          }
          catch (ResultException ex)
          {
            // Code 6007 thrown during save is reported on the same edit box as a part number
            // clash; other codes return their result. The transaction is rolled back for any
            // ResultException.
            result = ex.Result;
            if (ex.Result.Code == 6007L)
              result = this.Page.AddCommand(new CmdSetValidationMsg("ebManufacturerPartNumber", "Part Number should be unique. A part with the same number already exists."));
            manufacturerCatalog.RollBackTransaction();
          }
        }
      }
      return result;
    }

    public Result ClearForm()
    {
      Result result = Result.Success;
      // Keys are collected first and written in a second loop, so control values are not changed
      // while the enumerator walks them.
      IDictionaryEnumerator enumerator = this.VContext.ControlValues.GetEnumerator();
      ArrayList keys = new ArrayList();
      while (enumerator.MoveNext())
      {
        // A key containing "eb" anywhere, not only as a prefix, is cleared. Only the last
        // SetControlValue result is returned.
        if (enumerator.Key.ToString().IndexOf("eb") != -1)
          keys.Add(enumerator.Key.ToString());
      }
      foreach (object key in keys)
        result = this.SetControlValue(key.ToString(), "");
      return result;
    }

    public Result OpenPartPopup()
    {
      // The source control's value is passed to the part popup as its starting text;
      // PartPopupClosed receives the choice.
      return this.CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", new EventDelegate(this.PartPopupClosed), this.GetControlValueContaining(this.VContext.SourceID).ToString());
    }

    public Result PartPopupClosed(params object[] info)
    {
      Result result = Result.Success;
      // No arguments, or a bool first argument, leaves the fields unchanged; otherwise the first
      // argument is taken as the part number.
      if (info != null && info.Length > 0 && !(info[0] is bool))
      {
        string partNumber = info[0].ToString();
        string partDescription = "";
        IPartCatalog partCatalog = (IPartCatalog) this.NewComponent("Welririx.Inventory.PartCatalog");
        if (partCatalog != null)
        {
          partCatalog.PartNumber = partNumber;
          // The description is set only when Load succeeds and finds data; otherwise it is cleared
          // to an empty string while the part number is still written.
          result += partCatalog.Load();
          if (result.IsSuccess && !result.IsNoDataFound)
            partDescription = partCatalog.Description;
        }
        result = result + this.SetControlValue("ebPartNumber", partNumber) + this.SetControlValue("ebPartDescription", partDescription);
      }
      return result;
    }

    public Result OpenVendLookupWin()
    {
      Result result = Result.Success;
      string partNumber = this.GetControlValue("ebPartNumber").ToString();
      // An empty part number stops the lookup and shows a validation message instead.
      if (partNumber == null || partNumber.Length == 0)
        result = this.Page.AddCommand(new CmdSetValidationMsg("ebPartNumber", "Specify a Part Number."));
      else
      {
        // Stored in state because the lookup applet reads it through GetPartNumber.
        this.SaveStateValue("PartNumber", partNumber);
        result = this.CallChildApplet("Welririx.Inventory.ManufacturerPartCatalog.VendorPartLookupApplet", new EventDelegate(this.OnSelectVendPart), null);
      }
      return result;
    }

    public Result OnSelectVendPart(params object[] obj)
    {
      Result result = Result.Success;
      if (obj != null)
      {
        // Only a GridState first argument with selected rows is handled; anything else returns
        // Success.
        if (obj.Length > 0 && obj[0] is GridState)
        {
          GridState gridState = (GridState) obj[0];
          if (gridState != null)
          {
            if (gridState.SelectedRows.Count > 0)
            {
              IManufacturerCatalog manufacturerCatalog = (IManufacturerCatalog) this.CompList.GetByID(m_MANUFACTURERCATALOG);
              if (manufacturerCatalog != null)
              {
                try
                {
                  // One cross-reference is built per selected row from its VendorPartNumber,
                  // VendorCatalogKey and Vendor.Code cells. A non-numeric key makes int.Parse
                  // throw, and the error box reports it. AddUnique results are combined with +=.
                  foreach (GridState.GridRow selectedRow in gridState.SelectedRows)
                  {
                    IManufacturerCrossReference crossReference = (IManufacturerCrossReference) ServerApplication.NewComponent("Welririx.Inventory.ManufacturerCrossReference", null, this.CurrentUser);
                    if (crossReference != null)
                    {
                      crossReference.VendorCatalog.VendorPartNumber = selectedRow.Cells["VendorPartNumber"].Value.ToString();
                      crossReference.VendorCatalog.VendorCatalogKey = int.Parse(selectedRow.Cells["VendorCatalogKey"].Value.ToString());
                      crossReference.VendorCatalog.Vendor.Code = selectedRow.Cells["Vendor.Code"].Value.ToString();
                      crossReference.AddedBy = this.CurrentUser.Employee.ToString();
                      crossReference.AddedDateTime = DateTime.Now;
                    }
                    result += manufacturerCatalog.ManufacturerParts.AddUnique(crossReference);
                  }
                  // Any failed AddUnique keeps the grid from being refreshed.
                  if (result.IsSuccess)
                    ((GridState) this.GetControlValue("gdVendor")).Refresh(true);
                }
                catch (Exception ex)
                {
                  this.OpenErrorBox(ex);
                }
              }
            }
          }
        }
      }
      return result;
    }

    protected override Result DeleteGridRows(GridState gs, string comp)
    {
      Result result = Result.Success;
      // The grid's bound collection of cross-references is searched once for each deleted key.
      Welririx.Core.Business.ComponentCollection crossReferences = (Welririx.Core.Business.ComponentCollection) this.GetComponentProperty(gs.Bind);
      int vendorCatalogKey = 0;
      IEnumerator enumerator = gs.DeletedKeys.GetEnumerator();
      while (enumerator.MoveNext())
      {
        // Each deleted key is parsed as a VendorCatalogKey, and only the first matching entry is
        // removed. For example, keys "12" and "15" remove the entries keyed 12 and 15. Keys with
        // no match leave the result unchanged, and the last Remove result decides whether the grid
        // refreshes.
        vendorCatalogKey = int.Parse(enumerator.Current.ToString());
        foreach (IManufacturerCrossReference component in crossReferences)
        {
          if (component.VendorCatalog.VendorCatalogKey == vendorCatalogKey)
          {
            result = crossReferences.Remove(component);
            break;
          }
        }
      }
      if (result.IsSuccess)
        gs.Refresh(true);
      return result;
    }

    public Result RestartProcess()
    {
      Result result = Result.Success;
      try
      {
        // SetDefaultValues registers a new catalog component, and the add page is then shown
        // again.
        result = this.SetDefaultValues();
        if (result.IsSuccess)
          result = this.InitView();
      }
      catch (Exception ex)
      {
        this.OpenErrorBox(ex);
      }
      return result;
    }

    public Result OpenInfoviewer()
    {
      Result result = Result.Success;
      try
      {
        IManufacturerCatalog manufacturerCatalog = (IManufacturerCatalog) this.CompList.GetByID(m_MANUFACTURERCATALOG);
        // The viewer gets the catalog key, and no close callback is registered.
        if (manufacturerCatalog != null)
          result = this.CallChildApplet("Welririx.Inventory.ManufacturerPartCatalog.ManufacturerInfoViewerApplet", null, manufacturerCatalog.ManufacturerCatalogKey);
      }
      catch (Exception ex)
      {
        this.OpenErrorBox(ex);
      }
      return result;
    }

    public Result OnManufacturerPopup()
    {
      Result result = Result.Success;
      // The current ebManufacturer text seeds the popup.
      result = this.CallChildApplet("Welririx.Resources.ManufacturerPopupApplet", new EventDelegate(this.OnManufacturerPopupClosed), (string) this.GetControlValueContaining("ebManufacturer"));
      return result;
    }

    public Result OnManufacturerPopupClosed(params object[] parameters)
    {
      Result result = Result.Success;
      if (parameters != null && parameters.Length > 0)
      {
        string manufacturer = parameters[0].ToString();
        // The returned name is written to the decorated ebManufacturer control name.
        result = result + this.SetControlValue(this.GetDecoratedName("ebManufacturer"), manufacturer);
      }
      return result;
    }
  }
}
