<%@ Page Language="C#" MasterPageFile="~/Views/Shared/InOut.Master" Inherits="P.InOut.NetMvc.Views.Updates.Index" %>
<%@ Import Namespace="P.InOut.NetMvc.Controllers" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <form method="post" action="<%= Url.Action("InsertUpdate", "Updates") %>">
        <textarea name="UpdateText" rows="3" cols="50"></textarea>
        <input type="submit" value="Post update" />
    </form>
    <form method="post" action="<%= Url.Action("UpdateStatus", "Updates") %>">
        <input type="text" name="StatusText" size="40" />
        <input type="submit" value="Set status" />
    </form>
    <form method="post" action="<%= Url.Action("UpdateInOutStatus", "Updates") %>">
        <input type="submit" name="InStatus" value="In" />
        <input type="submit" name="InStatus" value="Out" />
    </form>
    <form method="post" action="<%= Url.Action("UpdateInOutStatus", "Updates") %>">
        <select name="InStatus"><option>In</option><option>Out</option></select>
        <select name="OfficeStatus"><option>Office</option><option>Remote</option></select>
        <input type="submit" value="Set where I am" />
    </form>
    <% var status = new ProfileComponentController { Context = ViewContext }; status.Status(); %>
    <%= status.RenderedHtml %>
    <h3>Team updates</h3>
    <ul id="updates"></ul>
</asp:Content>
<asp:Content ContentPlaceHolderID="Col2" runat="server">
    <h3>Statuses</h3>
    <ul id="profiles"></ul>
    <% var team = new UpdateComponentController { Context = ViewContext }; team.TeamUpdates(); %>
    <%= team.RenderedHtml %>
    <% var latest = new UpdateComponentController { Context = ViewContext }; latest.Updates(); %>
    <%= latest.RenderedHtml %>
    <script type="text/javascript">
        var board = { root: '<%= Url.Content("~/") %>', me: '<%= System.Web.Security.Membership.GetUser().ProviderUserKey %>' };
    </script>
    <script type="text/javascript" src="<%= Url.Content("~/Scripts/board.js") %>"></script>
</asp:Content>
