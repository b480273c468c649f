/*
 * Loads a catalog part's description and deleted flag from PRTCATLG by the PartNumber already set
 * on it.
 */
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	/// <summary>A part of the part catalog.</summary>
	public interface IPartCatalog
	{
		string PartNumber { get; set; }
		string Description { get; set; }
		short IsDeleted { get; set; }
		Result Load();
	}

	/// <summary>One PRTCATLG row, loaded by part number.</summary>
	public class PartCatalog : Component, IPartCatalog
	{
		public string PartNumber { get; set; }
		public string Description { get; set; }
		public short IsDeleted { get; set; }

		public Result Load()
		{
			try
			{
				// PartNumber must be set first; with no matching row the result is NoDataFound and
				// the fields keep their values.
				DataTable t = Query("select DESCR, DELETED from PRTCATLG where PRTNO = @p0", PartNumber);
				if (t.Rows.Count == 0)
					return Result.NoDataFound;
				Description = t.Rows[0]["DESCR"] as string;
				// The cast throws if DELETED is DBNull.
				IsDeleted = (short) t.Rows[0]["DELETED"];
				return Result.Success;
			}
			catch (ResultException ex)
			{
				return ex.Result;
			}
		}
	}
}
