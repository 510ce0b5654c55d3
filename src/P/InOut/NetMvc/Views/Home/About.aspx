<%@ Page Language="C#" MasterPageFile="~/Views/Shared/OneCol.master" Inherits="P.InOut.NetMvc.Views.Home.About" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <h2>About</h2>
    <p>The In/Out Board: post short updates, say whether you are in or out, at the office or remote,
    and see what your teammates are up to.</p>
</asp:Content>
