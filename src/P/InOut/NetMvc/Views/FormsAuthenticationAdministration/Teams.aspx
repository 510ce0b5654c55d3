<%@ Page Language="C#" MasterPageFile="~/Views/Shared/OneCol.master" Inherits="StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration.Teams" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <h2>Teams</h2>
    <ul>
    <% foreach (var team in Model) { %>
        <li><a href="<%= Url.Action("Team", new { teamName = team }) %>"><%= Html.Encode(team) %></a>
            <form method="post" action="<%= Url.Action("DeleteTeam") %>"><%= Html.Hidden("teamName", team) %><input type="submit" value="Delete" /></form></li>
    <% } %>
    </ul>
    <form method="post" action="<%= Url.Action("CreateTeam") %>">
        <%= Html.TextBox("teamName") %><input type="submit" value="Create team" />
    </form>
</asp:Content>
