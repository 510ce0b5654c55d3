<%@ Page Language="C#" Inherits="P.InOut.NetMvc.Components.UpdateComponent.UserUpdates" %>
<%@ Import Namespace="P.InOut.NetMvc.Common" %>
<ul class="user-updates">
<% foreach (var update in Model.Updates) { %>
    <li><%= Utilities.FormatText(update.UpdateText) %>
        <span class="time"><%= Utilities.GetFormattedDate(update.DateTimeEntered) %>, <%= Utilities.GetTimeElapsed(update.DateTimeEntered) %></span></li>
<% } %>
</ul>
