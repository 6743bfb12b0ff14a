/*
 * Exercises the trade book through its served pages, signed in over HTTP as a user seeded with
 * three trades. Each test records the error log's length before acting and then reads only what
 * was appended, expecting it to be empty or to hold one named entry. Grid splits a page into rows
 * of cells, where Item1 is searched for styles and Item2 holds the cell content. The email test
 * also checks the SMTP log the same way and installs its own host page for the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace TradeBook.Tests
{
    /// <summary>
    /// The trade book's jobs, through the served pages, for a user with trades in a cash and a
    /// derivatives segment.
    /// </summary>
    public class TradeBookPageTests
    {
        private const string C_S_USER = "TEST_TRADER";
        /// <summary>
        /// Postback names of the grid's export and email buttons, which Click posts as the pressed
        /// control.
        /// </summary>
        private const string C_S_EXPORT_BUTTON = "TradeBookUC1$FTReportGridUC1$imgExport";
        private const string C_S_EMAIL_BUTTON = "TradeBookUC1$FTReportGridUC1$imgEmail";
        /// <summary>
        /// An iPad user agent, which alone selects the tablet layout in the tablet test, with no
        /// query flag.
        /// </summary>
        private const string C_S_IPAD = "Mozilla/5.0 (iPad; CPU OS 17_0 like Mac OS X) AppleWebKit/605.1.15";

        // In the order of Site.TradeColumns.
        internal static readonly object[] T1 = { 1, 2885, "1100000000001", "501", "T1", "RELIANCE", "", "EQ", "", 0, "", 1, "M", 1, 1500, "245050", 1470000000, 1, "" };
        /// <summary>
        /// T1 is in segment 1 with product "M", T2 in segment 2 with product "D", and T3 shares
        /// T1's segment but has T2's product, so the market and product filters each drop different
        /// trades.
        /// </summary>
        internal static readonly object[] T2 = { 2, 35001, "1200000000002", "502", "T2", "NIFTY", "OPTIDX", "XX", "28Dec2026", 2450000, "CE", 2, "D", 2, 50, "12525", 1470003600, 3, "SOR1" };
        internal static readonly object[] T3 = { 1, 1594, "1100000000003", "503", "T3", "INFY", "", "EQ", "", 0, "", 2, "D", 3, 10, "MKT", 1470007200, 0, "" };

        /// <summary>
        /// xUnit builds a new instance per test, so the user and its three trades are reseeded
        /// before every test.
        /// </summary>
        public TradeBookPageTests()
        {
            // Every column but 28 (GW order no) and 399 (scrip-code decimals).
            Site.SeedUser(C_S_USER, "1|18|25|31|43|32|33|34|35|11|368|72|12|14|71|5040", T1, T2, T3);
        }

        /// <summary>
        /// Collapses each run of whitespace to one space and trims, so multi-line cell markup
        /// compares as one string; tags are kept, so compared cells must hold plain text.
        /// </summary>
        private static string[] Texts(List<Tuple<string, string>> lstCells)
        {
            return lstCells.Select(c => Regex.Replace(c.Item2, "\\s+", " ").Trim()).ToArray();
        }

        [Fact]
        public void Desktop_ShowsOnlyTheMarketsProductTrades_Formatted_WithUnassignedColumnsHidden()
        {
            HttpClient objClient = Site.SignIn(C_S_USER, "9.1.0.5+");
            // Offset into the error log; Tail from here sees only lines this request writes.
            long lngLog = Site.Length(Site.ErrorLogPath);

            List<List<Tuple<string, string>>> lstGrid = Site.Grid(Site.Get(objClient, "Default.aspx?Market=NSE%20CASH&ProductType=MARGIN%2FINTRADAY"));

            // Header plus T1 only: NSE CASH drops T2 and the MARGIN/INTRADAY product drops T3.
            // Prices are shown divided by 100, so "245050" becomes "2450.50", and quantity 1500
            // gets a thousands separator.
            Assert.Equal(2, lstGrid.Count);
            Assert.Equal(new[] { "Exchange", "Exch Order No", "GW Order No", "Trade No", "Symbol", "Instrument", "Series", "Expiry Date", "Strike Price", "Option Type", "Buy/Sell", "Product Type", "Order Type", "Quantity", "Price", "Trade Time", "PO/SPO", "399" }, Texts(lstGrid[0]));
            Assert.Equal(new[] { "NSE CASH", "1100000000001", "501", "T1", "RELIANCE", "EQUITIES", "EQ", "NA", "NA", "NA", "B", "INTRADAY", "RL", "1,500", "2450.50", "21:20:00", "PO-LMT", "0" }, Texts(lstGrid[1]));
            foreach (List<Tuple<string, string>> lstRow in lstGrid)
            {
                // Indexes of cells whose Item1 carries display:none, checked on the header row
                // too.
                int[] arrHidden = Enumerable.Range(0, lstRow.Count).Where(i => lstRow[i].Item1.Contains("display:none")).ToArray();
                // Columns 2 (GW Order No) and 17 (399) are the two left out of the seeded column
                // list; they are rendered but hidden, not removed.
                Assert.Equal(new[] { 2, 17 }, arrHidden);
            }
            Assert.Equal("", Site.Tail(Site.ErrorLogPath, lngLog));
        }

        [Fact]
        public void Desktop_UserWithoutAssignedColumns_GetsNoGridAndAnErrorLogEntry()
        {
            // A null column list, so the page has nothing to build the grid from.
            Site.SeedUser("TEST_NO_COLUMNS", null, T1);
            HttpClient objClient = Site.SignIn("TEST_NO_COLUMNS", "9.1.0.5+");
            long lngLog = Site.Length(Site.ErrorLogPath);

            string strPage = Site.Get(objClient, "Default.aspx");

            Assert.DoesNotContain("<table", strPage);
            // The entry is matched by its pipe-separated control and method fields.
            Assert.Contains("| TradeBookUC.ascx | BindTradeBook |", Site.Tail(Site.ErrorLogPath, lngLog));
        }

        [Fact]
        public void Mobile_ShowsActionQtyAtPriceAndTheCombinedSymbol()
        {
            HttpClient objClient = Site.SignIn(C_S_USER, "9.1.0.5+");
            long lngLog = Site.Length(Site.ErrorLogPath);

            List<List<Tuple<string, string>>> lstGrid = Site.Grid(Site.Get(objClient, "Default.aspx?IsMobileDevice=true"));

            Assert.Equal(new[] { "Action", "Symbol", "Qty@Price" }, Texts(lstGrid[0]));
            // Skip(1) drops the Action cell, which holds a link rather than plain text.
            Assert.Equal(new[] { "NSE CASH EQUITIES RELIANCE EQ", "1,500@2450.50" }, Texts(lstGrid[1]).Skip(1));
            // Strike 2450000 is shown as "24500.00" and price "12525" as "125.25", the same
            // divide-by-100 as the price.
            Assert.Equal(new[] { "NSE DERIVATIVES OPTIDX NIFTY 28DEC2026 24500.00 CE", "50@125.25" }, Texts(lstGrid[2]).Skip(1));
            // T3's price "MKT" is not numeric and is shown unchanged.
            Assert.Equal("10@MKT", Texts(lstGrid[3])[2]);
            // The view link keys on T2's GW order number and trade number; &amp; is the
            // HTML-encoded ampersand.
            Assert.Contains("href=\"LBS/TradeBookDetailsM.aspx?GWOrdNo=502&amp;TradeNo=T2\">V</a>", lstGrid[2][0].Item2);
            Assert.Equal("", Site.Tail(Site.ErrorLogPath, lngLog));
        }

        [Fact]
        public void Tablet_ShowsTheEightDeclaredColumnsInOrder_AndKeepsTheMarketFilter()
        {
            HttpClient objClient = Site.SignIn(C_S_USER, "9.1.0.5+", C_S_IPAD);
            long lngLog = Site.Length(Site.ErrorLogPath);

            List<List<Tuple<string, string>>> lstGrid = Site.Grid(Site.Get(objClient, "Default.aspx"));

            Assert.Equal(new[] { "Scrip Desc", "ProductType", "Buy/Sell", "Quantity", "Price", "TradeNo", "ExchangeOrdNo", "Transaction Time" }, Texts(lstGrid[0]));
            Assert.Equal(new[] { "RELIANCE EQ NSE", "INTRADAY", "B", "1,500", "2450.50", "T1", "1100000000001", "21:20:00" }, Texts(lstGrid[1]));
            Assert.Equal("NIFTY 28DEC2026 24500.00 CE NSE OPTIDX", Texts(lstGrid[2])[0]);
            // The market filter still applies in the tablet layout: a header plus T2 only.
            Assert.Equal(2, Site.Grid(Site.Get(objClient, "Default.aspx?Market=NSE%20DERIVATIVES")).Count);
            Assert.Equal("", Site.Tail(Site.ErrorLogPath, lngLog));
        }

        [Fact]
        public async Task Export_AnswersTradeBookXls_WithTheFilteredRowsAndNoHiddenColumns()
        {
            HttpClient objClient = Site.SignIn(C_S_USER, "9.1.0.5+");
            long lngLog = Site.Length(Site.ErrorLogPath);

            // Posts the export button from the same filtered page the desktop test reads.
            HttpResponseMessage objResponse = Site.Click(objClient, "Default.aspx?Market=NSE%20CASH&ProductType=MARGIN%2FINTRADAY", C_S_EXPORT_BUTTON);

            string strBody = await objResponse.Content.ReadAsStringAsync();
            Assert.Equal("application/vnd.ms-excel", objResponse.Content.Headers.ContentType.MediaType);
            Assert.Equal("TradeBook.xls", objResponse.Content.Headers.ContentDisposition.FileName);
            Assert.DoesNotContain("<form", strBody);
            // Unlike the page, the file drops hidden columns outright, so GW Order No and 399 are
            // missing and 16 columns remain.
            Assert.DoesNotContain("display:none", strBody);
            List<List<Tuple<string, string>>> lstGrid = Site.Grid(strBody);
            Assert.Equal(new[] { "Exchange", "Exch Order No", "Trade No", "Symbol", "Instrument", "Series", "Expiry Date", "Strike Price", "Option Type", "Buy/Sell", "Product Type", "Order Type", "Quantity", "Price", "Trade Time", "PO/SPO" }, Texts(lstGrid[0]));
            Assert.Equal(new[] { "NSE CASH", "1100000000001", "T1", "RELIANCE", "EQUITIES", "EQ", "NA", "NA", "NA", "B", "INTRADAY", "RL", "1,500", "2450.50", "21:20:00", "PO-LMT" }, Texts(lstGrid[1]));
            Assert.Equal(2, lstGrid.Count);
            Assert.Equal("", Site.Tail(Site.ErrorLogPath, lngLog));
        }

        [Fact]
        public async Task Email_SendsTheGridToTheTypedAddress_AndLogsAnEmptyAddress()
        {
            string strHostPage = Path.Combine(Site.Root, "EmailHostPage.aspx");
            // Default.aspx renders no email button, so a host page from the tests folder is copied
            // into the site root to post it.
            File.Copy(Path.Combine(Site.Root, "tests", "EmailHostPage.aspx"), strHostPage, true);
            try
            {
                HttpClient objClient = Site.SignIn(C_S_USER, "9.1.0.5+");
                Assert.DoesNotContain("imgEmail", Site.Get(objClient, "Default.aspx"));
                long lngMail = Site.Length(Site.SmtpLogPath);
                long lngLog = Site.Length(Site.ErrorLogPath);

                HttpResponseMessage objResponse = Site.Click(objClient, "EmailHostPage.aspx", C_S_EMAIL_BUTTON,
                    new Dictionary<string, string> { { "TradeBookUC1$FTReportGridUC1$txtEmailId", "trader@example.com" } });

                Assert.Equal(HttpStatusCode.OK, objResponse.StatusCode);
                string strMail = Site.Tail(Site.SmtpLogPath, lngMail);
                Assert.Contains("Subject: Trade Book", strMail);
                Assert.Contains("To: trader@example.com", strMail);
                // Takes the base64 lines between the blank line and the END MESSAGE marker, joins
                // them, and decodes them as UTF-8 to get the mailed HTML.
                string strBody = Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(strMail, "\n\n([A-Za-z0-9+/=\n]+)\n-+ END MESSAGE").Groups[1].Value.Replace("\n", "")));
                Assert.Contains("<table", strBody);
                Assert.Contains(">NIFTY</td>", strBody);
                Assert.Equal("", Site.Tail(Site.ErrorLogPath, lngLog));

                // Reset so the empty-address check sees only mail from the second post.
                lngMail = Site.Length(Site.SmtpLogPath);
                // No address field is posted: the page still returns the grid, logs the email
                // handler, and sends nothing.
                objResponse = Site.Click(objClient, "EmailHostPage.aspx", C_S_EMAIL_BUTTON);

                Assert.Equal(HttpStatusCode.OK, objResponse.StatusCode);
                Assert.Contains(">NIFTY</td>", await objResponse.Content.ReadAsStringAsync());
                Assert.Contains("| TradeBookUC.ascx | FTReportGridUC1_gvEmailEvent |", Site.Tail(Site.ErrorLogPath, lngLog));
                Assert.Equal("", Site.Tail(Site.SmtpLogPath, lngMail));
            }
            finally
            {
                // Runs even when an assertion fails, so the copied host page never stays in the
                // site root.
                File.Delete(strHostPage);
            }
        }
    }
}
