<%@ Page Language="C#" Inherits="P.InOut.NetMvc.Components.FormsAuthenticationComponent.Views.LoginName" %>
<span class="login-name"><%= Html.Encode(Model) %></span>
