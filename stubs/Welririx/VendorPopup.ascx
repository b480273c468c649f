<%@ Control Language="C#" %>
<%-- Stand-in popup of a module that is not here: searches the Vendor view and returns the ticked row's Code. --%>
<h2>Select Vendor</h2>
<w:SearchGridLayout id="SearchGridLayout1" runat="server">
<p>Code <w:EditBox id="ebCode" runat="server" Bind="Vendor.Code"/> Name <w:EditBox id="ebName" runat="server" Bind="Vendor.Name"/></p>
<w:Grid id="gdVendor" runat="server" Search="Vendor" KeyField="Code" Columns="Code,Name"/>
</w:SearchGridLayout>
