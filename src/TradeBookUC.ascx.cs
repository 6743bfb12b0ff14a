/*
 * Shows the logged-in user's trade book in a report grid and lets the user export or email it.
 * BindTradeBook fetches a three-table DataSet and keeps its template-column table and
 * assigned-column list in fields. It then filters the trade rows by the market and product set
 * through the write-only properties and binds them to FTReportGridUC1. The grid's row event then
 * reaches AddHideColumns: the header row is stored in gvHeaderRow, and each later data row finds
 * its columns by the IDs given to those header cells, so the header must arrive before the data
 * rows of the same binding. Desktop, tablet and mobile layouts differ in which columns stay
 * visible and how captions and cell text are built. Export and email rebind the grid, render it to
 * HTML and hand the markup to the grid control; RegisterEvents must be called for any of these
 * grid events to reach this control.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FT;
using FT.TradingBL;
using System.IO;
using FT.GenericBL;
using FT.Constant;

public partial class UserControls_TradeBookUC : FT.BaseUC
{
    /// <summary>
    /// Holds the assigned-column list read from the third table of the trade book DataSet. The
    /// header and data passes look each column ID up in it with Reports.FindColumnIndex and
    /// strFldDelimit, and hide the column when the lookup returns -1.
    /// </summary>
    string strAssignedCols = string.Empty;
    /// <summary>
    /// Delimiter passed with strAssignedCols to FindColumnIndex, so it has to match the separator
    /// used in that list.
    /// </summary>
    string strFldDelimit = "|";

    #region Class Level Variables

    /// <summary>
    /// bMobileDevice only changes through its setter, but bTabletDevice is overwritten in Page_Load
    /// by Utility.IsTabletDevice, so a tablet value set before the page loads does not survive.
    /// </summary>
    protected bool bMobileDevice = false;
    protected bool bTabletDevice = false;

    private User objUser;
    /// <summary>
    /// Template columns from the second table of the trade book DataSet. GetColumnName filters its
    /// default view to turn a column ID into a caption; while this is null, every caption it
    /// returns is empty.
    /// </summary>
    private DataTable dtTemplateCols;
    /// <summary>
    /// Header row captured in the row event. The data-row pass walks this row's cells by position
    /// and reads their IDs, so it must be set and have the same cell order as the data rows. When
    /// it is null, the data pass fails with a NullReferenceException that AddHideColumns wraps and
    /// rethrows.
    /// </summary>
    private GridViewRow gvHeaderRow;
    /// <summary>
    /// Always set to dtTemplateCols.DefaultView, so the RowFilter GetColumnName sets here stays on
    /// the table's shared default view after the method returns.
    /// </summary>
    private DataView dvTemplateCols;
    
    /// <summary>
    /// Compared by exact, case-sensitive text in FilterTradeBook; "ALL", or any name not listed
    /// there, adds no market condition.
    /// </summary>
    private string strMarket = "ALL";
    /// <summary>
    /// Compared in FilterTradeBook with the product texts; a value that matches none of them, "ALL"
    /// included, adds no product condition.
    /// </summary>
    private string strProductType = "0";

    /// <summary>
    /// These values are passed unchanged to Reports.GetTradeBook together with strSymbol, the three
    /// checked strings and intOrderType.
    /// </summary>
    private int intMarketSegmentId = 0;
    private int intToken = 0;

    private string strSymbol = "";
    private string strPOSChecked = "";
    private string strSORChecked = "";
    private string strSPOSChecked = "";

    private int intOrderType = 0;

    /// <summary>
    /// True only while the export handler binds and renders the grid. It makes AddHideColumns set
    /// Visible = false on hidden columns, so they are left out of the rendered markup rather than
    /// kept in it with display:none.
    /// </summary>
    private bool bExcelClick = false;

    #endregion

    #region Public Properties

    /// <summary>
    /// Every public property here is write-only and only stores into its field. Set them before
    /// BindTradeBook, because the query and the filter read the fields during that call.
    /// </summary>
    public string Market
    {
        set
        {
            strMarket = value;
        }
    }

    public string ProductType
    {
        set
        {
            strProductType = value;
        }
    }

    public int MarketSegmentId
    {
        set
        {
            intMarketSegmentId = value;
        }
    }

    public int Token
    {
        set
        {
            intToken = value;
        }
    }

    public string Symbol
    {
        set
        {
            strSymbol = value;
        }
    }

    public bool IsMobileDevice
    {
        set
        {
            bMobileDevice = value;
        }
    }

    public bool IsTabletDevice
    {
        set
        {
            bTabletDevice = value;
        }
    }

    public string IsPOSChecked
    {
        set
        {
            strPOSChecked = value;
        }
    }

    public string IsSORChecked
    {
        set
        {
            strSORChecked = value;
        }
    }

    public string IsSPOSChecked
    {
        set
        {
            strSPOSChecked = value;
        }
    }

    public int OrderType
    {
        set
        {
            intOrderType = value;
        }
    }

    #endregion

    #region Events

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on each load and replaces any value set through IsTabletDevice.
        bTabletDevice = Utility.IsTabletDevice();
    }

    /// <summary>
    /// RegisterEvents
    /// </summary>
    public void RegisterEvents()
    {
        // Uses +=, so each call adds the handlers again; calling this twice makes each handler run
        // twice per event.
        FTReportGridUC1.gvRowEvent += new EventHandler<GridViewRowEventArgs>(FTReportGridUC1_gvRowEvent);
        FTReportGridUC1.gvExportEvent += new EventHandler<ImageClickEventArgs>(FTReportGridUC1_gvExportEvent);
        FTReportGridUC1.gvEmailEvent += new EventHandler<EventArgs>(FTReportGridUC1_gvEmailEvent);
    }

    /// <summary>
    /// SetColumnAttributes
    /// </summary>
    public void SetColumnAttributes()
    {
        // Turns off the grid's CSV, print and email reporting and its custom paging.
        FTReportGridUC1.CSVReport = false;
        FTReportGridUC1.PrintReport = false;
        FTReportGridUC1.EmailReport = false;
        FTReportGridUC1.CustomPaging = false;

        // Both lists hold 18 comma-separated entries; keep them the same length when adding a
        // column. The 5%, 50% and 45% widths sum to 100%.
        FTReportGridUC1.ColumnAlignment = "left,left,left,left,left,left,left,left,left,left,left,left,left,right,left,left,left,left";
        FTReportGridUC1.ColumnSize = "0,5%,0,0,50%,0,0,0,0,0,0,0,0,45%,0,0,0,0";

        FTReportGridUC1.Width = Unit.Percentage(100);


        // The grid styles follow the tablet check.
        bool bTabletDeviceLocal = Utility.IsTabletDevice();

        // Desktop gets the "stTxt" class sets and tablets get their own header, row and
        // alternate-row classes; the footer class is the same for both.
        if (bTabletDeviceLocal == false)
        {
            FTReportGridUC1.GridHeaderCss = "grdHead stTxt";
            FTReportGridUC1.GridRowCss = "grdRows stTxt";
            FTReportGridUC1.GridAltRowCss = "grdAltRows stTxt";
            FTReportGridUC1.GridFooterCss = "grdHead stTxt";
        }
        else
        {

            FTReportGridUC1.GridHeaderCss = "bc5 tc3 bd h25 taC";
            FTReportGridUC1.GridRowCss = "bc6 h25";
            FTReportGridUC1.GridAltRowCss = "bc7 h25";
            FTReportGridUC1.GridFooterCss = "grdHead stTxt";
        }
    }

    #endregion

    #region Public Methods

    public DataSet BindTradeBook()
    {
        DataSet dsTradeBook = null;
        DataView dvTradeBook = null;
        try
        {
            // Kept in the field so FilterTradeBook and the product-type formatting in
            // AddHideColumns can read ManagerVersion without loading the user again.
            objUser = SessionManager.GetLoggedinUser;

            dsTradeBook = Reports.GetTradeBook(objUser.UserInfo.OCProfileDBConString,
                                               objUser.UserInfo.OCTransactionDBConString,
                                               objUser.UserCode, intMarketSegmentId,
                                               intToken, "", strSymbol,
                                               bMobileDevice, objUser.ManagerVersion,
                                               strPOSChecked, strSORChecked, intOrderType, strSPOSChecked,
                                               false, false, false);
            // Both fields must be filled before BindReportGrid, because binding raises the header
            // event, which reads them through GetColumnName and FindColumnIndex. A missing second
            // or third table, or an empty third table, throws here; the exception is logged and
            // the DataSet is returned without being bound.
            dtTemplateCols = dsTradeBook.Tables[1];
            strAssignedCols = Convert.ToString(dsTradeBook.Tables[2].Rows[0][0]);
            // Tablets bind the reshaped table from DisplayData, so the eight columns kept on
            // tablets come first. Other devices bind the first table's view as it is.
            if (bTabletDevice == true)
            {
                DataTable dt = new DataTable();
                DisplayData(ref dt, dsTradeBook);
                dvTradeBook = dt.DefaultView;
            }
            else 
            {
                dvTradeBook = dsTradeBook.Tables[0].DefaultView;
            }
            // An empty filter string leaves the view unfiltered.
            dvTradeBook.RowFilter = FilterTradeBook();
            FTReportGridUC1.BindReportGrid(dvTradeBook);
        }
        catch (Exception ex)
        {
            // On failure the exception is logged and dsTradeBook is returned anyway. It is null if
            // GetTradeBook itself threw, so callers that index Tables then throw in turn.
            ErrorLog.WriteLog("TradeBookUC.ascx", "BindTradeBook", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return dsTradeBook;
    }
    #endregion

    #region TAB COmplete View

    /// <summary>
    /// Creates eight columns in a fixed order and then merges the trade rows in. DataTable.Merge
    /// matches columns by name and, with its default schema handling, appends source columns that
    /// dt lacks after these eight. These are the same eight columns AddHideColumns keeps visible on
    /// tablets.
    /// </summary>
    private void DisplayData(ref DataTable dt,DataSet ds) 
     {
        dt.Columns.Add("31");
        dt.Columns.Add("368");
        dt.Columns.Add("11");
        dt.Columns.Add("12");
        dt.Columns.Add("14");
        dt.Columns.Add("25");
        dt.Columns.Add("18");
        dt.Columns.Add("71");
        dt.Merge(ds.Tables[0]);
     }
    #endregion

    #region Private Methods

    /// <summary>
    /// FilterTradeBook
    /// </summary>
    private string FilterTradeBook()
    {
        // Builds a DataView RowFilter from strMarket and strProductType. For example, Market "NSE
        // DERIVATIVES" with a product equal to strMarginText gives " [1] = 2 and [368] = 'M'", and
        // Market "ALL" with product "ALL" gives "". Any exception returns "", which leaves the
        // view unfiltered.
        string strTradeBookFilter;
        string strMarketFilter;
        string strProductFilter;
        string strMarginText;
        string strDeliveryText;
        try
        {
            strTradeBookFilter = "";
            strMarketFilter = "";
            strProductFilter = "";
            strMarginText = "";
            strDeliveryText = "";
            // Loads the user when the filter runs before BindTradeBook has set it, because
            // ManagerVersion is read below.
            if (objUser == null)
            {
                objUser = SessionManager.GetLoggedinUser;
            }

            // Each market name maps to one value compared against column [1]; "BSE CASH", for
            // example, gives " [1] = 8". Only the first matching branch applies.
            if (strMarket == "NSE CASH")
            {
                strMarketFilter = " [1] = 1";
            }
            else if (strMarket == "NSE DERIVATIVES")
            {
                strMarketFilter = " [1] = 2";
            }
            else if (strMarket == "BSE CASH")
            {
                strMarketFilter = " [1] = 8";
            }
            else if (strMarket == "BSE DERIVATIVES")
            {
                strMarketFilter = " [1] = 4";
            }
            else if (strMarket == "MCX DERIVATIVES")
            {
                strMarketFilter = " [1] = 16";
            }
            else if (strMarket == "NCDEX FUTURES")
            {
                strMarketFilter = " [1] = 64";
            }
            else if (strMarket == "NSEL SPTCOM")
            {
                strMarketFilter = " [1] = 256";
            }
            else if (strMarket == "MSE CURRENCY")
            {
                strMarketFilter = " [1] = 1024";
            }

            else if (strMarket == "NSECDS")
            {
                strMarketFilter = " [1] = 2048";
            }
            else if (strMarket == "MSE EQUITIES")
            {
                strMarketFilter = " [1] = 512";
            }
            else if (strMarket == "MSE DERIVATIVES")
            {
                strMarketFilter = " [1] = 4096";
            }
            else if (strMarket == "DSE EQUITIES")
            {
                strMarketFilter = " [1] = 8192";
            }


            else if (strMarket == "BSE COMMODITY")
            {
                strMarketFilter = " [1] = 16384";
            }
            else if (strMarket == "DGCX")
            {
                strMarketFilter = " [1] = 65536";
            }
            else if (strMarket == "BFX")
            {
                strMarketFilter = " [1] = 262144";
            }
            else if (strMarket == "UCX")
            {
                strMarketFilter = " [1] = 32768";
            }

            else if (strMarket == "ALL")
            {
                strMarketFilter = "";
            }


            if ((objUser.ManagerVersion == "9.1.0.5+") || (GenericConfigManager.MANAGER_VERSION_INTEGRATED_10X_LIST.ContainsKey(objUser.ManagerVersion)))
            {
                strMarginText = Constants.C_S_PRODUCTTYPE_MARGIN_TEXT + "/" + Constants.C_S_PRODUCTTYPE_INTRADAY_TEXT;
            }
            else
            {
                strMarginText = Constants.C_S_PRODUCTTYPE_MARGIN_TEXT;
            }

            if ((objUser.ManagerVersion == "9.1.0.5+") || (GenericConfigManager.MANAGER_VERSION_INTEGRATED_10X_LIST.ContainsKey(objUser.ManagerVersion)))
            {
                strDeliveryText = Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT + "/" + Constants.C_S_PRODUCTTYPE_CARRYFORWARD_TEXT;
            }
            else
            {
                strDeliveryText = Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT;
            }

            #region strProductFilter

            // Maps a product text to a code in column [368]; branches are tried in order and the
            // first equal text wins.
            if (strProductType == strMarginText)
            {
                strProductFilter = "[368] = 'M'";
            }
            else if (strProductType == strDeliveryText)
            {
                strProductFilter = "[368] = 'D'";
            }
            else if (strProductType == Constants.C_S_PRODUCTTYPE_MTF_TEXT)
            {
                strProductFilter = "[368] = 'MF'";
            }
            else if (strProductType == Constants.C_S_PRODUCTTYPE_MP_TEXT)
            {
                strProductFilter = "[368] = 'MP'";
            }
            else if (strProductType == Constants.C_S_PRODUCTTYPE_PTST_TEXT)
            {
                strProductFilter = "[368] = 'PT'";
            }
            else if (strProductType == Constants.C_S_PRODUCTTYPE_AMO_MARGIN_TEXT)
            {
                strProductFilter = "[368] = 'AM'";
            }
            else if (strProductType == Constants.C_S_PRODUCTTYPE_AMO_DELIVERY_TEXT)
            {
                strProductFilter = "[368] = 'AD'";
            }
            else if (strProductType == "ALL")
            {
                strProductFilter = "";
            }

            #endregion

            #region strTradeBookFilter

            // The two parts are joined with " and " only when both are non-empty, so the
            // expression never starts or ends with a dangling "and".
            if ((strMarketFilter == ""))
            {
                if (strProductFilter == "")
                {
                    strTradeBookFilter = "";
                }
                else
                {
                    strTradeBookFilter = strProductFilter;
                }
            }
            else
            {
                if (strProductFilter == "")
                {
                    strTradeBookFilter = strMarketFilter;
                }
                else
                {
                    strTradeBookFilter = strMarketFilter + " and " + strProductFilter;
                }
            }

            #endregion

            return strTradeBookFilter;
        }
        catch
        {
            return "";
        }
    }

    /// <summary>
    /// FTReportGridUC1_gvRowEvent
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FTReportGridUC1_gvRowEvent(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // The header row is stored before its cells are processed, so the data rows bound
            // after it can look up column IDs through gvHeaderRow.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                gvHeaderRow = e.Row;
                AddHideColumns(e.Row, true);
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                AddHideColumns(e.Row, false);
            }
        }
        catch (Exception ex)
        {
            // An exception rethrown by AddHideColumns is logged here and does not leave the row
            // event; the row keeps whatever changes were made before the failure.
            ErrorLog.WriteLog("TradeBookUC.ascx", "FTReportGridUC1_gvRowEvent", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// AddHideColumns
    /// </summary>
    /// <param name="grRow"></param>
    private void AddHideColumns(GridViewRow grRow, bool bHeaderRow)
    {
        // The header pass sets each header cell's ID to its trimmed upper-case text, then sets
        // captions, alignment and visibility per device. The data pass reads those IDs from
        // gvHeaderRow and reformats the cell at the same index in the row. Any exception is
        // wrapped with the method name and rethrown to the row event.
        try
        {
            String strColumnID = "";
            if (bHeaderRow == true)
            {
                #region bHeaderRow==true

                for (int i = 0; i < grRow.Cells.Count; i++)
                {
                    // The ID comes from the bound column name before any caption replaces the
                    // text. Later lookups, including the data pass, read the ID, so changing
                    // captions does not affect them.
                    grRow.Cells[i].ID = grRow.Cells[i].Text.ToUpper().Trim();
                    strColumnID = grRow.Cells[i].ID;


                    // The ID is also written as a "name" attribute on the rendered header cell.
                    grRow.Cells[i].Attributes.Add("name", strColumnID);
                    // Desktop only. Columns 10, 47, 48 and 399 are hidden by inline style and keep
                    // their raw text. Every other column gets its alignment and caption, and is
                    // hidden when it is not in strAssignedCols or when SOR is off.
                    if ((bMobileDevice == false) && (bTabletDevice == false))
                    {
                        if (strColumnID == "10")
                        {
                            grRow.Cells[i].Style.Add("display", "none");
                        }
                        else if (strColumnID == "47")
                        {
                            grRow.Cells[i].Style.Add("display", "none");
                        }
                        else if (strColumnID == "48")
                        {
                            grRow.Cells[i].Style.Add("display", "none");
                        }
                        else if (strColumnID == "399")
                        {
                            grRow.Cells[i].Style.Add("display", "none");
                        }
                        else
                        {
                            if (strColumnID == "31")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Left;
                            }
                            else if (strColumnID == "43")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Left;
                            }

                            else if (strColumnID == "33")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Center;
                            }
                            else if (strColumnID == "34")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                            }
                            else if (strColumnID == "250")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                            }
                            else if (strColumnID == "12")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                            }
                            else if (strColumnID == "19")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Left;
                            }
                            else if (strColumnID == "20")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Left;
                            }
                            else if (strColumnID == "13")
                            {
                                // Column 13 is hidden by style and still gets right alignment.
                                grRow.Cells[i].Style.Add("display", "none");
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                            }
                            else if (strColumnID == "14")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                            }
                            else if (strColumnID == "15")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                            }
                            else if (strColumnID == "71")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Center;
                            }

                            else if (strColumnID == "5040")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Left;
                            }
                            else if (strColumnID == "462")
                            {
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Left;
                            }

                            // The caption comes from the template table through GetColumnName and
                            // is then passed to ResourceManager.GetCultureSpecificNames. When no
                            // template row matches, the name is empty.
                            grRow.Cells[i].Text = GetColumnName(strColumnID);
                            string strCulture = ResourceManager.GetCultureSpecificNames(grRow.Cells[i].Text);
                            grRow.Cells[i].Text = strCulture;

                            // Columns missing from the assigned list stay in the markup but are
                            // hidden by style.
                            if (Reports.FindColumnIndex(strAssignedCols, strColumnID, strFldDelimit) == -1)
                            {
                                grRow.Cells[i].Style.Add("display", "none");

                            }

                            // Only the value "OFF" hides columns 424 and 5000; any other value
                            // leaves them shown.
                            if ((ConfigManager.CONST_SOR_ALLOWED == "OFF"))
                            {
                                if (strColumnID == "424")
                                {
                                    grRow.Cells[i].Style.Add("display", "none");

                                }
                                else if (strColumnID == "5000")
                                {
                                    grRow.Cells[i].Style.Add("display", "none");

                                }
                            }
                        }
                    }
                    else if (bTabletDevice == true)
                    {
                        
                        // Every tablet header cell starts with the centred class set, and the
                        // listed columns override it. Any column not listed becomes invisible,
                        // leaving the eight columns DisplayData puts first.
                        grRow.Cells[i].CssClass = "bc5 tc3 bd h25 taC";
                        if (strColumnID == "18")
                        {
                            if (bTabletDevice == true)
                            {
                                grRow.Cells[i].CssClass = "bc5 tc3 bd h25 taR";
                                grRow.Cells[i].Text = "ExchangeOrdNo"; 
                            }
                            else 
                            { 
                                grRow.Cells[i].Text = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase("EXCHANGEORDNO".ToLower()); 
                            } 
                        }
                        else if (strColumnID == "12")
                        {
                            grRow.Cells[i].Text =System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase( "QUANTITY".ToLower());
                            grRow.Cells[i].CssClass = "bc5 tc3 bd h25 taR";
                        }
                        else if (strColumnID == "14")
                        {
                            if (bTabletDevice == true)
                            {
                                grRow.Cells[i].Text = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase("PRICE".ToLower());
                                grRow.Cells[i].CssClass = "bc5 tc3 bd h25 taR";
                            }  
                            else 
                            {
                                grRow.Cells[i].Visible = false;
                            }
                        }
                        else if (strColumnID == "11")
                        {
                            grRow.Cells[i].Text = "Buy/Sell";
                            grRow.Cells[i].CssClass = "bc5 tc3 bd h25 taL";
                        }
                        else if (strColumnID == "368")
                        {
                            grRow.Cells[i].Text = "ProductType";
                            grRow.Cells[i].CssClass = "bc5 tc3 bd h25 taL";
                        }
                        else if (strColumnID == "18")
                        {
                            grRow.Cells[i].Text =  System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase("EXCHANGEORDNO".ToLower());
                            grRow.Cells[i].CssClass = "bc5 tc3 bd h25 taR";
                        }
                        else if (strColumnID == "25")
                        {
                            grRow.Cells[i].Text = "TradeNo";
                            grRow.Cells[i].CssClass = "bc5 tc3 bd h25 taR";
                        }
                        else if (strColumnID == "71")
                        {
                            grRow.Cells[i].Text = "Transaction Time";
                            grRow.Cells[i].CssClass = "bc5 tc3 bd h25 taR";
                        }
                        else if (strColumnID == "31")
                        {
                            // Inside the tablet branch, the caption for column 31 still depends on
                            // bMobileDevice.
                            if (bMobileDevice)
                            {
                                grRow.Cells[i].Text = "Symbol";
                            }
                            else
                            {
                                grRow.Cells[i].Text = "Scrip Desc";
                            }
                            grRow.Cells[i].CssClass = "bc5 tc3 bd h25 taL";
                        }
                        else
                        {
                            grRow.Cells[i].Visible = false;
                        }
                    }
                    // During export, the same columns hidden by style elsewhere are made
                    // invisible, so they are not rendered at all.
                    if (bExcelClick == true)
                    {
                        if (strColumnID == "399" ||
                               strColumnID == "48" ||  strColumnID == "47"
                            || strColumnID == "10"
                            || strColumnID == "13")
                        {
                            grRow.Cells[i].Visible = false;
                        }
                        if (Reports.FindColumnIndex(strAssignedCols, strColumnID, strFldDelimit) == -1)
                        {
                            grRow.Cells[i].Visible = false;
                        }
                        if ((ConfigManager.CONST_SOR_ALLOWED == "OFF"))
                        {
                            if (strColumnID == "424")
                            {
                                grRow.Cells[i].Visible = false;
                            }
                            else if (strColumnID == "5000")
                            {
                                grRow.Cells[i].Visible = false;
                            }
                        }
                    }
                    // Runs after the device branches, so when both device flags are set, the
                    // mobile captions and hiding win. Only columns 18, 12 and 31 stay visible on
                    // mobile.
                    if (bMobileDevice)
                    {
                        if (strColumnID == "18")
                        {
                            grRow.Cells[i].Text = "Action";
                        }
                        else if (strColumnID == "12")
                        {
                            grRow.Cells[i].Text = "Qty@Price";
                        }
                        else if (strColumnID == "31")
                        {
                            grRow.Cells[i].Text = "Symbol";
                        }
                        else
                        {
                            grRow.Cells[i].Visible = false;
                        }
                    }
                }

                #endregion
            }
            else
            {
                #region bHeaderRow==false

                // Defaults used when the row has no such column: segment 0, decimals "0" and an
                // empty group.
                int intMarketSegmentID = 0;               
                String strScripCodeDecimals = "0";
                string strScripGroup = "";

                // This first pass reads the segment, decimals and group before any cell is
                // rewritten. Formatting of other columns depends on them whatever their position,
                // and column 1's raw number is replaced by an exchange name in the next loop.
                for (int i = 0; i < gvHeaderRow.Cells.Count; i++)
                {
                    strColumnID = gvHeaderRow.Cells[i].ID.ToUpper().Trim();

                    if (strColumnID == "1")
                    {
                        // Convert.ToInt32 throws if the segment cell is not numeric, for example
                        // "&nbsp;". The exception is rethrown from AddHideColumns.
                        intMarketSegmentID = Convert.ToInt32(grRow.Cells[i].Text);
                    }
                    else if (strColumnID == "399")
                    {
                        strScripCodeDecimals = grRow.Cells[i].Text.Trim();
                    }
                    if (strColumnID == "43")
                    {
                        strScripGroup = grRow.Cells[i].Text.Trim();
                    }
                }

                for (int i = 0; i < gvHeaderRow.Cells.Count; i++)
                {
                    strColumnID = gvHeaderRow.Cells[i].ID.ToUpper().Trim();

                    // Columns 10, 47, 48, 399 and 13 are hidden by style on every data row,
                    // whatever the device.
                    if (strColumnID == "10")
                    {
                        grRow.Cells[i].Style.Add("display", "none");
                    }
                    else if (strColumnID == "47")
                    {
                        grRow.Cells[i].Style.Add("display", "none");
                    }
                    else if (strColumnID == "48")
                    {
                        grRow.Cells[i].Style.Add("display", "none");
                    }
                    else if (strColumnID == "399" || strColumnID == "13")
                    {
                        grRow.Cells[i].Style.Add("display", "none");
                    }
                    else
                    {
                        if (strColumnID == "1")
                        {
                            if (!bTabletDevice)
                            {
                                // The mapped segment number becomes an exchange name on non-tablet
                                // devices; on tablets the cell is made invisible and keeps its raw
                                // number.
                                grRow.Cells[i].Text = CommonMethods.GetExchangeNameFromMappedSegmentId(Convert.ToInt32(grRow.Cells[i].Text));
                            }
                            else
                            {
                                grRow.Cells[i].Visible = false;
                            }
                        }
                        if (strColumnID == "43")
                        {

                            // A blank series, or any row in segment 512 or 8192, is labelled
                            // "EQUITIES". A blank GridView cell renders as "&nbsp;", which is why
                            // that value is also tested.
                            if ((grRow.Cells[i].Text.Trim() == "") || (grRow.Cells[i].Text.Trim() == "&nbsp;") || intMarketSegmentID == 512 || intMarketSegmentID == 8192)
                            {
                                grRow.Cells[i].Text = "EQUITIES";
                            }
                            else
                            {
                                grRow.Cells[i].Text = grRow.Cells[i].Text.Trim();
                            }
                        }
                        else if (strColumnID == "18")
                        {
                            // An exchange order number of "0" shows as blank.
                            if (grRow.Cells[i].Text == "0")
                            {
                                grRow.Cells[i].Text = "";
                            }
                        }
                        else if (strColumnID == "31")
                        {
                            grRow.Cells[i].HorizontalAlign = HorizontalAlign.Left;
                        }


                        else if (strColumnID == "32")
                        {
                            // Only an empty or "XX" value is replaced with "NA".
                            if ((grRow.Cells[i].Text.Trim() == "") || (grRow.Cells[i].Text.Trim() == "XX"))
                            {
                                grRow.Cells[i].Text = "NA";
                            }
                        }
                        else if (strColumnID == "33")
                        {
                            // Column 33 text is upper-cased when it is non-blank and the segment
                            // is none of 256, 512, 8192 or 16. In segment 16 it is upper-cased
                            // unless the group is one of the four AUC values. In every other case
                            // it shows "NA".
                            if ((grRow.Cells[i].Text.Trim() != "") && (grRow.Cells[i].Text.Trim() != "&nbsp;") && intMarketSegmentID != 256 && intMarketSegmentID != 512 && intMarketSegmentID != 8192 && intMarketSegmentID != 16)
                            {
                                grRow.Cells[i].Text = grRow.Cells[i].Text.ToUpper();
                            }
                            else if ((intMarketSegmentID == 16) && (strScripGroup != "AUCBI" && strScripGroup != "AUCSO" && strScripGroup != "AUCTBI" && strScripGroup != "AUCTSO"))
                            {
                                grRow.Cells[i].Text = grRow.Cells[i].Text.ToUpper();
                            }
                            else
                            {
                                grRow.Cells[i].Text = "NA";
                            }
                            grRow.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                        }
                        else if (strColumnID == "34")
                        {
                            // The raw strike is scaled by segment. Segment 1024 with group OPTCUR:
                            // "725000" / 10000 = 72.5, shown as "72.5000". Segment 2048 divides by
                            // 10000000. Any other segment divides by 100: "150000" gives
                            // "1500.00". A result of zero or less shows "NA", and non-numeric text
                            // throws.
                            if ((intMarketSegmentID == 1024 && strScripGroup == "OPTCUR"))
                            {
                                Double dbStrikevalue = Convert.ToDouble(grRow.Cells[i].Text.Trim()) / 10000;
                                if (dbStrikevalue <= 0)
                                {
                                    grRow.Cells[i].Text = "NA";
                                }
                                else
                                {
                                    grRow.Cells[i].Text = dbStrikevalue.ToString("0.0000");
                                }
                            }
                            else if (intMarketSegmentID == 2048)
                            {
                                Double dbStrikevalue = Convert.ToDouble(grRow.Cells[i].Text.Trim()) / 10000000;
                                if (dbStrikevalue <= 0)
                                {
                                    grRow.Cells[i].Text = "NA";
                                }
                                else
                                {
                                    grRow.Cells[i].Text = dbStrikevalue.ToString("0.0000");
                                }
                            }
                            else if (intMarketSegmentID == 4096)
                            {
                                // Segment 4096 divides by the row's decimals value and builds the
                                // format from it. With decimals "10000", "12345" gives 1.2345 and
                                // format "0." + "0000" = "0.0000", shown as "1.2345".
                                Double dbStrikevalue = Convert.ToDouble(grRow.Cells[i].Text.Trim()) / Convert.ToInt64(strScripCodeDecimals);
                                if (dbStrikevalue <= 0)
                                {
                                    grRow.Cells[i].Text = "NA";
                                }
                                else
                                {
                                    string strFormat = "0." + strScripCodeDecimals.Substring(1);
                                    grRow.Cells[i].Text = dbStrikevalue.ToString(strFormat);
                                }
                            }

                            else
                            {
                                Double dbStrikevalue = Convert.ToDouble(grRow.Cells[i].Text.Trim()) / 100;
                                if (dbStrikevalue <= 0)
                                {
                                    grRow.Cells[i].Text = "NA";
                                }
                                else
                                {
                                    grRow.Cells[i].Text = dbStrikevalue.ToString("0.00");
                                }                                
                            }
                            grRow.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                        }
                        else if (strColumnID == "35")
                        {
                            if ((grRow.Cells[i].Text.Trim() == "") || (grRow.Cells[i].Text.Trim() == "XX") || (grRow.Cells[i].Text.Trim() == "&nbsp;"))
                            {
                                grRow.Cells[i].Text = "NA";
                            }
                        }
                        else if (strColumnID == "11")
                        {
                            // Exactly "1" shows as "B"; any other value, including blank, shows as
                            // "S".
                            if (grRow.Cells[i].Text.Trim() == "1")
                            {
                                grRow.Cells[i].Text = "B";
                            }
                            else
                            {
                                grRow.Cells[i].Text = "S";
                            }
                            grRow.Cells[i].HorizontalAlign = HorizontalAlign.Left;
                        }
                        else if (strColumnID == "12")
                        {
                            // Quantity is formatted with no decimals; non-numeric text throws and
                            // aborts the rest of the row.
                            grRow.Cells[i].Text = CommonMethods.FormatNumber(Convert.ToDouble(grRow.Cells[i].Text.Trim()), 0);
                            grRow.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                        }
                        else if (strColumnID == "14")
                        {
                            // "MKT" is kept as it is; any other price is formatted using the
                            // segment and the row's decimals.
                            if (grRow.Cells[i].Text.Trim() != "MKT")
                            {
                                grRow.Cells[i].Text = CommonMethods.GetFormattedPrice(grRow.Cells[i].Text.Trim(), intMarketSegmentID, strScripCodeDecimals, "");
                            }
                            grRow.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                        }
                        else if (strColumnID == "368")
                        {
                            if (objUser == null)
                            {
                                objUser = SessionManager.GetLoggedinUser;
                            }
                            // The product code is turned into display text using the segment and
                            // the user's manager version, so the user is loaded if BindTradeBook
                            // has not set it.
                            grRow.Cells[i].Text = CommonMethods.GetProductType(grRow.Cells[i].Text.Trim(), intMarketSegmentID, objUser.ManagerVersion);
                            grRow.Cells[i].HorizontalAlign = HorizontalAlign.Left;
                        }
                        else if (strColumnID == "71")
                        {
                            // "0" and "&nbsp;" mean the time is absent and show as blank.
                            // Otherwise the value is treated as numeric and formatted as a time of
                            // day only.
                            if ((grRow.Cells[i].Text == "0") || (grRow.Cells[i].Text == "&nbsp;"))
                            {
                                grRow.Cells[i].Text = "";
                            }
                            else
                            {
                                string strDateTime = CommonMethods.FormatDate(Convert.ToDouble(grRow.Cells[i].Text.Trim()), "HH:mm:ss");
                                grRow.Cells[i].Text = strDateTime;
                                grRow.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                            }
                        }
                        else if (strColumnID == "5040")
                        {
                            // Codes 0 to 6 map to blank or order labels; any other value is left
                            // unchanged.
                            if ((grRow.Cells[i].Text.Trim() == "0"))
                            {
                                grRow.Cells[i].Text = "";
                            }
                            else if ((grRow.Cells[i].Text.Trim() == "1"))
                            {
                                grRow.Cells[i].Text = "PO-LMT";
                            }
                            else if ((grRow.Cells[i].Text.Trim() == "2"))
                            {
                                grRow.Cells[i].Text = "PO-MKT";
                            }
                            else if ((grRow.Cells[i].Text.Trim() == "3"))
                            {
                                grRow.Cells[i].Text = "SPO-LMT";
                            }
                            else if ((grRow.Cells[i].Text.Trim() == "4"))
                            {
                                grRow.Cells[i].Text = "SPO-MKT";
                            }
                            else if ((grRow.Cells[i].Text.Trim() == "5"))
                            {
                                grRow.Cells[i].Text = "PCA-LMT";
                            }
                            else if ((grRow.Cells[i].Text.Trim() == "6"))
                            {
                                grRow.Cells[i].Text = "PCA-MKT";
                            }
                            grRow.Cells[i].HorizontalAlign = HorizontalAlign.Left;
                        }
                        else if (strColumnID == "424")
                        {
                            // A value of "0" shows as blank, and the column is hidden by style
                            // when SOR is "OFF".
                            if (grRow.Cells[i].Text.Trim() == "0")
                            {
                                grRow.Cells[i].Text = "";
                            }
                            if ((ConfigManager.CONST_SOR_ALLOWED == "OFF"))
                            {
                                grRow.Cells[i].Style.Add("display", "none");
                            }
                        }
                        else if (strColumnID == "5000")
                        {
                            if ((ConfigManager.CONST_SOR_ALLOWED == "OFF"))
                            {
                                grRow.Cells[i].Style.Add("display", "none");

                            }
                        }

                        else if (strColumnID == "72")
                        {
                            // The order type text depends on both the raw value and the segment.
                            grRow.Cells[i].Text = CommonMethods.GetOrderType(grRow.Cells[i].Text.Trim(), intMarketSegmentID);
                        }

                        // On desktop, a column not in the assigned list is hidden by style, and an
                        // assigned column is kept on one line with nowrap.
                        if ((bMobileDevice == false) && (bTabletDevice == false))
                        {
                            if (Reports.FindColumnIndex(strAssignedCols, strColumnID, strFldDelimit) == -1)
                            {
                                grRow.Cells[i].Style.Add("display", "none");

                            }
                            else
                            {
                                grRow.Cells[i].Style.Add("white-space", "nowrap");
                            }
                        }
                    }

                    // Mobile keeps only columns 18, 12 and 31.
                    if (bMobileDevice)
                    {
                        if ((strColumnID != "18") &&
                            (strColumnID != "12") &&
                            (strColumnID != "31"))
                        {
                            grRow.Cells[i].Visible = false;
                        }
                    }
                    // Tablets keep the eight columns DisplayData puts first. Numeric and time
                    // columns are right-aligned and the rest left-aligned.
                    if (bTabletDevice)
                    {
                        if ((strColumnID != "18") &&
                            (strColumnID != "12") &&
                            (strColumnID != "25") &&
                            (strColumnID != "71") &&
                            (strColumnID != "11") &&
                            (strColumnID != "14") &&
                            (strColumnID != "368") &&
                            (strColumnID != "31"))
                        {
                            grRow.Cells[i].Visible = false;
                        }
                        if ((strColumnID == "14") ||
                            (strColumnID == "25") ||
                            (strColumnID == "71") ||
                            (strColumnID == "12") ||
                            (strColumnID == "18"))
                        {
                            grRow.Cells[i].HorizontalAlign = HorizontalAlign.Right;
                        }
                        else
                        {
                            grRow.Cells[i].HorizontalAlign = HorizontalAlign.Left;
                        }
                    }

                    // Export mode removes the same columns from the output with Visible = false
                    // instead of relying on style.
                    if (bExcelClick == true)
                    {
                        if (strColumnID == "399" ||
                            strColumnID == "48" ||
                            strColumnID == "47" ||
                            strColumnID == "10" ||
                            strColumnID == "13")
                        {
                            grRow.Cells[i].Visible = false;
                        }
                        if (Reports.FindColumnIndex(strAssignedCols, strColumnID, strFldDelimit) == -1)
                        {
                            grRow.Cells[i].Visible = false;
                        }
                        if ((ConfigManager.CONST_SOR_ALLOWED == "OFF"))
                        {
                            if (strColumnID == "424")
                            {
                                grRow.Cells[i].Visible = false;
                            }
                            else if (strColumnID == "5000")
                            {
                                grRow.Cells[i].Visible = false;
                            }
                        }
                    }
                }
                // Builds the combined description shown in the symbol cell on mobile and tablet.
                // The header must contain columns 1, 43, 31, 32, 33, 34, 35, 12, 14, 28 and 25,
                // and also 18 on mobile. A missing column leaves its index at -1, and the cell
                // lookup below then throws; that exception is wrapped and rethrown.
                if( bMobileDevice || bTabletDevice )
                {
                    int intMarketSegmentColumnIndex = -1;
                    int intSeriesColumnIndex = -1;
                    int intSymbolColumnIndex = -1;
                    int intScripSeriesColumnIndex = -1;
                    int intExpiryColumnIndex = -1;
                    int intStrikeRateColumnIndex = -1;
                    int intOptionTypeColumnIndex = -1;
                    int intQuantityColumnIndex = -1;
                    int intLimitRateColumnIndex = -1;
                    int intGWOrderNoColumnIndex = -1;
                    int intExchOrderNoColumnIndex = -1;
                    int intTradeNoColumnIndex = -1;

                    for (int i = 0; i < gvHeaderRow.Cells.Count; i++)
                    {
                        strColumnID = gvHeaderRow.Cells[i].ID.ToUpper().Trim();

                        if (strColumnID == "1")
                        {
                            intMarketSegmentColumnIndex = i;
                        }
                        else if (strColumnID == "43")
                        {
                            intSeriesColumnIndex = i;
                        }
                        else if (strColumnID == "31")
                        {
                            intSymbolColumnIndex = i;
                        }
                        else if (strColumnID == "32")
                        {
                            intScripSeriesColumnIndex = i;
                        }
                        else if (strColumnID == "33")
                        {
                            intExpiryColumnIndex = i;
                        }
                        else if (strColumnID == "34")
                        {
                            intStrikeRateColumnIndex = i;
                        }
                        else if (strColumnID == "35")
                        {
                            intOptionTypeColumnIndex = i;
                        }
                        else if (strColumnID == "12")
                        {
                            intQuantityColumnIndex = i;
                        }
                        else if (strColumnID == "14")
                        {
                            intLimitRateColumnIndex = i;
                        }
                        else if (strColumnID == "28")
                        {
                            intGWOrderNoColumnIndex = i;
                        }
                        else if (strColumnID == "18")
                        {
                            intExchOrderNoColumnIndex = i;
                        }
                        else if (strColumnID == "25")
                        {
                            intTradeNoColumnIndex = i;
                        }
                    }

                    // These values are read after the formatting pass. On mobile, column 1 already
                    // holds the exchange name and the strike is scaled or "NA"; on tablets, column
                    // 1 still holds the raw number. The local strSymbol hides the field of the
                    // same name, which stays unchanged.
                    string strMarketSegment = (grRow.Cells[intMarketSegmentColumnIndex].Text);
                    string strSeries = (grRow.Cells[intSeriesColumnIndex].Text);
                    string strSymbol = (grRow.Cells[intSymbolColumnIndex].Text);
                    string strScripSeries = (grRow.Cells[intScripSeriesColumnIndex].Text);
                    string strExpiry = (grRow.Cells[intExpiryColumnIndex].Text);
                    string strStrikePrice = (grRow.Cells[intStrikeRateColumnIndex].Text);
                    string strOptionType = (grRow.Cells[intOptionTypeColumnIndex].Text);
                    string strQuantity = (grRow.Cells[intQuantityColumnIndex].Text);
                    string strLimitRate = (grRow.Cells[intLimitRateColumnIndex].Text);
                    string strGWOrderNo = (grRow.Cells[intGWOrderNoColumnIndex].Text);
                    string strTradeNo = (grRow.Cells[intTradeNoColumnIndex].Text);

                    // Any of these four values whose trimmed upper-case text contains "NA" becomes
                    // empty, so the "NA" placeholders from the formatting pass do not appear in
                    // the description.
                    if (strScripSeries.Trim().ToUpper().Contains("NA"))
                    {
                        strScripSeries = "";
                    }
                    if (strExpiry.Trim().ToUpper().Contains("NA"))
                    {
                        strExpiry = "";
                    }
                    if (strStrikePrice.Trim().ToUpper().Contains("NA"))
                    {
                        strStrikePrice = "";
                    }
                    if (strOptionType.Trim().ToUpper().Contains("NA"))
                    {
                        strOptionType = "";
                    }

                    string strAction = "";

                    if (bMobileDevice)
                    {
                        strAction = strMarketSegment + " " + strSeries + " " + strSymbol + " " + strScripSeries + " " + strExpiry + " " + strStrikePrice + " " + strOptionType;
                        grRow.Cells[intQuantityColumnIndex].Text = strQuantity + "@" + strLimitRate;

                    }
                    else if (bTabletDevice)
                    {
                        // Tablets use the segment number from the first pass, convert it back to
                        // the unmapped form and add a product text built from it and the series.
                        // The local strProductType hides the field of the same name.
                        string strMarketSegmentIdValue = CommonMethods.ConvertToUnMappedSegmentId(intMarketSegmentID.ToString());
                        string strProductType = CommonMethods.ConvertToMappedSegmentTablet(strMarketSegmentIdValue, strSeries);
                        strAction = strSymbol + " " + strExpiry + " " + strStrikePrice + "  " + strOptionType + " " + strScripSeries + " " + strProductType;
                    }
                    
                    // Trim removes only the leading and trailing spaces; double spaces inside the
                    // text stay.
                    grRow.Cells[intSymbolColumnIndex].Text = strAction.Trim();
                    
                    // The "V" link is built on both device types but is only added on mobile. It
                    // goes after the text in the exchange order number cell, and its query string
                    // uses the gateway order number and trade number as they appear in the row.
                    HyperLink hyperLink1 = new HyperLink();
                    hyperLink1.Text = "V";
                    string strNavigationURL = "~/LBS/TradeBookDetailsM.aspx?GWOrdNo=" + strGWOrderNo + "&TradeNo=" + strTradeNo;
                    hyperLink1.NavigateUrl = strNavigationURL;
                    hyperLink1.CssClass = "lnkTxt pR2";
                    if (bMobileDevice)
                    {
                        grRow.Cells[intExchOrderNoColumnIndex].Controls.Add(hyperLink1);
                    }
                }
                #endregion
            }
        }
        catch (Exception ex)
        {
            // Wraps the exception under the method name so the row event can log where it came
            // from.
            throw new Exception("AddHideColumns", ex);
        }
    }

    /// <summary>
    /// GetColumnName
    /// </summary>
    /// <param name="strColumnId"></param>
    /// <returns></returns>
    private string GetColumnName(String strColumnId)
    {
        // Looks up a caption in the template table by sColumnId, with quotes doubled in the
        // filter. ID 250 is looked up as 12, and the name is then split on "/": for a template
        // name "A/B", ID 12 gives "A" and ID 250 gives "B". Other IDs use the name unchanged. If
        // several rows match, the last one wins; if none match, the result is empty.
        string strColumnName = string.Empty;
        try
        {
            if (dtTemplateCols != null)
            {
                string strColumnIdCopy = strColumnId;
                if (strColumnId == "250")
                {
                    strColumnId = "12";
                }
                dvTemplateCols = dtTemplateCols.DefaultView;
                dvTemplateCols.RowFilter = "sColumnId = '" + strColumnId.Replace("'", "''") + "'";

                foreach (DataRowView drvTemplateCols in dvTemplateCols)
                {
                    strColumnName = Convert.ToString(drvTemplateCols["sColumnName"]);

                    // Only IDs 12 and 250 go on to the split below.
                    if ((strColumnIdCopy != "12")
                     && (strColumnIdCopy != "250"))
                    {
                        continue;
                    }
                    // A name without "/" makes index 1 throw for ID 250; the catch then returns an
                    // empty caption.
                    string[] strSplitArray = strColumnName.Split(new char[] { '/' });
                    if (strColumnIdCopy == "12")
                    {
                        strColumnName = strSplitArray[0];
                    }
                    else if (strColumnIdCopy == "250")
                    {
                        strColumnName = strSplitArray[1];
                    }
                }
            }
        }
        catch
        {
            return "";
        }
        return strColumnName;
    }

    /// <summary>
    /// FTReportGridUC1_gvExportEvent
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FTReportGridUC1_gvExportEvent(object sender, ImageClickEventArgs e)
    {
        // BindTradeBook binds once, and its first table is then filtered and bound again with
        // bExcelClick set. The grid is rendered to HTML for the export call. A null result from
        // BindTradeBook throws here and is logged.
        try
        {
            DataTable dt = BindTradeBook().Tables[0];
            dt.DefaultView.RowFilter = FilterTradeBook();

            // Set just before binding, so the row handler removes hidden columns; it is cleared
            // after rendering so later bindings go back to hiding by style.
            bExcelClick = true;
            FTReportGridUC1.BindReportGrid(dt);

            // The border width is set after binding and before rendering, so it applies to the
            // exported markup.
            FTReportGridUC1.BorderWidth = 1;
            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            FTReportGridUC1.ReportGrid.RenderControl(htmlWrite);

            bExcelClick = false;

            // Passes the rendered markup and the table to the grid's export under the name
            // "TradeBook".
            FTReportGridUC1.ExportReportGrid(stringWrite, dt, "TradeBook");
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("TradeBookUC.ascx", "FTReportGridUC1_gvExportEvent", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// FTReportGridUC1_gvEmailEvent
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FTReportGridUC1_gvEmailEvent(object sender, EventArgs e)
    {
        try
        {
            // Unlike export, no RowFilter is set on this table and bExcelClick stays false, so
            // hidden columns stay in the rendered markup with display:none.
            DataTable dt = BindTradeBook().Tables[0];
            FTReportGridUC1.BindReportGrid(dt);

            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            FTReportGridUC1.ReportGrid.RenderControl(htmlWrite);

            // The subject is set before EmailReportGrid is called with the rendered markup and the
            // table.
            FTReportGridUC1.EmailSubject = "Trade Book";
            FTReportGridUC1.EmailReportGrid(stringWrite, dt);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("TradeBookUC.ascx", "FTReportGridUC1_gvEmailEvent", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    #endregion
}
