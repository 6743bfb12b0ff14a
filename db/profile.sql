-- The profile database (OCProfileDBConString): the report column templates and each user's
-- assigned trade book columns. Safe to run again.
CREATE TABLE IF NOT EXISTS column_templates (
    column_id   text PRIMARY KEY,
    column_name text NOT NULL
);

-- One row a user: the column ids the user sees, joined by '|'.
CREATE TABLE IF NOT EXISTS user_assigned_columns (
    user_code        text PRIMARY KEY,
    assigned_columns text NOT NULL
);

-- Reference data: the trade book's column templates. Column 12's name also holds the label of
-- column 250 after the '/'.
INSERT INTO column_templates (column_id, column_name) VALUES
    ('1', 'Exchange'), ('18', 'Exch Order No'), ('28', 'GW Order No'), ('25', 'Trade No'),
    ('31', 'Symbol'), ('43', 'Instrument'), ('32', 'Series'), ('33', 'Expiry Date'),
    ('34', 'Strike Price'), ('35', 'Option Type'), ('11', 'Buy/Sell'), ('368', 'Product Type'),
    ('72', 'Order Type'), ('12', 'Quantity/Pending Quantity'), ('14', 'Price'), ('71', 'Trade Time'),
    ('5040', 'PO/SPO'), ('399', 'Scrip Code Decimals')
ON CONFLICT (column_id) DO NOTHING;
