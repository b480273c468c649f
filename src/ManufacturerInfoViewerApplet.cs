/*
 * Runs the manufacturer catalog info viewer. It keeps one IManufacturerCatalog component in
 * CompList under a fixed ID, loads it by a key held in applet state, and opens
 * ManufacturerCatalogViewer.aspx with its tab pane filled by the Warranty, Vendor and Comments
 * user controls. The "ManufacturerCatalogKey" state value is shared: InitView(objKey) and the next
 * and previous handlers write it, and LoadManufacturerCatalog and UpdateManufacturerCatalog read
 * it, so it must be saved before either runs. Each popup pairs a CallChildApplet call with a
 * callback that writes the picked value back into a page control.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Search;
using Welririx.Inventory;

namespace Welririx.Inventory.ManufacturerPartCatalog
{
    public class ManufacturerInfoViewerApplet : Welririx.UI.Web.InfoViewerApplet
    {

        #region Variable Declarations
		/// <summary>
		/// ID under which the catalog component is stored in and fetched from CompList;
		/// SetDefaultValues, UpdateManufacturerCatalog, OnSelectVendPart and
		/// LoadManufacturerCatalog must all use this same string.
		/// </summary>
		private const string	m_MANUFACTURERCATALOG	= "ManufacturerCatalog";
        #endregion Variable Declaration

        #region Constructor

        public ManufacturerInfoViewerApplet(): base()
        {
        }

        #endregion Constructor

        #region Overrides
        protected override string PageUrl
        {
            get
            {
                return ((this.PagePath + "/ManufacturerCatalogViewer.aspx"));
            }
        }

        /// <summary>
        /// Reads the part number that OpenVendLookupWin saved before opening the vendor part
        /// lookup.
        /// </summary>
        public string GetPartNumber
        {
            get
            {
                return (GetStateValue("PartNumber").ToString());
            }
        }

        /// <summary>
        /// Resets the applet for a new record: the saved part number is cleared, CompList is
        /// emptied, and a fresh catalog component is registered and stamped with the current
        /// employee and time. Each step runs only if the one before succeeded; an exception is
        /// shown in an error box and the Result so far is returned.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result rItem = Result.Success;

            rItem = base.SetDefaultValues();

            SaveStateValue("PartNumber", null);

            try
            {
                if (rItem.IsSuccess)
                {
                    rItem = CompList.Clear();

                    if (rItem.IsSuccess)
                    {
                        IManufacturerCatalog oManufacturerCatalog = (IManufacturerCatalog)ServerApplication.NewComponent("Welririx.Inventory.ManufacturerCatalog",null,CurrentUser);
                        if (oManufacturerCatalog != null)
                        {
                            CompList.Add(oManufacturerCatalog, m_MANUFACTURERCATALOG);
                            oManufacturerCatalog.AddedBy = CurrentUser.Employee.ToString();
                            oManufacturerCatalog.AddedDateTime = DateTime.Now;
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                OpenErrorBox( ex );
             
            }
            return rItem;
        }

		/// <summary>
		/// Removes both state values this applet writes, so a later use of the applet does not see
		/// an old part number or key.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("PartNumber");
            ClearStateValue("ManufacturerCatalogKey");
		} 

        public override Result InitView()
        {
            Result rItem = Result.Success;

            // Opens the viewer page in a window, passing 800 and 636 as its size arguments.
            rItem = base.OpenWindow(PageUrl, 800, 636);

            return rItem;
        }

        /// <summary>
        /// Opens the viewer on one record. objKey must be a boxed int, because the cast below
        /// throws for any other type and the exception ends in the error box. The key is saved to
        /// state before LoadManufacturerCatalog runs, since that method reads it from there.
        /// </summary>
        public override Result InitView(object objKey)
		{
		
			Result rItem = Result.Success;

			try
			{
                rItem = InitInfoViewer(objKey, m_MANUFACTURERCATALOG);
				int iKey = (int)objKey;
				SaveStateValue("ManufacturerCatalogKey", iKey);
				if ( rItem.IsSuccess )
				{
					// The window opens only after the record loads; on a failed load the localized
					// "LoadError" message is shown instead and no window opens.
					rItem = LoadManufacturerCatalog();
					if ( rItem.IsSuccess)
					{
						rItem = InitView();
					}
					else
					{
						string sMsgTag = "LoadError";
						rItem += base.LoadLocalString ( ref sMsgTag, "LoadError");
						base.OpenMessageBox(sMsgTag);
					}
				}
			}
			catch ( Exception ex )
			{
				OpenErrorBox( ex );
			}
			return rItem;
		}

        /// <summary>
        /// Fills the viewer's tab pane once the base load has run. Every child of tpMCInfoViewer is
        /// cast to TabPage, so any other control type there throws. Only tabs whose Moniker matches
        /// this applet's moniker are bound to this instance and get content. The tab's Method
        /// string picks the .ascx to load, and an unknown Method loads nothing. The first failed
        /// load stops the loop.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result rItem = Result.Success;
            try
            {
                rItem = base.InitialLoad();

                ManufacturerCatalogViewer pg = (ManufacturerCatalogViewer)base.VContext.Page;

                TabPane TabControl = ( TabPane )pg.FindControl("tpMCInfoViewer");

                foreach( System.Web.UI.Control ctl in TabControl.Controls )
                {
                    TabPage t = ( TabPage )ctl; 
                    if (t.Moniker == this.VContext.Moniker.MonikerName)
                    {
                        t.AppletId = this.VContext.InstanceId;
                        switch ( t.Method )
                        {
                            case "SwapTab_Warranty":
                                rItem = t.LoadContent( base.PagePath +"/ManufacturerCatalogViewer_Warranty.ascx");
                                break;
                            case "SwapTab_Vendor":
                                rItem = t.LoadContent( base.PagePath +"/ManufacturerCatalogViewer_Vendor.ascx");
                                break;
                            case "SwapTab_Comments":
                                rItem = t.LoadContent( base.PagePath +"/ManufacturerCatalogViewer_Comments.ascx");
                                break;
                        }

                        if ( rItem.HasFailed )
                        {
                            break;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                this.OpenErrorBox(ex);
            }
            return rItem;
        }

        public override Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            // The new key is stored before the base call so that any reload it triggers uses the
            // record being moved to.
            SaveStateValue("ManufacturerCatalogKey", val);
            return base.InfoNextButtonClicked (val, windowClosed);
        }

        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            SaveStateValue("ManufacturerCatalogKey", val);
            return base.InfoPreviousButtonClicked (val, windowClosed);
        }
		#endregion

		#region Custom Methods

		/// <summary>
		/// Saves the catalog inside one transaction. The key comes from state, so the component
		/// writes to the record the viewer opened. If validation fails or no component is
		/// registered, nothing is saved and Success is returned. A failed Update rolls back. An
		/// exception shows an error box, rolls back, and returns an error Result that wraps the
		/// exception.
		/// </summary>
		public Result UpdateManufacturerCatalog()
		{
			Result rItem = Result.Success;

			if ( ValidatePageControls() )
			{
				IManufacturerCatalog oManufacturerCatalog = (IManufacturerCatalog)CompList.GetByID(m_MANUFACTURERCATALOG);
				
				if ( oManufacturerCatalog != null )
				{
                    oManufacturerCatalog.ManufacturerCatalogKey = (int)GetStateValue("ManufacturerCatalogKey");
					try
					{
						oManufacturerCatalog.BeginTransaction();
						// Turned on before Update. OnSelectVendPart calls this method right after
						// adding entries to ManufacturerParts.
						oManufacturerCatalog.ProcessCollectionsRecursively = true;
						rItem = oManufacturerCatalog.Update();

						if ( rItem.IsSuccess )
						{
							oManufacturerCatalog.CommitTransaction();
						}
						else
						{
							oManufacturerCatalog.RollBackTransaction();
						}

						if ( rItem.IsSuccess )
						{
							// The success command is queued only after the commit.
							rItem = Page.AddCommand( new CmdUpdateRecordSuccess());
						}
					}
					catch( Exception ex )
					{
						OpenErrorBox( ex );
						oManufacturerCatalog.RollBackTransaction();
						rItem = new Result(30107,ResultSeverity.Error,@"Error updating in manufacturer catalog info viewer applet",ex);
					}
				}
			}

			return rItem;
		}

        /// <summary>
        /// Requires a part number. An empty value puts a validation message on ebPartNumber and
        /// opens nothing. Otherwise the number is kept in state, where GetPartNumber reads it, and
        /// the vendor part lookup opens with OnSelectVendPart as its callback.
        /// </summary>
        public Result OpenVendLookupWin()
        {
            Result rItem = Result.Success;

            string sPartNumber = GetControlValue("ebPartNumber").ToString();
            if ( (sPartNumber == null) || (sPartNumber.Length == 0) )
            {
                rItem = Page.AddCommand(new CmdSetValidationMsg(@"ebPartNumber", @"Specify a Part Number."));

            }
            else
            {
                SaveStateValue("PartNumber", sPartNumber);
                rItem = CallChildApplet("Welririx.Inventory.ManufacturerPartCatalog.VendorPartLookupApplet", new EventDelegate(this.OnSelectVendPart), null);
            }

            return ( rItem );

        }

        /// <summary>
        /// Callback from the vendor part lookup. obj[0] must be a GridState with at least one
        /// selected row, or nothing happens. Each selected row becomes a new cross reference whose
        /// vendor part number, vendor catalog key and vendor code come from the row's cells of the
        /// same names, and it is added through AddUnique. The catalog is saved only if every add
        /// succeeded, and the vendor grid is refreshed only after a successful save.
        /// </summary>
        public Result OnSelectVendPart(params object[] obj)
        {
            Result rItem = Result.Success;


            if (obj != null && obj.Length > 0 && obj[0] is GridState)
            {
                GridState gs = (GridState)obj[0];

                if (gs != null && gs.SelectedRows.Count > 0)
                {

                    IManufacturerCatalog oManufacturerCatalog = (IManufacturerCatalog)this.CompList.GetByID(m_MANUFACTURERCATALOG);
                    if (oManufacturerCatalog != null)
                    {
                        try
                        {

                            foreach (GridState.GridRow dr in gs.SelectedRows)
                            {
                                IManufacturerCrossReference oManVendor = (IManufacturerCrossReference)ServerApplication.NewComponent("Welririx.Inventory.ManufacturerCrossReference", null, CurrentUser);

                                if (oManVendor != null)
                                {
                                    oManVendor.VendorCatalog.VendorPartNumber = dr.Cells["VendorPartNumber"].Value.ToString();
                                    // The key cell is read as text and parsed, so a cell that is
                                    // not a whole number throws and ends in the error box.
                                    oManVendor.VendorCatalog.VendorCatalogKey = int.Parse(dr.Cells["VendorCatalogKey"].Value.ToString());
                                    oManVendor.VendorCatalog.Vendor.Code = dr.Cells["Vendor.Code"].Value.ToString();
                                    oManVendor.AddedBy = CurrentUser.Employee.ToString();
                                    oManVendor.AddedDateTime = DateTime.Now;
                                }


                                rItem += oManufacturerCatalog.ManufacturerParts.AddUnique(oManVendor);
                            }

                            if (rItem.IsSuccess)
                            {
								rItem = UpdateManufacturerCatalog();
								if ( rItem.IsSuccess)
								{
									string sDecorGridName = base.GetDecoratedName("gdVendor");
									// The grid is looked up by its decorated name, because the raw
									// control ID differs from the one the page renders.
									GridState gsLocalGrid = (GridState)GetControlValue(sDecorGridName);
									gsLocalGrid.Refresh(true);
								}
                            }
                        }
                        catch (Exception ex)
                        {
                            base.OpenErrorBox(ex);
                        }
                    }

                }
            }
            return (rItem);
        }

        public Result OpenPartPopup()
        {
            string sPartNumber = GetControlValueContaining(@"ebPartNumber").ToString();

            return ( CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", new EventDelegate(this.PartPopupClosed), sPartNumber) );
        }

        /// <summary>
        /// Callback from the part popup. A first argument of type bool is skipped, so neither field
        /// changes. Otherwise the part is loaded to fetch its description. If no component is
        /// created, the load fails, or no data is found, the description is set to empty while the
        /// part number is still written.
        /// </summary>
        public Result PartPopupClosed(params object[] info)
        {
            Result rItem = Result.Success;
     
            if (info != null && info.Length > 0 && !(info[0] is bool))
            {
                string sPartNo = info[0].ToString();
                string sPartDesc = "";

                IPartCatalog pCat = (IPartCatalog)NewComponent("Welririx.Inventory.PartCatalog");
                
                if ( pCat != null )
                {
                    pCat.PartNumber = sPartNo;
                    rItem += pCat.Load();
                    if ( rItem.IsSuccess && !rItem.IsNoDataFound )
                    {
                        sPartDesc = pCat.Description;
                    }
                }

                rItem += SetControlValue("ebPartNumber" , sPartNo);
                rItem += SetControlValue("ebPartDescription" , sPartDesc);
            }
            return rItem;
        }

        /// <summary>
        /// Deletes the vendor cross references whose VendorCatalogKey is among the grid's deleted
        /// keys, all in one transaction on the bound collection. For example, deleted keys 12 and
        /// 15 delete and remove the first reference with key 12, then the first with key 15. Keys
        /// with no match are skipped. The changes are committed and the grid refreshed only if
        /// every delete succeeded; otherwise the transaction is rolled back.
        /// </summary>
        protected override Result DeleteGridRows(Welririx.UI.Web.Controls.GridState gs, string comp)
        {
            Result oResult = Result.Success;

            ComponentCollection pcs = (ComponentCollection)GetComponentProperty ( gs.Bind ); 
            int selKey = 0;
            System.Collections.IEnumerator pEnum = gs.DeletedKeys.GetEnumerator();

            pcs.BeginTransaction();

            while ( pEnum.MoveNext() )
            {
                selKey = int.Parse(pEnum.Current.ToString());

                foreach (IManufacturerCrossReference oPartRef in pcs)
                {
                    if ( oPartRef.VendorCatalog.VendorCatalogKey == selKey )
                    {
                        oResult += oPartRef.Delete();

                        // Remove Element from CompCollection
                        pcs.Remove(oPartRef);
                        // Leaving the foreach right after Remove keeps it from enumerating a
                        // collection it has just changed; it also means at most one reference is
                        // deleted for each key.
                        break;
                    }
                }
            }
            if (oResult.IsSuccess)
            {
                Commit(pcs);
                // Referesh the GridState
				 

				gs.Refresh(true);
            }
            else
            {
                pcs.RollBackTransaction();
            }

            return (oResult);
        }

        #region OnManufacturerPopup()

        /// <summary>
        /// Open the manufacturer popup window
        /// </summary>
        public Result OnManufacturerPopup()
        {
            Result oResult = Result.Success;

            String sQuery; //Search value
            sQuery = (string)GetControlValueContaining("ebManufacturer");

            oResult = this.CallChildApplet("Welririx.Resources.ManufacturerPopupApplet",new EventDelegate(this.OnManufacturerPopupClosed),sQuery);
            return (oResult);
        }
        /// <summary>
        ///  Puts the manufacturer picked in the popup into the manufacturer field.
        /// </summary>
        public Result OnManufacturerPopupClosed(params object[] parameters)
        {
            // Any non-null first argument is turned into text and written to the manufacturer
            // field through its decorated name.
            Result oResult = Result.Success;

            if ( parameters != null && parameters.Length > 0)
            {
                 String sID = parameters[0].ToString();

                String sDecorEbName = base.GetDecoratedName("ebManufacturer");

                oResult += this.SetControlValue(sDecorEbName, sID);
            }
            return (oResult);
        }
        #endregion OnManufacturerPopup()

        /// <summary>
        /// Reloads the registered catalog from the key in state. Clear runs first, so values from
        /// the record shown before do not carry over. Returns Success with nothing loaded if no
        /// component is registered.
        /// </summary>
        private Result LoadManufacturerCatalog()
		{
			Result rItem = Result.Success;

			try
			{
				IManufacturerCatalog oManufacturerCatalog = (IManufacturerCatalog)CompList.GetByID(m_MANUFACTURERCATALOG);
				if (oManufacturerCatalog != null)
				{
					rItem = oManufacturerCatalog.Clear();
					if (rItem.IsSuccess)
					{
                        oManufacturerCatalog.ManufacturerCatalogKey = (int)GetStateValue("ManufacturerCatalogKey");
						rItem = oManufacturerCatalog.LoadByKey();
					}
				}

			}
			catch(Exception ex)
			{
				OpenErrorBox(ex);
			}

			return (rItem);
		}
		#endregion Custom Methods
    }
}
