<%@ Control Language="C#" Inherits="Welririx.Inventory.ManufacturerPartCatalog.ManufacturerCatalogViewer_Warranty" %>
Period <w:EditBox id="ebWarrantyPeriod" runat="server" Bind="ManufacturerCatalog.WarrantyPeriod"/>
Comments <w:EditBox id="ebWarrantyComments" runat="server" Bind="ManufacturerCatalog.WarrantyComments"/>
