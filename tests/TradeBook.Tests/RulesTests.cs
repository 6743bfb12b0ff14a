/*
 * Checks with xUnit theories the rules the trade book rests on: finding a column id in a delimited
 * list, scaling prices by segment, naming product codes by manager version and segment, and
 * filtering a user's trades in the database. The filter theory seeds rows through Site and queries
 * the databases named in the site's Web.config.
 */
using System.Data;
using System.Linq;
using FT.TradingBL;
using Xunit;

namespace TradeBook.Tests
{
    /// <summary>
    /// The rules that the trade book's cells and filters rest on.
    /// </summary>
    public class RulesTests
    {
        [Theory]
        [InlineData("1|18|31", "31", 2)]
        [InlineData("1|18|31", "8", -1)]
        public void FindColumnIndex_IsThePositionOfTheWholeId(string strList, string strColumnId, int intExpected)
        {
            // The match is on the whole id: "8" is not found in "1|18|31", though "18" contains
            // it.
            Assert.Equal(intExpected, Reports.FindColumnIndex(strList, strColumnId, "|"));
        }

        [Theory]
        [InlineData("725000000", 2048, "0", "", "72.5000")]
        [InlineData("725000", 1024, "0", "", "72.5000")]
        [InlineData("125000", 4096, "10000", "", "12.5000")]
        [InlineData("15050", 8, "0", "", "150.50")]
        [InlineData("15050", 8, "0", "0.0", "150.5")]
        public void GetFormattedPrice_ScalesBySegment(string strPrice, int intSegment, string strDecimals, string strFormat, string strExpected)
        {
            // For segment 4096 the scrip-code decimals "10000" are the divisor and give the format
            // "0.0000": 125000 / 10000 = 12.5, shown as "12.5000". A non-empty format such as
            // "0.0" replaces the segment's.
            Assert.Equal(strExpected, CommonMethods.GetFormattedPrice(strPrice, intSegment, strDecimals, strFormat));
        }

        [Theory]
        [InlineData("M", 1, "9.1.0.5+", "INTRADAY")]
        [InlineData("M", 2, "9.1.0.5+", "MARGIN")]
        [InlineData("D", 8, "9.1.0.5+", "DELIVERY")]
        [InlineData("D", 4, "9.1.0.5+", "CARRYFORWARD")]
        [InlineData("M", 1, "9.0", "MARGIN")]
        [InlineData("D", 2, "9.0", "DELIVERY")]
        [InlineData("AM", 1, "9.0", "AMO MARGIN")]
        [InlineData("X", 1, "9.0", "X")]
        public void GetProductType_NamesTheCodeByVersionAndSegment(string strCode, int intSegment, string strVersion, string strExpected)
        {
            // Segments 1 and 8 are cash, 2 and 4 are not; the cases expect "9.0" to be read as an
            // old version.
            Assert.Equal(strExpected, CommonMethods.GetProductType(strCode, intSegment, strVersion));
        }

        [Theory]
        [InlineData(0, 0, "", 0, "", "", "", "T1|T2|T3")]
        [InlineData(2, 0, "", 0, "", "", "", "T2")]
        [InlineData(0, 1594, "", 0, "", "", "", "T3")]
        [InlineData(0, 0, "RELIANCE", 0, "", "", "", "T1")]
        [InlineData(0, 0, "", 3, "", "", "", "T3")]
        [InlineData(0, 0, "", 0, "Y", "", "", "T1")]
        [InlineData(0, 0, "", 0, "", "Y", "", "T2")]
        [InlineData(0, 0, "", 0, "", "", "Y", "T2")]
        public void GetTradeBook_FiltersTheUsersTrades(int intSegment, int intToken, string strSymbol, int intOrderType, string strPOS, string strSOR, string strSPOS, string strExpected)
        {
            Site.SeedUser("TEST_FILTERS", "1|18", TradeBookPageTests.T1, TradeBookPageTests.T2, TradeBookPageTests.T3);
            // A second user holding T1 means the unfiltered case lists T1 only once, so other
            // users' trades are left out.
            Site.SeedUser("TEST_OTHER", "1", TradeBookPageTests.T1);

            DataSet dsTradeBook = Reports.GetTradeBook(Site.ConnectionString("OCProfileDBConString"), Site.ConnectionString("OCTransactionDBConString"),
                "TEST_FILTERS", intSegment, intToken, "", strSymbol, false, "9.1.0.5+", strPOS, strSOR, intOrderType, strSPOS, false, false, false);

            Assert.Equal(strExpected, string.Join("|", dsTradeBook.Tables[0].Rows.Cast<DataRow>().Select(r => r["25"])));
            // The trades table must have all 18 selected columns typed as string.
            Assert.Equal(18, dsTradeBook.Tables[0].Columns.Cast<DataColumn>().Count(c => c.DataType == typeof(string)));
            Assert.Equal("1|18", dsTradeBook.Tables[2].Rows[0][0]);
        }
    }
}
