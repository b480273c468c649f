<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.AppletPage" %>
<%-- Stand-in host page of the Welririx framework: shows the top applet's user control view. --%>
<html><body><form id="form1" runat="server"><asp:PlaceHolder id="view" runat="server"/></form></body></html>
