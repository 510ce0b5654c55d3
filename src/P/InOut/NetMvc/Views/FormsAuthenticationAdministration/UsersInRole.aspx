<%@ Page Language="C#" MasterPageFile="~/Views/Shared/OneCol.master" Inherits="StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration.UsersInRole" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <h2><%= Html.Encode(Title) %></h2>
    <ul>
    <% foreach (var user in Model.Users) { %>
        <li><a href="<%= Url.Action("UserDetails", new { id = user.ProviderUserKey }) %>"><%= Html.Encode(user.UserName) %></a></li>
    <% } %>
    </ul>
</asp:Content>
