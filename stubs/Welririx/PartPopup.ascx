<%@ Control Language="C#" %>
<%-- Stand-in popup of a module that is not here: searches the Part view and returns the ticked row's PartNumber. --%>
<h2>Select Part</h2>
<w:SearchGridLayout id="SearchGridLayout1" runat="server">
<p>PartNumber <w:EditBox id="ebPartNumber" runat="server" Bind="Part.PartNumber"/> Description <w:EditBox id="ebDescription" runat="server" Bind="Part.Description"/></p>
<w:Grid id="gdPart" runat="server" Search="Part" KeyField="PartNumber" Columns="PartNumber,Description"/>
</w:SearchGridLayout>
