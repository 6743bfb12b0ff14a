-- The transaction database (OCTransactionDBConString): the users' trades. Safe to run again.
CREATE TABLE IF NOT EXISTS trades (
    trade_id       serial PRIMARY KEY,
    user_code      text NOT NULL,
    segment_id     integer NOT NULL,             -- column 1: mapped segment id (NSE CASH 1, NSE DERIVATIVES 2, ...)
    token          integer NOT NULL DEFAULT 0,
    exch_order_no  text NOT NULL DEFAULT '0',    -- 18
    gw_order_no    text NOT NULL DEFAULT '0',    -- 28
    trade_no       text NOT NULL DEFAULT '0',    -- 25
    symbol         text NOT NULL,                -- 31
    scrip_group    text NOT NULL DEFAULT '',     -- 43: instrument / scrip group
    series         text NOT NULL DEFAULT '',     -- 32
    expiry         text NOT NULL DEFAULT '',     -- 33
    strike         bigint NOT NULL DEFAULT 0,    -- 34: scaled as the segment's prices
    option_type    text NOT NULL DEFAULT '',     -- 35
    buy_sell       integer NOT NULL,             -- 11: 1 buy, else sell
    product        text NOT NULL,                -- 368: M, D, MF, MP, PT, AM, AD
    order_type     integer NOT NULL DEFAULT 1,   -- 72: 1 RL, 2 RL-MKT, 3 SL, 4 SL-MKT
    quantity       bigint NOT NULL,              -- 12
    price          text NOT NULL,                -- 14: scaled integer, or MKT
    trade_time     bigint NOT NULL DEFAULT 0,    -- 71: seconds since 1980-01-01 00:00:00
    po_code        integer NOT NULL DEFAULT 0,   -- 5040: 1 PO-LMT, 2 PO-MKT, 3 SPO-LMT, 4 SPO-MKT, 5 PCA-LMT, 6 PCA-MKT
    sor_order_no   text NOT NULL DEFAULT '',     -- SOR order number, empty when not a SOR trade
    scrip_decimals text NOT NULL DEFAULT '0'     -- 399: scrip-code decimals (segment 4096)
);
