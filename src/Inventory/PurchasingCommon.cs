namespace Welririx.Inventory.PurchasingCommon
{
	/// <summary>A vendor's catalog row for a part.</summary>
	public class VendorCatalog
	{
		public int VendorCatalogKey { get; set; }
		public string VendorPartNumber { get; set; }
		public Vendor Vendor { get; } = new Vendor();
	}

	/// <summary>A vendor.</summary>
	public class Vendor
	{
		public string Code { get; set; }
	}
}
