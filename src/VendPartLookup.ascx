<%@ Control Language="C#" Inherits="Welririx.Inventory.ManufacturerPartCatalog.VendPartLookup" %>
<h2>Vendor Parts</h2>
<w:SearchGridLayout id="SearchGridLayout1" runat="server">
<p>Vendor part number <w:EditBox id="ebVendPartNumber" runat="server" Bind="VendorCatalog.VendorPartNumber"/>
Description <w:EditBox id="ebVendPartDescription" runat="server" Bind="VendorCatalog.Description"/>
Vendor <w:EditBox id="ebVendCode" runat="server" Bind="VendorCatalog.Vendor.Code"/><w:TextButton runat="server" Text="..." Method="OnVendorPopup"/></p>
<w:Grid id="gdVendPartResults" runat="server" Search="VendorCatalog" KeyField="VendorCatalogKey" Columns="VendorCatalogKey,VendorPartNumber,Vendor.Code,Description"/>
</w:SearchGridLayout>
<w:NavigationBar id="nbVendPartLookup" runat="server"><w:TextButton runat="server" Text="Apply" Method="ApplyChanges" Source="gdVendPartResults"/></w:NavigationBar>
