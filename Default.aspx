<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="_Default" %>
<%@ Register Src="~/src/TradeBookUC.ascx" TagName="TradeBookUC" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Trade Book</title>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:TradeBookUC ID="TradeBookUC1" runat="server" />
    </form>
</body>
</html>
