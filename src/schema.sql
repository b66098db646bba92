-- License database of License Manager (MariaDB or MySQL). Loadable again over itself.

-- One row a license; RegCode is stored without ':' or spaces, and each module column holds its number of seats.
CREATE TABLE IF NOT EXISTS licenses (
    serial VARCHAR(64) NOT NULL PRIMARY KEY,
    RegCode VARCHAR(64) NOT NULL,
    company VARCHAR(255) NOT NULL DEFAULT '',
    type VARCHAR(32) NOT NULL DEFAULT '',
    WelvatroWinASD INT NOT NULL DEFAULT 0,
    WelvatroWinLRFD INT NOT NULL DEFAULT 0,
    WelvatroWinASDM INT NOT NULL DEFAULT 0,
    WelvatroWinLRFDM INT NOT NULL DEFAULT 0,
    WelvatroBraceASD INT NOT NULL DEFAULT 0,
    WelvatroBraceLRFD INT NOT NULL DEFAULT 0,
    WelvatroBraceASDM INT NOT NULL DEFAULT 0,
    WelvatroBraceLRFDM INT NOT NULL DEFAULT 0,
    DWversion VARCHAR(32) NOT NULL DEFAULT '',
    DBversion VARCHAR(32) NOT NULL DEFAULT ''
);

-- One row for each seat a computer holds.
CREATE TABLE IF NOT EXISTS checkouts (
    serial VARCHAR(64) NOT NULL,
    module VARCHAR(32) NOT NULL,
    computer VARCHAR(255) NOT NULL,
    PRIMARY KEY (serial, module, computer)
);
