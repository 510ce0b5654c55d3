<%@ Page Language="C#" MasterPageFile="~/Views/Shared/OneCol.master" Inherits="StarterKits.Mvc.Membership.Views.FormsAuthenticationAdministration.DisplayUser" %>
<asp:Content ContentPlaceHolderID="Col1" runat="server">
    <% var id = Model.User.ProviderUserKey; %>
    <h2><%= Html.Encode(Model.User.UserName) %></h2>
    <p>Created <%= Model.User.CreationDate %>, last signed in <%= Model.User.LastLoginDate %>.
       <%= Model.User.IsLockedOut ? "Locked out." : "" %></p>
    <form method="post" action="<%= Url.Action("UpdateUser", new { id }) %>">
        <label>Email <%= Html.TextBox("email", Model.User.Email) %></label>
        <label>Approved <%= Html.DropDownList("isApproved", new SelectList(new[] { "true", "false" }, Model.User.IsApproved ? "true" : "false")) %></label>
        <input type="submit" value="Update account" />
    </form>
    <form method="post" action="<%= Url.Action("ResetPassword", new { id }) %>"><input type="submit" value="Reset password" /></form>
    <form method="post" action="<%= Url.Action("UnlockUser", new { id }) %>"><input type="submit" value="Unlock" /></form>
    <form method="post" action="<%= Url.Action("DeleteUser", new { id }) %>"><input type="submit" value="Delete user" /></form>

    <% if (Model.RolesEnabled) { %>
    <h3>Roles</h3>
    <ul>
    <% foreach (var role in Model.UsersRoles) { %>
        <li><%= Html.Encode(role) %>
            <form method="post" action="<%= Url.Action("RemoveUserFromRole", new { id }) %>"><%= Html.Hidden("role", role) %><input type="submit" value="Remove" /></form></li>
    <% } %>
    </ul>
    <form method="post" action="<%= Url.Action("AddUserToRole", new { id }) %>">
        <%= Html.DropDownList("role", new SelectList(Model.AllRoles.Except(Model.UsersRoles))) %><input type="submit" value="Add to role" />
    </form>
    <% } %>

    <h3>Teams</h3>
    <ul>
    <% foreach (var team in Model.UsersTeams) { %>
        <li><%= Html.Encode(team.Description) %>
            <form method="post" action="<%= Url.Action("RemoveUserFromTeam", new { id }) %>"><%= Html.Hidden("teamName", team.Description) %><input type="submit" value="Remove" /></form></li>
    <% } %>
    </ul>
    <form method="post" action="<%= Url.Action("AddUserToTeam", new { id }) %>">
        <%= Html.DropDownList("teamName", new SelectList(Model.AllTeams.Select(t => t.Description).Except(Model.UsersTeams.Select(t => t.Description)))) %><input type="submit" value="Add to team" />
    </form>

    <h3>Profile</h3>
    <form method="post" action="<%= Url.Action("UpdateUserProfile") %>">
        <%= Html.Hidden("UserName", Model.User.UserName) %>
        <!-- #include file="ProfileFields.inc" -->
        <input type="submit" value="Update profile" />
    </form>
</asp:Content>
