<%@ Page Language="C#" MasterPageFile="~/Views/Shared/OneCol.master" Inherits="StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration.Roles" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <h2>Roles</h2>
    <ul>
    <% foreach (var role in Model) { %>
        <li><a href="<%= Url.Action("Role", new { id = role }) %>"><%= Html.Encode(role) %></a>
            <form method="post" action="<%= Url.Action("DeleteRole", new { id = role }) %>"><input type="submit" value="Delete" /></form></li>
    <% } %>
    </ul>
    <form method="post" action="<%= Url.Action("CreateRole") %>">
        <%= Html.TextBox("role") %><input type="submit" value="Create role" />
    </form>
</asp:Content>
