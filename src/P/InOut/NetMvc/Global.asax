<%@ Application Language="C#" Inherits="P.InOut.NetMvc.GlobalApplication" %>
