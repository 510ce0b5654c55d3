<%@ Page Language="C#" MasterPageFile="~/Views/Shared/OneCol.master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <h2>Sign in</h2>
    <p class="error"><%= Html.Encode(ViewData["ErrorMessage"]) %></p>
    <p class="message"><%= Html.Encode(ViewData["Message"]) %></p>
    <form method="post" action="<%= Url.Action("Login", "FormsAuthentication") %>">
        <%= Html.Hidden("returnUrl", ViewData["ReturnUrl"]) %>
        <label>User name <%= Html.TextBox("userName") %></label>
        <label>Password <%= Html.Password("password") %></label>
        <label><input type="checkbox" name="rememberMe" value="true" /> Remember me</label>
        <input type="submit" value="Sign in" />
    </form>
    <h3>Forgotten your password?</h3>
    <form method="post" action="<%= Url.Action("ResetPassword", "FormsAuthentication") %>">
        <label>Email <%= Html.TextBox("email") %></label>
        <input type="submit" value="Mail me a new password" />
    </form>
    <form method="post" action="<%= Url.Action("RetrievePassword", "FormsAuthentication") %>">
        <label>Email <%= Html.TextBox("email") %></label>
        <input type="submit" value="Mail me my password" />
    </form>
</asp:Content>
