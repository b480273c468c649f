<%@ Control Language="C#" Inherits="Welririx.Inventory.ManufacturerPartCatalog.ManufacturerCatalogLookup" %>
<h2>Search Manufacturer Catalog</h2>
<w:SearchGridLayout id="SearchGridLayout1" runat="server">
<p>Part number <w:EditBox id="ebPartNo" runat="server" Bind="ManufacturerCatalog.Part.PartNumber"/><w:TextButton runat="server" Text="..." Method="OpenPartPopup"/>
Vendor <w:EditBox id="ebVendor" runat="server" Bind="ManufacturerCatalog.Vendors"/></p>
<p>Manufacturer part number <w:EditBox id="ebManufacturerPartNumber" runat="server" Bind="ManufacturerCatalog.ManufacturerPartNumber"/>
Vendor part description <w:EditBox id="ebVendorPartDescription" runat="server" Bind="ManufacturerCatalog.VendorPartDescriptions"/></p>
<p>Manufacturer <w:EditBox id="ebManufacturer" runat="server" Bind="ManufacturerCatalog.Manufacturer"/><w:TextButton runat="server" Text="..." Method="OnManufacturerPopup"/></p>
<w:Grid id="gdManufacturerCatalogLookup" runat="server" Search="ManufacturerCatalog" KeyField="ManufacturerCatalogKey" Columns="Part.PartNumber,ManufacturerPartNumber,Description,Manufacturer,Vendors" InfoViewer="Welririx.Inventory.ManufacturerPartCatalog.ManufacturerInfoViewerApplet"/>
</w:SearchGridLayout>
<w:NavigationBar id="nbSearchMfrCatalog" runat="server"><w:TextButton runat="server" Text="Delete" Method="OnManufacturerPartDelete"/></w:NavigationBar>
