<%@ Page Language="C#" MasterPageFile="~/Views/Shared/OneCol.master" Inherits="StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration.ResetPassword" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <h2>Password reset</h2>
    <p>The new password is: <span class="password"><%= Html.Encode(Model) %></span></p>
</asp:Content>
