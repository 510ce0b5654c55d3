<%@ Page Language="C#" AutoEventWireup="true" Inherits="P.InOut.NetMvc._Default" %>
