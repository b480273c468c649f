<%@ Page Language="C#" Inherits="Welririx.Inventory.ManufacturerPartCatalog.ManufacturerCatalogViewer" %>
<html><body><form id="form1" runat="server">
<w:GroupBox id="GroupBox1" runat="server" GroupingText="Manufacturer catalog entry">
<p>Part number <w:EditBox id="ebPartNumber" runat="server" Bind="ManufacturerCatalog.Part.PartNumber" Required="true"/><w:TextButton runat="server" Text="..." Method="OpenPartPopup"/>
Part description <w:EditBox id="ebPartDescription" runat="server" Bind="ManufacturerCatalog.Part.Description"/></p>
<p>Manufacturer part number <w:EditBox id="ebManufacturerPartNumber" runat="server" Bind="ManufacturerCatalog.ManufacturerPartNumber" Required="true"/>
Description <w:EditBox id="ebManufacturerPartDescription" runat="server" Bind="ManufacturerCatalog.Description"/></p>
<p>Manufacturer <w:EditBox id="ebManufacturer" runat="server" Bind="ManufacturerCatalog.Manufacturer"/><w:TextButton runat="server" Text="..." Method="OnManufacturerPopup"/></p>
</w:GroupBox>
<w:TabPane id="tpMCInfoViewer" runat="server">
<w:TabPage runat="server" Text="Warranty" Moniker="ManufacturerInfoViewerApplet" Method="SwapTab_Warranty"/>
<w:TabPage runat="server" Text="Vendor parts" Moniker="ManufacturerInfoViewerApplet" Method="SwapTab_Vendor"/>
<w:TabPage runat="server" Text="Comments" Moniker="ManufacturerInfoViewerApplet" Method="SwapTab_Comments"/>
</w:TabPane>
<w:NavigationBar id="nbManufacturerCatalogViewer" runat="server"><w:TextButton runat="server" Text="Update" Method="UpdateManufacturerCatalog"/><w:TextButton runat="server" Text="Add vendor parts" Method="OpenVendLookupWin"/></w:NavigationBar>
</form></body></html>
