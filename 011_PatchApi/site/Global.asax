<%@ Application Inherits="PatchApi.WebApiApplication" %>
