<%@ Page Language="C#" Inherits="Welririx.Inventory.ManufacturerPartCatalog.ManufacturerPartDeleteConfirm" %>
<html><body><form id="form1" runat="server">
<w:GroupBox id="GroupBox1" runat="server" GroupingText="Manufacturer Part Delete Confirm">Delete the selected manufacturer catalog entries?</w:GroupBox>
<w:NavigationBar id="NavigationBar1" runat="server"><w:TextButton id="tbMfrPartDeleteConfirm" runat="server" Text="OK" Method="OnDeleteConfirmOK"/><w:TextButton runat="server" Text="Cancel" Method="OnDeleteConfirmCancel"/></w:NavigationBar>
</form></body></html>
