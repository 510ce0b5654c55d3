<%@ Page Language="C#" Inherits="P.InOut.NetMvc.Components.FormsAuthenticationComponent.Views.LoginStatus" %>
<% if (Model.IsAuthenticated) { %>
<a href="<%= Url.Action("Logout", "FormsAuthentication") %>">Sign out</a>
<% } else { %>
<a href="<%= Url.Action("Login", "FormsAuthentication") %>">Sign in</a>
<% } %>
