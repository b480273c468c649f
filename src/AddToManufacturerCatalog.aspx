<%@ Page Language="C#" Inherits="Welririx.Inventory.ManufacturerPartCatalog.AddToManufacturerCatalog" %>
<html><body><form id="form1" runat="server">
<p>Part number <w:EditBox id="ebPartNumber" runat="server" Bind="ManufacturerCatalog.Part.PartNumber" Required="true"/><w:TextButton runat="server" Text="..." Method="OpenPartPopup" Source="ebPartNumber"/>
Part description <w:EditBox id="ebPartDescription" runat="server" Bind="ManufacturerCatalog.Part.Description"/></p>
<p>Manufacturer part number <w:EditBox id="ebManufacturerPartNumber" runat="server" Bind="ManufacturerCatalog.ManufacturerPartNumber" Required="true"/>
Description <w:EditBox id="ebManufacturerPartDescription" runat="server" Bind="ManufacturerCatalog.Description"/></p>
<p>Manufacturer <w:EditBox id="ebManufacturer" runat="server" Bind="ManufacturerCatalog.Manufacturer"/><w:TextButton runat="server" Text="..." Method="OnManufacturerPopup"/></p>
<w:GroupBox id="gbWarrantyInfo" runat="server" GroupingText="Warranty">
Period <w:EditBox id="ebWarrantyPeriod" runat="server" Bind="ManufacturerCatalog.WarrantyPeriod"/>
Comments <w:EditBox id="ebWarrantyComments" runat="server" Bind="ManufacturerCatalog.WarrantyComments"/>
</w:GroupBox>
<w:GroupBox id="gbComments" runat="server" GroupingText="Comments"><w:HTMLComments id="HTMLComments" runat="server" Bind="ManufacturerCatalog.Comments"/></w:GroupBox>
<w:Grid id="gdVendor" runat="server" Bind="ManufacturerCatalog.ManufacturerParts" Columns="VendorCatalog.Vendor.Code,VendorCatalog.VendorPartNumber" KeyField="VendorCatalog.VendorCatalogKey" AllowDelete="true"/>
<w:TextButton runat="server" Text="Add vendor parts" Method="OpenVendLookupWin"/>
<w:NavigationBar id="nbAddToManufacturerCatalog" runat="server"><w:TextButton runat="server" Text="Save" Method="SaveManufacturerCatalog"/><w:TextButton runat="server" Text="Clear" Method="ClearForm"/></w:NavigationBar>
</form></body></html>
