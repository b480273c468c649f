<%@ Page Language="C#" Inherits="Welririx.Inventory.ManufacturerPartCatalog.PostAddManufacturerCatalog" %>
<html><body><form id="form1" runat="server">
<w:GroupBox id="GroupBox1" runat="server" GroupingText="Saved">
<w:TextTemplate id="ttHeader" runat="server"><asp:Label runat="server" Text="Created manufacturer catalog entry"/> <asp:Label runat="server"/></w:TextTemplate>
<w:TextTemplate id="ttMfrPrtNo" runat="server"><asp:Label runat="server" Text="Manufacturer part number:"/> <asp:Label runat="server"/></w:TextTemplate>
<w:TextTemplate id="ttMfrDesc" runat="server"><asp:Label runat="server" Text="Description:"/> <asp:Label runat="server"/></w:TextTemplate>
</w:GroupBox>
<w:GroupBox id="GroupBox2" runat="server"><w:NavigationBar id="NavigationBar1" runat="server"><w:TextButton runat="server" Text="View" Method="OpenInfoviewer"/><w:TextButton runat="server" Text="Create another" Method="RestartProcess"/></w:NavigationBar></w:GroupBox>
</form></body></html>
