<%@ Page Language="C#" Inherits="P.InOut.NetMvc.Components.UpdateComponent.Updates" %>
<%@ Import Namespace="P.InOut.NetMvc.Common" %>
<h3>Latest updates</h3>
<ul class="latest-updates">
<% foreach (var update in Model.Updates) { %>
    <li><%= Html.Encode(update.Aspnet_Membership.Aspnet_User.UserName) %>: <%= Utilities.FormatText(update.UpdateText) %>
        <span class="time"><%= Utilities.GetTimeElapsed(update.DateTimeEntered) %></span></li>
<% } %>
</ul>
