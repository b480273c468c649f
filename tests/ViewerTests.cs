/*
 * Exercises the viewer applet on entries created through the setup form. Entry creates an entry,
 * opens it in the viewer and fills the warranty and comment fields, so the display test covers
 * every tab. Changes to the fields are written only by the update event. Vendor-part links made in
 * the viewer, however, go to the database at once. Previous and Next move through the order of the
 * lookup list from which the viewer was opened.
 */
using Xunit;

namespace Welririx.Inventory.ManufacturerPartCatalog.Tests
{
	/// <summary>The viewer: ManufacturerInfoViewerApplet.</summary>
	public class ViewerTests
	{
		/// <summary>
		/// Returns only the number; the fields are checked later by opening a fresh viewer through
		/// the lookup.
		/// </summary>
		private static string Entry(params string[] vendorParts)
		{
			string number = Browser.NewNumber();
			// Opened from the post-add page, then updated so that warranty period, warranty
			// comments and the HTML comments field are stored.
			Browser.Create(number, vendorParts).Post(":OpenInfoviewer").Set("ebWarrantyPeriod", "2 years").Set("ebWarrantyComments", "parts only").Set("HTMLComments", "Note " + number).Post(":UpdateManufacturerCatalog");
			return number;
		}

		[Fact]
		public void View_ShowsTheHeaderAndTheThreeTabs()
		{
			string number = Entry("AC-8100");
			Browser b = Browser.View(number);
			// The part description comes from the seeded data for P-100, not from the entry
			// itself.
			Assert.Equal(new[] { "P-100", "Hex bolt M8", number, "Desc " + number, "SKF" }, new[] { b.Field("ebPartNumber"), b.Field("ebPartDescription"), b.Field("ebManufacturerPartNumber"), b.Field("ebManufacturerPartDescription"), b.Field("ebManufacturer") });
			Assert.Equal(new[] { "2 years", "parts only", "Note " + number }, new[] { b.Field("ebWarrantyPeriod"), b.Field("ebWarrantyComments"), b.Field("HTMLComments") });
			Assert.Equal(new[] { "ACME | AC-8100" }, b.Rows("gdVendor"));
		}

		[Fact]
		public void Update_WritesTheFields_EmptyRequiredWritesNothing()
		{
			string number = Browser.NewNumber();
			Browser.Create(number);
			// Only the description and warranty period change; the database check reads both in
			// one concatenated value.
			Browser b = Browser.View(number).Set("ebManufacturerPartDescription", "Changed").Set("ebWarrantyPeriod", "5 years").Post(":UpdateManufacturerCatalog");
			Assert.Contains("The record was updated.", b.Html);
			Assert.Equal("Changed|5 years", Browser.Scalar("select DESCR || '|' || WARRPER from PRTMFGCT where MFGPRTNO = @p0", number));
			// An empty part number must stop the whole update, so the new description is not
			// written either.
			b.Set("ebPartNumber", "").Set("ebManufacturerPartDescription", "Lost").Post(":UpdateManufacturerCatalog");
			Assert.Contains("A value is required: ebPartNumber", b.Html);
			Assert.Equal("Changed", Browser.Scalar("select DESCR from PRTMFGCT where MFGPRTNO = @p0", number));
		}

		[Fact]
		public void LinkVendorParts_AreSavedAtOnce_AndNeedAPartNumber()
		{
			string number = Browser.NewNumber();
			Browser.Create(number, "AC-8100");
			Browser b = Browser.View(number).Post(":OpenVendLookupWin").Post("SearchGridLayout1:Search").Tick("BC-M8").Post("SearchGridLayout1:Select");
			Assert.Equal(new[] { "ACME | AC-8100", "BOLTCO | BC-M8" }, b.Rows("gdVendor"));
			// Two links are stored without posting an update.
			Assert.Equal(2L, Browser.Scalar("select count(*) from PRTMFGXR x join PRTMFGCT m on m.MFGCTKEY = x.MFGCTKEY where m.MFGPRTNO = @p0", number));
			// A part number is needed before the vendor lookup can open, as on the create form.
			Assert.Contains("Specify a Part Number.", b.Set("ebPartNumber", "").Post(":OpenVendLookupWin").Html);
		}

		[Fact]
		public void RemoveVendorParts_DeletesTheirRows()
		{
			string number = Browser.NewNumber();
			Browser.Create(number, "AC-8100", "BC-M8");
			Browser b = Browser.View(number).Tick("AC-8100").Post("gdVendor:GridDelete");
			Assert.Equal(new[] { "BOLTCO | BC-M8" }, b.Rows("gdVendor"));
			// The removed row is deleted from the database right away. The test expects the
			// smallest remaining VCKEY to be 2, compared as a boxed int.
			Assert.Equal(2, Browser.Scalar("select min(VCKEY) from PRTMFGXR x join PRTMFGCT m on m.MFGCTKEY = x.MFGCTKEY where m.MFGPRTNO = @p0", number));
		}

		[Fact]
		public void Popups_FillPartAndManufacturer()
		{
			string number = Browser.NewNumber();
			Browser.Create(number);
			// Selecting a part from the popup also refills its description.
			Browser b = Browser.View(number).Post(":OpenPartPopup").Post("SearchGridLayout1:Search").Tick("P-300").Post("SearchGridLayout1:Select");
			Assert.Equal(new[] { "P-300", "V-belt A42" }, new[] { b.Field("ebPartNumber"), b.Field("ebPartDescription") });
			b.Post(":OnManufacturerPopup").Post("SearchGridLayout1:Search").Tick("BOSCH").Post("SearchGridLayout1:Select");
			Assert.Equal("BOSCH", b.Field("ebManufacturer"));
		}

		[Fact]
		public void PreviousNext_ShowTheNeighboursInTheLookupList()
		{
			string prefix = Browser.NewNumber();
			foreach (string s in new[] { "A", "B", "C" })
				Browser.Create(prefix + s);
			// Opening B from a lookup of three entries sets the list that Previous and Next move
			// through.
			Browser b = Browser.Lookup(prefix).Tick(prefix + "B").Post("gdManufacturerCatalogLookup:GridOpen");
			Assert.Equal(prefix + "C", b.Post(":Next").Field("ebManufacturerPartNumber"));
			// At the last entry, Next stays where it is.
			Assert.Equal(prefix + "C", b.Post(":Next").Field("ebManufacturerPartNumber"));
			Assert.Equal(prefix + "B", b.Post(":Previous").Field("ebManufacturerPartNumber"));
			Assert.Equal(prefix + "A", b.Post(":Previous").Field("ebManufacturerPartNumber"));
		}

		[Fact]
		public void ApplyInVendorLookup_KeepsTheResults()
		{
			string number = Browser.NewNumber();
			Browser.Create(number);
			// Applying changes in the vendor lookup must keep both result rows and show no message
			// element.
			Browser b = Browser.View(number).Post(":OpenVendLookupWin").Post("SearchGridLayout1:Search").Post("gdVendPartResults:ApplyChanges");
			Assert.Equal(2, b.Rows("gdVendPartResults").Count);
			Assert.DoesNotContain("class=\"message\"", b.Html);
		}
	}
}
