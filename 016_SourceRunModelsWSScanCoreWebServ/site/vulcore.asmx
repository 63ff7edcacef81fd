<%@ WebService Language="C#" CodeBehind="vulcore.asmx.cs" Class="CyviVia.ManagementSuite.WSVulnerabilityCore.VulCore" %>
