using System;
using System.Web.UI;

/// <summary>
/// The start page: the signed-in user's trade book, filtered by the query string.
/// </summary>
public partial class _Default : Page
{
    #region Events

    /// <summary>
    /// Sets the trade book's filters from the query string and prepares its grid.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TradeBookUC1.Market = Request.QueryString["Market"] ?? "ALL";
        TradeBookUC1.ProductType = Request.QueryString["ProductType"] ?? "ALL";
        TradeBookUC1.MarketSegmentId = Convert.ToInt32(Request.QueryString["MarketSegmentId"] ?? "0");
        TradeBookUC1.Token = Convert.ToInt32(Request.QueryString["Token"] ?? "0");
        TradeBookUC1.Symbol = Request.QueryString["Symbol"] ?? "";
        TradeBookUC1.IsMobileDevice = Convert.ToBoolean(Request.QueryString["IsMobileDevice"] ?? "false");
        TradeBookUC1.IsPOSChecked = Request.QueryString["IsPOSChecked"] ?? "";
        TradeBookUC1.IsSORChecked = Request.QueryString["IsSORChecked"] ?? "";
        TradeBookUC1.IsSPOSChecked = Request.QueryString["IsSPOSChecked"] ?? "";
        TradeBookUC1.OrderType = Convert.ToInt32(Request.QueryString["OrderType"] ?? "0");
        TradeBookUC1.RegisterEvents();
        TradeBookUC1.SetColumnAttributes();
    }

    /// <summary>
    /// Binds the trade book once the control's own Page_Load has set its tablet flag.
    /// </summary>
    protected override void OnLoadComplete(EventArgs e)
    {
        base.OnLoadComplete(e);
        TradeBookUC1.BindTradeBook();
    }

    /// <summary>
    /// Lets the trade book render its grid for export and e-mail outside the page's own render.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    #endregion
}
