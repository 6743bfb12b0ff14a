<%@ Control Language="C#" AutoEventWireup="true" CodeFile="FTReportGridUC.ascx.cs" Inherits="UserControls_FTReportGridUC" %>
<div>
    <asp:ImageButton ID="imgExport" runat="server" ImageUrl="~/images/excel.gif" AlternateText="Export to Excel" OnClick="imgExport_Click" />
    <asp:TextBox ID="txtEmailId" runat="server" Visible="false" />
    <asp:ImageButton ID="imgEmail" runat="server" ImageUrl="~/images/email.gif" AlternateText="E-mail" Visible="false" OnClick="imgEmail_Click" />
</div>
<asp:GridView ID="gvReport" runat="server" AutoGenerateColumns="true" OnRowDataBound="gvReport_RowDataBound" />
