<%@ Control Language="C#" Inherits="Welririx.Inventory.ManufacturerPartCatalog.ManufacturerCatalogViewer_Vendor" %>
<w:Grid id="gdVendor" runat="server" Bind="ManufacturerCatalog.ManufacturerParts" Columns="VendorCatalog.Vendor.Code,VendorCatalog.VendorPartNumber" KeyField="VendorCatalog.VendorCatalogKey" AllowDelete="true"/>
