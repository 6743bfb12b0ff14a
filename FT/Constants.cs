/*
 * Names the product types that CommonMethods.GetProductType returns for a product code, the text
 * the trade book shows in its product column.
 */
namespace FT.Constant
{
    /// <summary>
    /// Constants: the product type names.
    /// </summary>
    public static class Constants
    {
        public const string C_S_PRODUCTTYPE_MARGIN_TEXT = "MARGIN";
        /// <summary>
        /// Code M reads INTRADAY only for new manager versions in cash segments; otherwise it reads
        /// MARGIN.
        /// </summary>
        public const string C_S_PRODUCTTYPE_INTRADAY_TEXT = "INTRADAY";
        public const string C_S_PRODUCTTYPE_DELIVERY_TEXT = "DELIVERY";
        public const string C_S_PRODUCTTYPE_CARRYFORWARD_TEXT = "CARRYFORWARD";
        public const string C_S_PRODUCTTYPE_MTF_TEXT = "MTF";
        public const string C_S_PRODUCTTYPE_MP_TEXT = "MP";
        public const string C_S_PRODUCTTYPE_PTST_TEXT = "PTST";
        public const string C_S_PRODUCTTYPE_AMO_MARGIN_TEXT = "AMO MARGIN";
        public const string C_S_PRODUCTTYPE_AMO_DELIVERY_TEXT = "AMO DELIVERY";
    }
}
