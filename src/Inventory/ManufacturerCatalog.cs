/*
 * Maps one PRTMFGCT row to a manufacturer catalog entry, together with the catalog part it names
 * and the vendor parts cross-referenced to it. Add and Update write the entry's own columns and
 * then, through SaveParts, insert only the cross references not yet saved, because those rows need
 * the entry's MFGCTKEY. LoadByKey reads the row by ManufacturerCatalogKey, then the part by its
 * part number, then the cross references. Database failures come back as a thrown ResultException,
 * and each public method turns that into its returned Result.
 */
using System;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	/// <summary>A manufacturer catalog entry: its part, manufacturer part number and linked vendor parts.</summary>
	public interface IManufacturerCatalog : IComponent
	{
		int ManufacturerCatalogKey { get; set; }
		string ManufacturerPartNumber { get; set; }
		string Description { get; set; }
		short IsDeleted { get; set; }
		IPartCatalog Part { get; }
		IManufacturerCrossReferenceCollection ManufacturerParts { get; }
		string AddedBy { get; set; }
		DateTime AddedDateTime { get; set; }
		Result Update();
		Result LoadByKey();
		Result Clear();
	}

	/// <summary>One PRTMFGCT row, with its part and its cross references.</summary>
	public class ManufacturerCatalog : Component, IManufacturerCatalog
	{
		public int ManufacturerCatalogKey { get; set; }
		public string ManufacturerPartNumber { get; set; }
		public string Description { get; set; }
		public string Manufacturer { get; set; }
		public string WarrantyPeriod { get; set; }
		public string WarrantyComments { get; set; }
		public string Comments { get; set; }
		/// <summary>
		/// Stored as a short in DELETED; Add's duplicate check treats 0 as not deleted.
		/// </summary>
		public short IsDeleted { get; set; }
		public string AddedBy { get; set; }
		public DateTime AddedDateTime { get; set; }
		public IPartCatalog Part { get; private set; }
		public IManufacturerCrossReferenceCollection ManufacturerParts { get; }

		public ManufacturerCatalog()
		{
			// Both children get this entry as Owner; ManufacturerParts.Load reads its query key
			// from the owner's ManufacturerCatalogKey, so the collection must stay owned by this
			// entry.
			Part = new PartCatalog { Owner = this };
			ManufacturerParts = new ManufacturerCrossReferenceCollection { Owner = this };
		}

		private object[] Values => new object[] { Part.PartNumber, ManufacturerPartNumber, Description, Manufacturer, WarrantyPeriod, WarrantyComments, Comments, IsDeleted };

		/// <summary>Inserts the entry (code 6011 if an undeleted entry has its manufacturer part number).</summary>
		public override Result Add()
		{
			try
			{
				// Only undeleted rows count, so a number used by a row with DELETED = 1 can be
				// added again. The check and the insert are separate statements.
				if (Query("select 1 from PRTMFGCT where MFGPRTNO = @p0 and DELETED = 0", ManufacturerPartNumber).Rows.Count > 0)
					return new Result(6011, ResultSeverity.Error, "Manufacturer part number already exists.");
				// The key generated by the insert comes back through the returning clause. It must
				// be set before SaveParts, which writes it into every new cross reference.
				ManufacturerCatalogKey = (int) Query("insert into PRTMFGCT (PRTNO, MFGPRTNO, DESCR, MFGCODE, WARRPER, WARRCMT, CMTS, DELETED, ADDBY, ADDDT) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9) returning MFGCTKEY", Values.Concat(new object[] { AddedBy, AddedDateTime }).ToArray()).Rows[0][0];
				return SaveParts();
			}
			catch (ResultException ex)
			{
				// Earlier statements that already succeeded are not undone here; the caller gets
				// only the failed Result.
				return ex.Result;
			}
		}

		public Result Update()
		{
			try
			{
				// AddedBy and AddedDateTime are left as first inserted. No row count is checked,
				// so a key with no row changes nothing, and the method still goes on to SaveParts.
				Query("update PRTMFGCT set PRTNO = @p0, MFGPRTNO = @p1, DESCR = @p2, MFGCODE = @p3, WARRPER = @p4, WARRCMT = @p5, CMTS = @p6, DELETED = @p7 where MFGCTKEY = @p8", Values.Append(ManufacturerCatalogKey).ToArray());
				return SaveParts();
			}
			catch (ResultException ex)
			{
				return ex.Result;
			}
		}

		/// <summary>
		/// When ProcessCollectionsRecursively is false, cross references stay in memory only.
		/// InsertNew skips those whose Key is already set, so calling Update after Add does not
		/// insert them twice.
		/// </summary>
		private Result SaveParts() => ProcessCollectionsRecursively ? ((ManufacturerCrossReferenceCollection) ManufacturerParts).InsertNew(ManufacturerCatalogKey) : Result.Success;

		public Result LoadByKey()
		{
			try
			{
				DataTable t = Query("select * from PRTMFGCT where MFGCTKEY = @p0", ManufacturerCatalogKey);
				// On NoDataFound the properties keep whatever values they held before.
				if (t.Rows.Count == 0)
					return Result.NoDataFound;
				DataRow r = t.Rows[0];
				// Columns read with "as string" become null when they hold DBNull. The direct
				// casts of DELETED and ADDDT throw on DBNull instead, and the catch below does not
				// catch that.
				Part.PartNumber = r["PRTNO"] as string;
				ManufacturerPartNumber = r["MFGPRTNO"] as string;
				Description = r["DESCR"] as string;
				Manufacturer = r["MFGCODE"] as string;
				WarrantyPeriod = r["WARRPER"] as string;
				WarrantyComments = r["WARRCMT"] as string;
				Comments = r["CMTS"] as string;
				IsDeleted = (short) r["DELETED"];
				AddedBy = r["ADDBY"] as string;
				AddedDateTime = (DateTime) r["ADDDT"];
				Result rItem = Part.Load();
				// A failed part load stops before the cross references are read.
				// ManufacturerParts.Load clears the collection first, so repeated loads do not
				// pile up items.
				return rItem.HasFailed ? rItem : ManufacturerParts.Load();
			}
			catch (ResultException ex)
			{
				return ex.Result;
			}
		}

		/// <summary>
		/// AddedBy and AddedDateTime are not reset. Part gets a fresh owned instance, and the cross
		/// references are dropped from memory only, with no delete in the database.
		/// </summary>
		public Result Clear()
		{
			ManufacturerCatalogKey = 0;
			ManufacturerPartNumber = Description = Manufacturer = WarrantyPeriod = WarrantyComments = Comments = null;
			IsDeleted = 0;
			Part = new PartCatalog { Owner = this };
			return ManufacturerParts.Clear();
		}
	}
}
