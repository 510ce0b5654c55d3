<%@ Page Language="C#" MasterPageFile="~/Views/Shared/InOut.Master" Inherits="P.InOut.NetMvc.Views.Updates.UserDetail" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <%= RenderProfileComponent(c => c.DetailStatus((Guid)ViewData["UserId"])) %>
</asp:Content>
<asp:Content ContentPlaceHolderID="Col2" runat="server">
    <h3>Updates</h3>
    <%= RenderUpdateComponent(c => c.UserUpdates((Guid)ViewData["UserId"])) %>
</asp:Content>
