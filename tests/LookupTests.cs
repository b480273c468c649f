/*
 * Exercises the catalog lookup applet. Most tests create their own entries under a fresh prefix,
 * search for it, then check the grid rows and the database. The search criteria stay on the page
 * between posts, so each test clears a field before trying the next one. Tests run one at a time
 * because the assembly turns off parallel execution.
 */
using Xunit;

namespace Welririx.Inventory.ManufacturerPartCatalog.Tests
{
	/// <summary>The search: ManufacturerLookupApplet.</summary>
	public class LookupTests
	{
		/// <summary>
		/// Id of the result grid on the lookup page, used by Rows and the GridOpen event.
		/// </summary>
		private const string Grid = "gdManufacturerCatalogLookup";

		[Fact]
		public void Search_ListsUndeletedEntries_NarrowedByEachCriterion()
		{
			// Both numbers share the prefix, so a prefix search returns just this test's two
			// entries and nothing left by other runs.
			string prefix = Browser.NewNumber(), first = prefix + "A", second = prefix + "B";
			Browser.Create(first, "AC-8100");
			Browser.Create(second, "BC-M8");
			Browser b = Browser.Lookup(prefix);
			// Columns are part, manufacturer part number, description, manufacturer and vendor.
			Assert.Equal(new[] { "P-100 | " + first + " | Desc " + first + " | SKF | ACME", "P-100 | " + second + " | Desc " + second + " | SKF | BOLTCO" }, b.Rows(Grid));
			// The vendor is given in lower case, so one match means the filter ignores case.
			Assert.Single(b.Set("ebVendor", "boltco").Post("SearchGridLayout1:Search").Rows(Grid));
			Assert.Single(b.Set("ebVendor", "").Set("ebVendorPartDescription", "acme hex").Post("SearchGridLayout1:Search").Rows(Grid));
			// Only one criterion is tested at a time; the previous one is emptied in the same
			// chain.
			Assert.Empty(b.Set("ebPartNo", "P-200").Post("SearchGridLayout1:Search").Rows(Grid));
			Assert.Empty(b.Set("ebPartNo", "").Set("ebManufacturer", "GATES").Post("SearchGridLayout1:Search").Rows(Grid));
			// Any nonzero DELETED, here 7, is expected to hide the row. The search that follows
			// clears the remaining criteria to show it.
			Browser.Scalar("update PRTMFGCT set DELETED = 7 where MFGPRTNO = @p0", first);
			Assert.Single(b.Set("ebManufacturer", "").Set("ebVendorPartDescription", "").Post("SearchGridLayout1:Search").Rows(Grid));
		}

		[Fact]
		public void Popups_FillPartNumberAndManufacturer()
		{
			// A popup returns to the lookup form, filling the field from the ticked row.
			Browser b = Browser.Start("ManufacturerLookupApplet").Post(":OpenPartPopup").Post("SearchGridLayout1:Search").Tick("P-300").Post("SearchGridLayout1:Select");
			Assert.Equal("P-300", b.Field("ebPartNo"));
			b.Post(":OnManufacturerPopup").Post("SearchGridLayout1:Search").Tick("BOSCH").Post("SearchGridLayout1:Select");
			Assert.Equal("BOSCH", b.Field("ebManufacturer"));
		}

		[Fact]
		public void Delete_WithNothingTicked_AsksForASelection()
		{
			Browser b = Browser.Start("ManufacturerLookupApplet").Post(":OnManufacturerPartDelete");
			Assert.Contains("Select at least one manufacturer catalog entry.", b.Html);
			Assert.EndsWith("Applet.aspx", b.Url);
		}

		[Fact]
		public void Delete_Cancel_ChangesNothing_OK_MarksDeletedAndDropsLinks()
		{
			string prefix = Browser.NewNumber(), first = prefix + "A", second = prefix + "B";
			Browser.Create(first, "AC-8100");
			Browser.Create(second, "AC-8100", "BC-M8");
			// The two entries share the vendor part AC-8100, so deletion must drop links from
			// both.
			Browser b = Browser.Lookup(prefix).Tick(first).Tick(second).Post(":OnManufacturerPartDelete");
			Assert.EndsWith("ManufacturerPartDeleteConfirm.aspx", b.Url);
			// Cancel returns to the lookup with both rows still listed, and the count just after
			// confirms nothing was marked.
			Assert.Equal(2, b.Post(":OnDeleteConfirmCancel").Rows(Grid).Count);
			Assert.Equal(0L, Browser.Scalar("select count(*) from PRTMFGCT where MFGPRTNO like @p0 and DELETED <> 0", prefix + "%"));
			// Ticks must be added again because every Load drops them.
			b.Tick(first).Tick(second).Post(":OnManufacturerPartDelete").Post("tbMfrPartDeleteConfirm:OnDeleteConfirmOK");
			Assert.Empty(b.Rows(Grid));
			Assert.Equal(2L, Browser.Scalar("select count(*) from PRTMFGCT where MFGPRTNO like @p0 and DELETED = 1", prefix + "%"));
			Assert.Equal(0L, Browser.Scalar("select count(*) from PRTMFGXR x join PRTMFGCT m on m.MFGCTKEY = x.MFGCTKEY where m.MFGPRTNO like @p0", prefix + "%"));
			// A number whose entry was deleted can be created again.
			Browser.Create(first);
			Browser.Lookup(first).Tick(first).Post(":OnManufacturerPartDelete").Post("tbMfrPartDeleteConfirm:OnDeleteConfirmOK");
			// After the number has been deleted twice, its highest DELETED is expected to be 2.
			// The short cast is needed because Assert.Equal compares boxed values and the column
			// comes back as a smallint.
			Assert.Equal((short) 2, Browser.Scalar("select max(DELETED) from PRTMFGCT where MFGPRTNO = @p0", first));
		}

		[Fact]
		public void Open_StartsTheViewerOnTheTickedRow()
		{
			string number = Browser.NewNumber();
			Browser.Create(number);
			Browser b = Browser.View(number);
			Assert.EndsWith("ManufacturerCatalogViewer.aspx", b.Url);
			Assert.Equal(number, b.Field("ebManufacturerPartNumber"));
		}
	}
}
