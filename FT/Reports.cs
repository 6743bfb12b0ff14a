using System;
using System.Data;
using Npgsql;

namespace FT.TradingBL
{
    /// <summary>
    /// Reports: the trade book's data.
    /// </summary>
    public static class Reports
    {
        #region SQL

        // Every column comes back as text, named by its column id, in the order that
        // SetColumnAttributes' positional lists expect.
        private const string C_S_TRADES_SQL =
            "SELECT segment_id::text AS \"1\", exch_order_no AS \"18\", gw_order_no AS \"28\", trade_no AS \"25\"," +
            " symbol AS \"31\", scrip_group AS \"43\", series AS \"32\", expiry AS \"33\", strike::text AS \"34\"," +
            " option_type AS \"35\", buy_sell::text AS \"11\", product AS \"368\", order_type::text AS \"72\"," +
            " quantity::text AS \"12\", price AS \"14\", trade_time::text AS \"71\", po_code::text AS \"5040\"," +
            " scrip_decimals AS \"399\"" +
            " FROM trades WHERE user_code = @UserCode" +
            " AND (@MarketSegmentId = 0 OR segment_id = @MarketSegmentId)" +
            " AND (@Token = 0 OR token = @Token)" +
            " AND (@Symbol = '' OR symbol = @Symbol)" +
            " AND (@OrderType = 0 OR order_type = @OrderType)" +
            " AND (@POS <> 'Y' OR po_code IN (1, 2))" +
            " AND (@SPOS <> 'Y' OR po_code IN (3, 4))" +
            " AND (@SOR <> 'Y' OR COALESCE(sor_order_no, '') <> '')" +
            " ORDER BY trade_time, trade_id";

        private const string C_S_TEMPLATES_SQL = "SELECT column_id AS \"sColumnId\", column_name AS \"sColumnName\" FROM column_templates";

        private const string C_S_ASSIGNED_COLUMNS_SQL = "SELECT assigned_columns FROM user_assigned_columns WHERE user_code = @UserCode";

        #endregion

        #region Public Methods

        /// <summary>
        /// The position of the id in the delimited list, -1 where it is absent.
        /// </summary>
        public static int FindColumnIndex(string strList, string strColumnId, string strDelimiter)
        {
            return Array.IndexOf(strList.Split(new string[] { strDelimiter }, StringSplitOptions.None), strColumnId);
        }

        /// <summary>
        /// The user's trade book: table 0 the trades (filtered by segment, token, symbol, order type
        /// and the POS, SPOS and SOR flags), table 1 the column templates, table 2 one cell with the
        /// user's assigned column ids joined by '|' (no row where the user has none). The empty
        /// string, the device flag, the manager version and the three trailing flags are unused.
        /// </summary>
        public static DataSet GetTradeBook(string strProfileDBConString, string strTransactionDBConString,
                                           string strUserCode, int intMarketSegmentId,
                                           int intToken, string strUnused, string strSymbol,
                                           bool bMobileDevice, string strManagerVersion,
                                           string strPOSChecked, string strSORChecked, int intOrderType, string strSPOSChecked,
                                           bool bUnused1, bool bUnused2, bool bUnused3)
        {
            DataSet dsTradeBook = new DataSet();
            using (NpgsqlConnection objConnection = new NpgsqlConnection(strTransactionDBConString))
            using (NpgsqlCommand objCommand = new NpgsqlCommand(C_S_TRADES_SQL, objConnection))
            {
                objCommand.Parameters.AddWithValue("UserCode", strUserCode ?? "");
                objCommand.Parameters.AddWithValue("MarketSegmentId", intMarketSegmentId);
                objCommand.Parameters.AddWithValue("Token", intToken);
                objCommand.Parameters.AddWithValue("Symbol", strSymbol ?? "");
                objCommand.Parameters.AddWithValue("OrderType", intOrderType);
                objCommand.Parameters.AddWithValue("POS", strPOSChecked ?? "");
                objCommand.Parameters.AddWithValue("SPOS", strSPOSChecked ?? "");
                objCommand.Parameters.AddWithValue("SOR", strSORChecked ?? "");
                new NpgsqlDataAdapter(objCommand).Fill(dsTradeBook, "Trades");
            }
            using (NpgsqlConnection objConnection = new NpgsqlConnection(strProfileDBConString))
            using (NpgsqlCommand objCommand = new NpgsqlCommand(C_S_TEMPLATES_SQL, objConnection))
            using (NpgsqlCommand objAssignedCommand = new NpgsqlCommand(C_S_ASSIGNED_COLUMNS_SQL, objConnection))
            {
                new NpgsqlDataAdapter(objCommand).Fill(dsTradeBook, "Templates");
                objAssignedCommand.Parameters.AddWithValue("UserCode", strUserCode ?? "");
                new NpgsqlDataAdapter(objAssignedCommand).Fill(dsTradeBook, "AssignedColumns");
            }
            return dsTradeBook;
        }

        #endregion
    }
}
