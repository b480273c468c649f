/*
 * Runs the manufacturer catalog search built on ManufacturerCatalogLookup.ascx. Searches are
 * limited to records whose IsDeleted is 0. Deleting works as a soft delete. The selected grid keys
 * are kept in state under "DeletedKey" while a confirmation page is open. DeleteManufacturerPart
 * then reads the keys back and, for each one, deletes the catalog's cross references and stamps a
 * nonzero IsDeleted value that drops the record from later searches. The part and manufacturer
 * popups write the picked value back into the search fields.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.AccessControl;
using Welririx.Search;
using System.Collections;
using System.Data;

namespace Welririx.Inventory.ManufacturerPartCatalog
{
	/// <summary>
	/// Summary description for ManufacturerLookupApplet.
	/// </summary>
	public class ManufacturerLookupApplet : Welririx.Search.SearchApplet
	{
		#region Variable Declarations
		/// <summary>
		/// ID under which the catalog component is kept in CompList.
		/// </summary>
		private const string	m_MANUFACTURERCATALOG	= "ManufacturerCatalog";
		#endregion Variable Declaration

		#region Constructor


		public ManufacturerLookupApplet() : base (  )
		{
		}

		#endregion Constructor

		#region Overrides

        public override Result InitView()
        {
            Result rItem = Result.Success;
            
            rItem = base.InitView(false, PagePath + "/ManufacturerCatalogLookup.ascx");

            return rItem;
        }

		/// <summary>
		/// Adds the manufacturer catalog component used by the lookup
		/// </summary>
		/// <returns></returns>
		protected override Result SetDefaultValues()
		{
			Result rItem = Result.Success;

			try
			{
				rItem = base.SetDefaultValues();

				if (rItem.IsSuccess)
				{
					if(CompList.GetByID(m_MANUFACTURERCATALOG) == null)
					{
						IManufacturerCatalog oManufacturerCatalog = (IManufacturerCatalog)ServerApplication.NewComponent("Welririx.Inventory.ManufacturerCatalog",null,CurrentUser);
						if(oManufacturerCatalog != null)
						{
							CompList.Add(oManufacturerCatalog,m_MANUFACTURERCATALOG);
							oManufacturerCatalog.AddedBy = CurrentUser.Employee.ToString();
							oManufacturerCatalog.AddedDateTime = DateTime.Now;
						}
					}
				}
			}
			catch(Exception ex)
			{
				rItem = new Result(30107,ResultSeverity.Error,@"Error Initializing view in manufacturer catalog lookup applet",ex);				
			}
			return rItem;
		}

        protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// Drops the key list saved by OnManufacturerPartDelete.
			ClearStateValue("DeletedKey");
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// Collects the selected keys and opens the confirmation page only when at least one was
		/// found. The keys are saved first because the confirmation step reads them back from
		/// state.
		/// </summary>
		public Result OnManufacturerPartDelete()
		{
			Result retValue = Result.Success;

			ArrayList pKeys = new ArrayList();
			retValue = GetManufacturerPartKeys(out pKeys);

			if (pKeys.Count > 0)
			{
				SaveStateValue("DeletedKey", pKeys);
				retValue = OpenModalWindow(PagePath + "/ManufacturerPartDeleteConfirm.aspx",400,236,"Manufacturer Part Delete Confirm");
			}

			return ( retValue );
		}

		// Delete Manufacturer Child Confirmation window Cancel button
		public Result OnDeleteConfirmCancel()
		{

			return ( this.CloseView(false) );
		}

		// Delete Manufacturer Child Confirmation window OK button
		public Result OnDeleteConfirmOK()
		{
			// Closes the confirmation window, passing the name of DeleteManufacturerPart.
			return ( CloseModalView("DeleteManufacturerPart" ));
		}

		/// <summary>
		/// Soft-deletes each key saved under "DeletedKey" in order, stopping at the first failure.
		/// Records handled before that failure stay deleted, because each has its own transaction.
		/// The grid is refreshed only if all of them succeeded. An exception from any record is
		/// shown in an error box.
		/// </summary>
		public Result DeleteManufacturerPart()
		{
			Result retValue = Result.Success;
			try
			{

				ArrayList pManufacturerKeys = new ArrayList();
				pManufacturerKeys  = (ArrayList)GetStateValue("DeletedKey");

				if ( pManufacturerKeys.Count > 0 )
				{
					foreach ( int nSelectedKey in pManufacturerKeys )
					{
						retValue = DoManufacturerPartDelete(nSelectedKey);
						if (!retValue.IsSuccess)
						{
							break;
						}
					}

					if (retValue.IsSuccess)
					{
						string sDecorGridName = base.GetDecoratedName(@"gdManufacturerCatalogLookup");
						GridState gsLocalGrid = (GridState)base.GetControlValue(sDecorGridName);
						gsLocalGrid.Refresh(true);
					}
				}
			}
			catch(Exception ex)
			{
				base.OpenErrorBox(ex);
			}

			return ( retValue );
		}

		/// <summary>
		/// Loads the record and does nothing further if the load fails or no data is found.
		/// Otherwise, in one transaction, it computes the IsDeleted value, deletes all the record's
		/// cross references, updates the record, and commits. Any failure rolls back, and an
		/// exception is rethrown after the rollback.
		/// </summary>
		private Result DoManufacturerPartDelete(int nSelectedKey)
		{

			Result rItem = Result.Success;

			IManufacturerCatalog oManufacturerCatalog = (IManufacturerCatalog)CompList.GetByID(m_MANUFACTURERCATALOG);
			if (oManufacturerCatalog != null)
			{
				oManufacturerCatalog.ManufacturerCatalogKey = nSelectedKey;
				rItem = oManufacturerCatalog.LoadByKey();
				
				if (rItem.IsSuccess && !rItem.IsNoDataFound)
				{
					oManufacturerCatalog.BeginTransaction();

					try
					{
						string sql = "";
						short vIsDeleted = 0;
						// Single quotes are doubled so that a part number such as O'Neil stays
						// inside the SQL string literal.
						string sPartNumber = (oManufacturerCatalog.ManufacturerPartNumber ?? "").Replace("'", "''");
						// Takes one more than the largest Deleted value among rows with the same
						// manufacturer part number. For example, existing values 0 and 2 give 3,
						// so every deleted copy of a part number gets its own value and none of
						// them is 0.
						sql = "select max(Deleted)+1 MaxDeleted from PRTMFGCT where MFGPRTNO = '"+sPartNumber+"'";
						DataSet dsIsDeleted = null;
						DataServices.ExecSQL(oManufacturerCatalog.GetProvider(),sql,null,ref dsIsDeleted);
						if (dsIsDeleted.Tables[0].Rows.Count>0)
						{
							foreach(DataRow row in dsIsDeleted.Tables[0].Rows)
							{
								vIsDeleted = short.Parse(row["MaxDeleted"].ToString());
							}
						}
						oManufacturerCatalog.IsDeleted	= vIsDeleted;
						oManufacturerCatalog.ManufacturerParts.Load();
						rItem = DeleteChildren(oManufacturerCatalog.ManufacturerParts);
						if ( rItem.IsSuccess )
						{
							rItem = oManufacturerCatalog.Update();
						}

						if (rItem.IsSuccess)
						{
							rItem = oManufacturerCatalog.CommitTransaction();
							RefreshGrid();
						}
						else
						{
							oManufacturerCatalog.RollBackTransaction();
						}
					}
					catch
					{
						oManufacturerCatalog.RollBackTransaction();
						throw;
					}
				}
			}

			return ( rItem );
		}

		private Result RefreshGrid()
		{
			// Re-runs the search. The override below replaces the null condition list with the
			// IsDeleted filter.
			return ( PerformSearch(null, false) );
		}

		/// <summary>
		/// Deletes each cross reference, stopping at the first failure. The collection is cleared
		/// only if every delete succeeded. A null or empty collection returns Success without doing
		/// anything.
		/// </summary>
		public Result DeleteChildren(IManufacturerCrossReferenceCollection coll)
		{
			Result rItem = Result.Success;
			if ( coll != null && coll.Count > 0 )
			{
				foreach( IManufacturerCrossReference oCrossReference in coll )
				{
					rItem = oCrossReference.Delete();
					if (!rItem.IsSuccess)
					{
						break;
					}
				}

				if ( rItem.IsSuccess )
				{
					rItem = coll.Clear();
				}
			}

			return( rItem );
		}

		/// <summary>
		/// Returns the ManufacturerCatalogKey of each selected grid row. With no rows selected it
		/// shows the localized "SelectItem" message and returns an empty list. If the grid is not
		/// found, it returns an empty list without a message.
		/// </summary>
		private Result GetManufacturerPartKeys(out ArrayList RetKeys)
		{
			Result ret = Result.Success;

			ArrayList pChildKeys = new ArrayList();

			string sDecorGridName			= base.GetDecoratedName(@"gdManufacturerCatalogLookup");
			GridState gsLocalGrid			= (GridState)base.GetControlValue(sDecorGridName);

			// Get Primary Keys
			int ID = 0;

			if (gsLocalGrid != null)
			{			
				if (gsLocalGrid.SelectedRows.Count > 0)
				{
					foreach(GridState.GridRow gr in gsLocalGrid.SelectedRows)
					{
						ID = int.Parse(gr.Cells["ManufacturerCatalogKey"].Value.ToString());
						pChildKeys.Add(ID);
					}
				}
				else
				{
					string sMsgTag = "SelectItem";
					ret += base.LoadLocalString(ref sMsgTag, "SelectItem");
					
					base.OpenMessageBox(sMsgTag);
				}
			}

			RetKeys = pChildKeys;

			return (ret);
		}

        /// <summary>
        /// Perform a search on undeleted items
        /// </summary>
        /// <param name="wheres"></param>
        /// <param name="substitute"></param>
        /// <returns></returns>
        protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        {
            Result rItem = Result.Success;

            try
            {
                // Any conditions passed in are replaced, so every search from this applet uses
                // only the IsDeleted = 0 filter on the manufacturer catalog.
                wheres = new DBOperativeCollection();
                wheres.Add ( new IDOperativeByCommonID(@"Inventory", @"ManufacturerCatalog.IsDeleted", ComparisonOperator.EqualsTo, 0));

                rItem = base.PerformSearch (wheres, substitute);
            }
            catch(Exception ex)
            {
                OpenErrorBox(ex);
                rItem = new Result(30107,ResultSeverity.Error,@"Error searching in manufacturer catalog lookup applet",ex);
            }

            return rItem;
        }


		#region OpenPartPopup

		/// <summary>
		/// Part Number Popup window.
		/// </summary>
		/// <returns></returns>
		public Result OpenPartPopup()
		{
			string sPartNumber = GetControlValueContaining(@"ebPartNo").ToString();

			return ( CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", new EventDelegate(this.ReturnFromPartPopup), sPartNumber) );
		}

		/// <summary>
		/// Part Number Popup window Callback
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		public Result ReturnFromPartPopup(params object[] parameters)
		{
			Result rItem = Result.Success;

			// A bool first argument is skipped, so only an actual value is written into ebPartNo.
			if (parameters != null && parameters.Length > 0 && !(parameters[0] is bool))
			{
				string sPartNumber	= parameters[0].ToString();
				string sDecorEbName	= base.GetDecoratedName(@"ebPartNo");
				rItem += base.SetControlValue(sDecorEbName, sPartNumber);
			}
			return rItem;
		}
		#endregion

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
			Result oResult = Result.Success;

			// Any non-null first argument is written as text into the manufacturer search field.
			if ( parameters != null && parameters.Length > 0)
			{
				String sID = parameters[0].ToString();

				String sDecorEbName = base.GetDecoratedName("ebManufacturer");

				oResult += this.SetControlValue(sDecorEbName, sID);
			}
			return (oResult);
		}
		#endregion OnManufacturerPopup()

		#endregion Custom Methods
	}
}
