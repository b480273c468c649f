/*
 * Exercises the create form, from its popups and the vendor-part lookup through save, clear,
 * restart and the viewer. Part P-100 and its two vendor parts come from the seeded data and are
 * used throughout. Vendor parts picked before saving sit only in the form's gdVendor grid, and the
 * save writes them as cross-reference rows.
 */
using System.Linq;
using Xunit;

namespace Welririx.Inventory.ManufacturerPartCatalog.Tests
{
	/// <summary>The create form: ManufacturerSetupApplet.</summary>
	public class SetupTests
	{
		/// <summary>
		/// Each call opens a new session, so every test starts from an empty form.
		/// </summary>
		private static Browser Form() => Browser.Start("ManufacturerSetupApplet");

		[Fact]
		public void PartPopup_FillsNumberAndDescription_CancelLeavesThem()
		{
			Browser b = Form().Post("ebPartNumber:OpenPartPopup").Post("SearchGridLayout1:Search").Tick("P-200").Post("SearchGridLayout1:Select");
			Assert.Equal("P-200", b.Field("ebPartNumber"));
			Assert.Equal("Bearing 6204", b.Field("ebPartDescription"));
			// Cancel must leave the values the previous Select filled in.
			b.Post("ebPartNumber:OpenPartPopup").Post("SearchGridLayout1:Cancel");
			Assert.Equal("P-200", b.Field("ebPartNumber"));
			Assert.Equal("Bearing 6204", b.Field("ebPartDescription"));
		}

		[Fact]
		public void ManufacturerPopup_FillsManufacturer()
		{
			Browser b = Form().Post(":OnManufacturerPopup").Post("SearchGridLayout1:Search").Tick("GATES").Post("SearchGridLayout1:Select");
			Assert.Equal("GATES", b.Field("ebManufacturer"));
		}

		[Fact]
		public void VendorLookup_NeedsPartNumber()
		{
			// No part number is set, so the form stays on the create page with a message.
			Browser b = Form().Post(":OpenVendLookupWin");
			Assert.EndsWith("AddToManufacturerCatalog.aspx", b.Url);
			Assert.Contains("Specify a Part Number.", b.Html);
		}

		[Fact]
		public void VendorLookup_ListsUndeletedRowsOfThePart_NarrowedByCriteria()
		{
			Browser b = Form().Set("ebPartNumber", "P-100").Post(":OpenVendLookupWin").Post("SearchGridLayout1:Search");
			// Split('|')[1] picks the second cell of each result row, the vendor part number.
			Assert.Equal(new[] { "AC-8100", "BC-M8" }, b.Rows("gdVendPartResults").Select(r => r.Split('|')[1].Trim()));
			b.Post(":OnVendorPopup").Post("SearchGridLayout1:Search").Tick("BOLTCO").Post("SearchGridLayout1:Select");
			Assert.Equal("BOLTCO", b.Field("ebVendCode"));
			// The vendor code chosen in the popup stays on the form, so this search is narrowed to
			// one vendor's part.
			Assert.Single(b.Post("SearchGridLayout1:Search").Rows("gdVendPartResults"), r => r.Contains("BC-M8"));
		}

		[Fact]
		public void SelectedVendorParts_AreLinkedOnce()
		{
			Browser b = Form().Set("ebPartNumber", "P-100").Post(":OpenVendLookupWin").Post("SearchGridLayout1:Search").Tick("AC-8100").Tick("BC-M8").Post("SearchGridLayout1:Select");
			Assert.Equal(new[] { "ACME | AC-8100", "BOLTCO | BC-M8" }, b.Rows("gdVendor"));
			// Selecting an already linked part again must not add a second row.
			b.Post(":OpenVendLookupWin").Post("SearchGridLayout1:Search").Tick("AC-8100").Post("SearchGridLayout1:Select");
			Assert.Equal(new[] { "ACME | AC-8100", "BOLTCO | BC-M8" }, b.Rows("gdVendor"));
		}

		[Fact]
		public void RemoveVendorPart_DropsItFromTheGridOnly()
		{
			Browser b = Form().Set("ebPartNumber", "P-100").Post(":OpenVendLookupWin").Post("SearchGridLayout1:Search").Tick("AC-8100").Tick("BC-M8").Post("SearchGridLayout1:Select");
			// The removal applies only to the grid; nothing has been saved yet, so no database row
			// exists to delete.
			b.Tick("AC-8100").Post("gdVendor:GridDelete");
			Assert.Equal(new[] { "BOLTCO | BC-M8" }, b.Rows("gdVendor"));
		}

