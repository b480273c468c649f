<%@ Control Language="C#" Inherits="Welririx.Inventory.ManufacturerPartCatalog.ManufacturerCatalogViewer_Comments" %>
<w:HTMLComments id="HTMLComments" runat="server" Bind="ManufacturerCatalog.Comments"/>
