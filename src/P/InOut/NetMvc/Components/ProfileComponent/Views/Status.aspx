<%@ Page Language="C#" Inherits="P.InOut.NetMvc.Components.ProfileComponent.Views.Status" %>
<%@ Import Namespace="P.InOut.NetMvc.Common" %>
<div class="status">
    <strong><%= Html.Encode(Model.Profile.Aspnet_Membership.Aspnet_User.UserName) %></strong>:
    <%= Utilities.FormatText(Model.Profile.Status) %>
    (<%= Model.Profile.InStatus ? "In" : "Out" %>, <%= Model.Profile.OfficeStatus ? "Office" : "Remote" %>)
    <br />Office phone: <%= Html.Encode(Model.Profile.OfficePhone) %> Remote phone: <%= Html.Encode(Model.Profile.RemotePhone) %>
    <br /><span class="time">Updated <%= Utilities.GetFormattedDate(Model.Profile.DateTimeLastUpdated) %></span>
</div>
