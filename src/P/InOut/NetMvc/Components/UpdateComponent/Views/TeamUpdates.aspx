<%@ Page Language="C#" Inherits="P.InOut.NetMvc.Components.UpdateComponent.Views.TeamUpdates" %>
<%@ Import Namespace="P.InOut.NetMvc.Common" %>
<h3>My team</h3>
<% foreach (var member in Model.MemberUpdates) { %>
<div class="member">
    <a href="<%= Url.Action("UserDetail", "Updates", new { id = member.User.UserId }) %>"><%= Html.Encode(member.User.Aspnet_User.UserName) %></a>
    <ul>
    <% foreach (var update in member.Updates) { %>
        <li><%= Utilities.FormatText(update.UpdateText) %> <span class="time"><%= Utilities.GetTimeElapsed(update.DateTimeEntered) %></span></li>
    <% } %>
    </ul>
</div>
<% } %>
