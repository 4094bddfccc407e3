<%@ Application Language="C#" Inherits="VideoOS.Management.Server.GeminiHttpApplication" %>
