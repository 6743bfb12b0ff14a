<%@ Control Language="C#" AutoEventWireup="true" CodeFile="TradeBookUC.ascx.cs" Inherits="UserControls_TradeBookUC" %>
<%@ Register Src="FTReportGridUC.ascx" TagName="FTReportGridUC" TagPrefix="uc1" %>
<uc1:FTReportGridUC ID="FTReportGridUC1" runat="server" />
