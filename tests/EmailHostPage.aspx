<%-- A host page for the e-mail test only: the trade book with EmailReport turned on after
     SetColumnAttributes. The test copies it into the web root while it runs. --%>
<%@ Page Language="C#" %>
<%@ Register Src="~/src/TradeBookUC.ascx" TagName="TradeBookUC" TagPrefix="uc1" %>
<%@ Reference Control="~/src/FTReportGridUC.ascx" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        TradeBookUC1.RegisterEvents();
        TradeBookUC1.SetColumnAttributes();
        ((UserControls_FTReportGridUC)TradeBookUC1.FindControl("FTReportGridUC1")).EmailReport = true;
    }

    protected override void OnLoadComplete(EventArgs e)
    {
        base.OnLoadComplete(e);
        TradeBookUC1.BindTradeBook();
    }

    public override void VerifyRenderingInServerForm(Control control)
    {
    }
</script>
<html>
<body>
    <form id="form1" runat="server">
        <uc1:TradeBookUC ID="TradeBookUC1" runat="server" />
    </form>
</body>
</html>
