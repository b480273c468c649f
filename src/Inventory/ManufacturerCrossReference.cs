using System;
using System.Collections;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Inventory.PurchasingCommon;

namespace Welririx.Inventory
{
	/// <summary>A vendor part linked to a manufacturer catalog entry.</summary>
	public interface IManufacturerCrossReference : IComponent
	{
		VendorCatalog VendorCatalog { get; }
		string AddedBy { get; set; }
		DateTime AddedDateTime { get; set; }
		Result Delete();
	}

	/// <summary>One PRTMFGXR row; Key is 0 until it is inserted.</summary>
	public class ManufacturerCrossReference : Component, IManufacturerCrossReference
	{
		internal int Key;
		public VendorCatalog VendorCatalog { get; } = new VendorCatalog();
		public string AddedBy { get; set; }
		public DateTime AddedDateTime { get; set; }

		public Result Delete()
		{
			DataSet ds = null;
			return DataServices.ExecSQL(GetProvider(), "delete from PRTMFGXR where XRKEY = @p0", new object[] { Key }, ref ds);
		}
	}

	/// <summary>The vendor parts linked to a manufacturer catalog entry.</summary>
	public interface IManufacturerCrossReferenceCollection : IEnumerable
	{
		int Count { get; }
		Result Load();
		Result AddUnique(IComponent component);
		Result Clear();
	}

	/// <summary>The cross references of the owning ManufacturerCatalog; Remove and Clear change memory only.</summary>
	public class ManufacturerCrossReferenceCollection : ComponentCollection, IManufacturerCrossReferenceCollection
	{
		public Result Load()
		{
			Clear();
			try
			{
				foreach (DataRow r in Query("select x.XRKEY, x.VCKEY, x.ADDBY, x.ADDDT, v.VENDPRTNO, v.VENDCODE from PRTMFGXR x join VENDCATL v on v.VCKEY = x.VCKEY where x.MFGCTKEY = @p0 order by x.XRKEY", ((IManufacturerCatalog) Owner).ManufacturerCatalogKey).Rows)
				{
					ManufacturerCrossReference x = new ManufacturerCrossReference { Owner = this, Key = (int) r["XRKEY"], AddedBy = r["ADDBY"] as string, AddedDateTime = (DateTime) r["ADDDT"] };
					x.VendorCatalog.VendorCatalogKey = (int) r["VCKEY"];
					x.VendorCatalog.VendorPartNumber = (string) r["VENDPRTNO"];
					x.VendorCatalog.Vendor.Code = (string) r["VENDCODE"];
					Items.Add(x);
				}
				return Result.Success;
			}
			catch (ResultException ex)
			{
				return ex.Result;
			}
		}

		/// <summary>Adds the cross reference unless one with its vendor catalog key is there.</summary>
		public Result AddUnique(IComponent component)
		{
			IManufacturerCrossReference x = (IManufacturerCrossReference) component;
			if (!Items.Cast<IManufacturerCrossReference>().Any(i => i.VendorCatalog.VendorCatalogKey == x.VendorCatalog.VendorCatalogKey))
			{
				x.Owner = this;
				Items.Add(x);
			}
			return Result.Success;
		}

		/// <summary>Inserts the cross references not yet saved; throws a ResultException when one fails.</summary>
		internal Result InsertNew(int catalogKey)
		{
			foreach (ManufacturerCrossReference x in Items.Cast<ManufacturerCrossReference>().Where(i => i.Key == 0))
				x.Key = (int) Query("insert into PRTMFGXR (MFGCTKEY, VCKEY, ADDBY, ADDDT) values (@p0, @p1, @p2, @p3) returning XRKEY", catalogKey, x.VendorCatalog.VendorCatalogKey, x.AddedBy, x.AddedDateTime).Rows[0][0];
			return Result.Success;
		}
	}
}
