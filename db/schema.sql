-- The transaction database's smart order routing log: a row for each routed order, with the code of the user
-- who placed it. The columns are named as the Smart Order Log shows them. "SOR Log Depth" holds the depth seen
-- at routing: levels separated by ';', each 'Exchange,Price,Qty'.
CREATE TABLE IF NOT EXISTS sor_log (
    "UserCode" text NOT NULL,
    "SORID" bigserial PRIMARY KEY,
    "NSEToken" integer,
    "NSE Order Qty" integer,
    "NSE Order Price" numeric(12, 2),
    "NSE LUT" timestamp,
    "NSE Client OrderNo" text,
    "BSEToken" integer,
    "BSE Order Qty" integer,
    "BSE Order Price" numeric(12, 2),
    "BSE LUT" timestamp,
    "BSE Client OrderNo" text,
    "Order Entry Time" timestamp,
    "BuySell" text,
    "Order Quantity" integer,
    "Order Price" numeric(12, 2),
    "Combined Qty" integer,
    "Combined WAP" numeric(12, 2),
    "Preferred Exchange" text,
    "SOR Log Depth" text
);
