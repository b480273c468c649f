<%@ Control Language="C#" %>
<%-- Stand-in popup of a module that is not here: searches the Manufacturer view and returns the ticked row's Code. --%>
<h2>Select Manufacturer</h2>
<w:SearchGridLayout id="SearchGridLayout1" runat="server">
<p>Code <w:EditBox id="ebCode" runat="server" Bind="Manufacturer.Code"/> Name <w:EditBox id="ebName" runat="server" Bind="Manufacturer.Name"/></p>
<w:Grid id="gdManufacturer" runat="server" Search="Manufacturer" KeyField="Code" Columns="Code,Name"/>
</w:SearchGridLayout>
