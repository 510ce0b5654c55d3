<%@ Page Language="C#" MasterPageFile="~/Views/Shared/OneCol.master" Inherits="StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration.Profile" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <h2>My profile</h2>
    <p class="message"><%= Html.Encode(ViewData["SuccessMessage"] ?? TempData["SuccessMessage"]) %></p>
    <p class="error"><%= Html.Encode(TempData["ErrorMessage"]) %></p>
    <form method="post" action="<%= Url.Action("UpdateMyProfile") %>">
        <!-- #include file="ProfileFields.inc" -->
        <input type="submit" value="Update my profile" />
    </form>
    <h3>Change password</h3>
    <form method="post" action="<%= Url.Action("ChangePassword") %>">
        <label>Current password <%= Html.Password("currentPassword") %></label>
        <label>New password <%= Html.Password("newPassword") %></label>
        <label>Confirm new password <%= Html.Password("newPasswordConfirm") %></label>
        <input type="submit" value="Change password" />
    </form>
</asp:Content>
