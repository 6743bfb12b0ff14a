using System;
using FT.Constant;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// CommonMethods: the formatting of the trade book's cells.
    /// </summary>
    public static class CommonMethods
    {
        #region Market Segments

        // The market segments as FilterTradeBook lists them: name and mapped id (one bit each).
        private static readonly string[] arrSegmentNames = { "NSE CASH", "NSE DERIVATIVES", "BSE DERIVATIVES", "BSE CASH", "MCX DERIVATIVES", "NCDEX FUTURES", "NSEL SPTCOM", "MSE EQUITIES", "MSE CURRENCY", "NSECDS", "MSE DERIVATIVES", "DSE EQUITIES", "BSE COMMODITY", "UCX", "DGCX", "BFX" };
        private static readonly int[] arrMappedSegmentIds = { 1, 2, 4, 8, 16, 64, 256, 512, 1024, 2048, 4096, 8192, 16384, 32768, 65536, 262144 };

        /// <summary>
        /// The market name of a mapped segment id; an unknown id as its number.
        /// </summary>
        public static string GetExchangeNameFromMappedSegmentId(int intMappedSegmentId)
        {
            int intIndex = Array.IndexOf(arrMappedSegmentIds, intMappedSegmentId);
            return intIndex == -1 ? intMappedSegmentId.ToString() : arrSegmentNames[intIndex];
        }

        /// <summary>
        /// The segment's own number: the position of the mapped id's bit, counted from 1.
        /// </summary>
        public static string ConvertToUnMappedSegmentId(string strMappedSegmentId)
        {
            int intMapped = Convert.ToInt32(strMappedSegmentId);
            int intUnMapped = 0;
            while (intMapped > 0)
            {
                intUnMapped++;
                intMapped >>= 1;
            }
            return intUnMapped.ToString();
        }

        /// <summary>
        /// The tablet's segment label: the market name's first word, then the series unless it is
        /// EQUITIES.
        /// </summary>
        public static string ConvertToMappedSegmentTablet(string strUnMappedSegmentId, string strSeries)
        {
            string strMarket = GetExchangeNameFromMappedSegmentId(1 << (Convert.ToInt32(strUnMappedSegmentId) - 1)).Split(' ')[0];
            return strSeries == "EQUITIES" ? strMarket : strMarket + " " + strSeries;
        }

        #endregion

        #region Numbers, Prices and Dates

        /// <summary>
        /// The value with grouped thousands and that many decimals.
        /// </summary>
        public static string FormatNumber(double dblValue, int intDecimals)
        {
            return dblValue.ToString("N" + intDecimals);
        }

        /// <summary>
        /// The scaled price as text: segment 2048 /10^7 and 1024 /10^4 with 4 decimals, 4096 by the
        /// scrip-code decimals (its digits after the first are the decimals), every other segment
        /// /100 with 2. A format that is not empty replaces the segment's own.
        /// </summary>
        public static string GetFormattedPrice(string strPrice, int intMarketSegmentId, string strScripCodeDecimals, string strFormat)
        {
            double dblDivisor = 100;
            string strSegmentFormat = "0.00";
            if (intMarketSegmentId == 2048)
            {
                dblDivisor = 10000000;
                strSegmentFormat = "0.0000";
            }
            else if (intMarketSegmentId == 1024)
            {
                dblDivisor = 10000;
                strSegmentFormat = "0.0000";
            }
            else if (intMarketSegmentId == 4096)
            {
                dblDivisor = Convert.ToInt64(strScripCodeDecimals);
                strSegmentFormat = "0." + strScripCodeDecimals.Substring(1);
            }
            return (Convert.ToDouble(strPrice) / dblDivisor).ToString(strFormat == "" ? strSegmentFormat : strFormat);
        }

        /// <summary>
        /// Seconds since 1980-01-01 00:00:00 in that format.
        /// </summary>
        public static string FormatDate(double dblSeconds, string strFormat)
        {
            return new DateTime(1980, 1, 1).AddSeconds(dblSeconds).ToString(strFormat);
        }

        #endregion

        #region Codes

        /// <summary>
        /// The product code's name. For the new manager versions (9.1.0.5+ or the 10x list) M is
        /// INTRADAY in the cash segments and MARGIN elsewhere, D DELIVERY in cash and CARRYFORWARD
        /// elsewhere; older versions M MARGIN, D DELIVERY. Any other code stays.
        /// </summary>
        public static string GetProductType(string strProductCode, int intMarketSegmentId, string strManagerVersion)
        {
            bool bNewVersion = (strManagerVersion == "9.1.0.5+") || GenericConfigManager.MANAGER_VERSION_INTEGRATED_10X_LIST.ContainsKey(strManagerVersion ?? "");
            bool bCash = intMarketSegmentId == 1 || intMarketSegmentId == 8 || intMarketSegmentId == 512 || intMarketSegmentId == 8192;
            switch (strProductCode)
            {
                case "M":
                    return (bNewVersion && bCash) ? Constants.C_S_PRODUCTTYPE_INTRADAY_TEXT : Constants.C_S_PRODUCTTYPE_MARGIN_TEXT;
                case "D":
                    return (bNewVersion && !bCash) ? Constants.C_S_PRODUCTTYPE_CARRYFORWARD_TEXT : Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT;
                case "MF":
                    return Constants.C_S_PRODUCTTYPE_MTF_TEXT;
                case "MP":
                    return Constants.C_S_PRODUCTTYPE_MP_TEXT;
                case "PT":
                    return Constants.C_S_PRODUCTTYPE_PTST_TEXT;
                case "AM":
                    return Constants.C_S_PRODUCTTYPE_AMO_MARGIN_TEXT;
                case "AD":
                    return Constants.C_S_PRODUCTTYPE_AMO_DELIVERY_TEXT;
                default:
                    return strProductCode;
            }
        }

        /// <summary>
        /// The order type's name: 1 RL, 2 RL-MKT, 3 SL, 4 SL-MKT; any other code stays.
        /// </summary>
        public static string GetOrderType(string strOrderType, int intMarketSegmentId)
        {
            switch (strOrderType)
            {
                case "1":
                    return "RL";
                case "2":
                    return "RL-MKT";
                case "3":
                    return "SL";
                case "4":
                    return "SL-MKT";
                default:
                    return strOrderType;
            }
        }

        #endregion
    }
}
