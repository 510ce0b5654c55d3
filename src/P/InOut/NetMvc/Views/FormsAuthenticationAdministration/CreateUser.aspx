<%@ Page Language="C#" MasterPageFile="~/Views/Shared/OneCol.master" Inherits="StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration.CreateUser" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <h2>Create a user</h2>
    <p class="error"><%= Html.Encode(ViewData["ErrorMessage"]) %></p>
    <form method="post" action="<%= Url.Action("CreateUser") %>">
        <label>User name <%= Html.TextBox("userName") %></label>
        <label>Email <%= Html.TextBox("emailAddress") %></label>
        <label>Password <%= Html.Password("password") %></label>
        <label>Confirm password <%= Html.Password("passwordConfirm") %></label>
        <input type="submit" value="Create" />
    </form>
</asp:Content>