		[Fact]
		public void Save_WritesEntryAndCrossReferences_AndShowsThem()
		{
			string number = Browser.NewNumber();
			Browser b = Browser.Create(number, "AC-8100", "BC-M8");
			Assert.Contains(number, b.Html);
			Assert.Contains("Desc " + number, b.Html);
			// Concatenating four columns checks them in one query. DELETED 0 marks a live entry,
			// and ADDBY holds the value the test expects for the signed-in user.
			Assert.Equal("P-100|0|EMP001|SKF", Browser.Scalar("select PRTNO || '|' || DELETED || '|' || ADDBY || '|' || MFGCODE from PRTMFGCT where MFGPRTNO = @p0", number));
			// Both vendor parts picked in Create must be stored as cross-references.
			Assert.Equal(2L, Browser.Scalar("select count(*) from PRTMFGXR x join PRTMFGCT m on m.MFGCTKEY = x.MFGCTKEY where m.MFGPRTNO = @p0", number));
		}

		[Fact]
		public void Save_RefusesDuplicateNumberAndEmptyRequiredField()
		{
			string number = Browser.NewNumber();
			Browser.Create(number);
			// The number already exists, so the save is refused with a uniqueness message.
			Browser b = Form().Set("ebPartNumber", "P-200").Set("ebManufacturerPartNumber", number).Post(":SaveManufacturerCatalog");
			Assert.Contains("Manufacturer Part Number should be unique.", b.Html);
			// With the number emptied, the required-field check names the field by its id.
			b.Set("ebManufacturerPartNumber", "").Post(":SaveManufacturerCatalog");
			Assert.Contains("A value is required: ebManufacturerPartNumber", b.Html);
			Assert.EndsWith("AddToManufacturerCatalog.aspx", b.Url);
			// Neither failed save may add a row.
			Assert.Equal(1L, Browser.Scalar("select count(*) from PRTMFGCT where MFGPRTNO = @p0", number));
		}

		[Fact]
		public void Clear_EmptiesTheEditBoxes()
		{
			Browser b = Form().Set("ebPartNumber", "P-100").Set("ebManufacturerPartNumber", "X").Set("ebWarrantyPeriod", "12 months").Post(":ClearForm");
			Assert.Equal(new[] { "", "", "" }, new[] { b.Field("ebPartNumber"), b.Field("ebManufacturerPartNumber"), b.Field("ebWarrantyPeriod") });
		}

		[Fact]
		public void CreateAnother_StartsEmpty_AndSavesWithoutTheFirstLinks()
		{
			// Restarting after a save must clear the form and the vendor grid, so no links from
			// the first entry carry over.
			Browser b = Browser.Create(Browser.NewNumber(), "AC-8100").Post(":RestartProcess");
			Assert.Equal("", b.Field("ebManufacturerPartNumber"));
			Assert.Empty(b.Rows("gdVendor"));
			string second = Browser.NewNumber();
			b.Set("ebPartNumber", "P-300").Set("ebManufacturerPartNumber", second).Post(":SaveManufacturerCatalog");
			// The second entry is saved without a vendor lookup, so it must have no
			// cross-references.
			Assert.Equal(0L, Browser.Scalar("select count(*) from PRTMFGXR x join PRTMFGCT m on m.MFGCTKEY = x.MFGCTKEY where m.MFGPRTNO = @p0", second));
			Assert.Equal("P-300", Browser.Scalar("select PRTNO from PRTMFGCT where MFGPRTNO = @p0", second));
		}

		[Fact]
		public void View_OpensTheSavedEntry_CloseReturns()
		{
			string number = Browser.NewNumber();
			// The post-add page can open the viewer on the entry just saved, and Close goes back
			// to it.
			Browser b = Browser.Create(number, "BC-M8").Post(":OpenInfoviewer");
			Assert.EndsWith("ManufacturerCatalogViewer.aspx", b.Url);
			Assert.Equal(number, b.Field("ebManufacturerPartNumber"));
			Assert.Equal(new[] { "BOLTCO | BC-M8" }, b.Rows("gdVendor"));
			Assert.EndsWith("PostAddManufacturerCatalog.aspx", b.Post(":Close").Url);
		}
	}
}
