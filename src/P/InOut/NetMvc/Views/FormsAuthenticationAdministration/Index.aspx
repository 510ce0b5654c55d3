<%@ Page Language="C#" MasterPageFile="~/Views/Shared/OneCol.master" Inherits="StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration.Index" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <h2>Administration</h2>
    <ul>
        <li><a href="<%= Url.Action("Users") %>">Users</a></li>
        <li><a href="<%= Url.Action("CreateUser") %>">Create a user</a></li>
        <% if ((bool)ViewData["RolesEnabled"]) { %>
        <li><a href="<%= Url.Action("Roles") %>">Roles</a></li>
        <% } %>
        <li><a href="<%= Url.Action("Teams") %>">Teams</a></li>
        <li><a href="<%= Url.Action("Profile") %>">My profile</a></li>
    </ul>
</asp:Content>
