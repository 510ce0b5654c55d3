<%@ Page Language="C#" MasterPageFile="~/Views/Shared/OneCol.master" Inherits="StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration.ListUsers" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <h2>Users</h2>
    <ul>
    <% foreach (var user in Model) { %>
        <li><a href="<%= Url.Action("UserDetails", new { id = user.ProviderUserKey }) %>"><%= Html.Encode(user.UserName) %></a> <%= Html.Encode(user.Email) %></li>
    <% } %>
    </ul>
    <a href="<%= Url.Action("CreateUser") %>">Create a user</a>
</asp:Content>
