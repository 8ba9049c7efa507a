-- Stand-in for the Subiekt GT database (MariaDB dialect): the tables that the program's own SQL
-- and the Sfera stand-in read and write, named as Pelmeto.Utils.gtU names them, and the rows a
-- fresh Subiekt GT database has. The program's own Zzzqa_Imp_ tables are not here: the program
-- creates them on its first start.

-- OBJECT_ID(name): a number for an existing table of the current database, else NULL.
CREATE FUNCTION OBJECT_ID(nazwa VARCHAR(255)) RETURNS INT READS SQL DATA
RETURN (SELECT CRC32(LOWER(TABLE_NAME)) & 2147483647 FROM INFORMATION_SCHEMA.TABLES
        WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = nazwa LIMIT 1);

-- The id sequence behind gtU.idNext: the last id given out for each table.
CREATE TABLE ins_ident (ido_Nazwa VARCHAR(50) NOT NULL PRIMARY KEY, ido_Wartosc INT NOT NULL DEFAULT 0);

CREATE TABLE zst__Ewid (zst_Id INT NOT NULL PRIMARY KEY, zst_Nazwa VARCHAR(100) NOT NULL, zst_Opis VARCHAR(255) NULL,
    zst_Typ INT NOT NULL DEFAULT 0, zst_ProgFlagi INT NOT NULL DEFAULT 0, zst_User VARCHAR(5) NULL, zst_Tresc TEXT NULL);

CREATE TABLE Magazyny (Id INT NOT NULL PRIMARY KEY, Symbol VARCHAR(3) NOT NULL, Nazwa VARCHAR(50) NOT NULL);
INSERT INTO Magazyny VALUES (1, 'MAG', 'Magazyn główny');

CREATE TABLE StawkaVat (VatIdStawki INT NOT NULL PRIMARY KEY, Symbol VARCHAR(5) NOT NULL, Stawka VARCHAR(10) NOT NULL,
    VatStawka DECIMAL(5,2) NOT NULL);
INSERT INTO StawkaVat VALUES (1, '23', '23%', 23), (2, '8', '8%', 8), (3, '5', '5%', 5), (4, '0', '0%', 0),
    (5, 'zw', 'zw.', 0), (6, 'np', 'np.', 0);

CREATE TABLE tw_Parametr (twp_Id INT NOT NULL PRIMARY KEY,
    twp_NazwaCeny1 VARCHAR(20) NOT NULL DEFAULT '', twp_NazwaCeny2 VARCHAR(20) NOT NULL DEFAULT '',
    twp_NazwaCeny3 VARCHAR(20) NOT NULL DEFAULT '', twp_NazwaCeny4 VARCHAR(20) NOT NULL DEFAULT '',
    twp_NazwaCeny5 VARCHAR(20) NOT NULL DEFAULT '', twp_NazwaCeny6 VARCHAR(20) NOT NULL DEFAULT '',
    twp_NazwaCeny7 VARCHAR(20) NOT NULL DEFAULT '', twp_NazwaCeny8 VARCHAR(20) NOT NULL DEFAULT '',
    twp_NazwaCeny9 VARCHAR(20) NOT NULL DEFAULT '', twp_NazwaCeny10 VARCHAR(20) NOT NULL DEFAULT '',
    TwpNarzut1 DECIMAL(10,2) NOT NULL DEFAULT 0, TwpNarzut2 DECIMAL(10,2) NOT NULL DEFAULT 0,
    TwpNarzut3 DECIMAL(10,2) NOT NULL DEFAULT 0, TwpNarzut4 DECIMAL(10,2) NOT NULL DEFAULT 0,
    TwpNarzut5 DECIMAL(10,2) NOT NULL DEFAULT 0, TwpNarzut6 DECIMAL(10,2) NOT NULL DEFAULT 0,
    TwpNarzut7 DECIMAL(10,2) NOT NULL DEFAULT 0, TwpNarzut8 DECIMAL(10,2) NOT NULL DEFAULT 0,
    TwpNarzut9 DECIMAL(10,2) NOT NULL DEFAULT 0, TwpNarzut10 DECIMAL(10,2) NOT NULL DEFAULT 0);
INSERT INTO tw_Parametr (twp_Id, twp_NazwaCeny1, twp_NazwaCeny2, twp_NazwaCeny3, TwpNarzut1, TwpNarzut2, TwpNarzut3)
    VALUES (1, 'Detaliczna', 'Hurtowa', 'Specjalna', 30, 20, 10);

CREATE TABLE Towar (TwId INT NOT NULL AUTO_INCREMENT PRIMARY KEY, TwSymbol VARCHAR(20) NOT NULL, TwNazwa VARCHAR(50) NOT NULL DEFAULT '',
    TwEAN VARCHAR(20) NOT NULL DEFAULT '', TwIdVatSp INT NULL);
CREATE TABLE TowarKod (Kk_Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Kk_IdTwrKod INT NOT NULL, Kk_Kod VARCHAR(20) NOT NULL);
CREATE TABLE TwCena (TcIdTowar INT NOT NULL PRIMARY KEY, TcCenaWalutaTyp DECIMAL(19,4) NULL, TcCenaWalutaTypDni DATETIME NULL);

CREATE TABLE Kontrahenci (Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE Adresy (Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, IdObiektu INT NOT NULL, TypAdresu INT NOT NULL,
    Symbol VARCHAR(20) NOT NULL DEFAULT '', Nazwa1 VARCHAR(255) NOT NULL DEFAULT '', NIP VARCHAR(20) NOT NULL DEFAULT '');

CREATE TABLE DokTNag (Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, TypDok INT NOT NULL, Numer VARCHAR(30) NOT NULL DEFAULT '',
    DataWyst DATETIME NULL, Kontrahent INT NULL, Platnosc INT NOT NULL DEFAULT 0, MagId INT NULL);

CREATE TABLE CechyKh (Id INT NOT NULL PRIMARY KEY, Nazwa VARCHAR(50) NOT NULL);
CREATE TABLE CechyTw (Id INT NOT NULL PRIMARY KEY, Nazwa VARCHAR(50) NOT NULL);
CREATE TABLE GrupyKh (Id INT NOT NULL PRIMARY KEY, Nazwa VARCHAR(50) NOT NULL);
CREATE TABLE GrupyTw (Id INT NOT NULL PRIMARY KEY, Nazwa VARCHAR(50) NOT NULL);
CREATE TABLE Regiony (Id INT NOT NULL PRIMARY KEY, Nazwa VARCHAR(50) NOT NULL);
CREATE TABLE Rabaty (Id INT NOT NULL PRIMARY KEY, Nazwa VARCHAR(50) NOT NULL);
CREATE TABLE PoziomyCen (Id INT NOT NULL PRIMARY KEY, Nazwa VARCHAR(50) NOT NULL);
CREATE TABLE Panstwa (Id INT NOT NULL PRIMARY KEY, Symbol VARCHAR(3) NOT NULL DEFAULT '', Nazwa VARCHAR(50) NOT NULL);
INSERT INTO Panstwa VALUES (1, 'PL', 'Polska'), (2, 'DE', 'Niemcy'), (3, 'CZ', 'Czechy');
CREATE TABLE Wojewodztwa (Id INT NOT NULL PRIMARY KEY, Nazwa VARCHAR(50) NOT NULL);
INSERT INTO Wojewodztwa VALUES (1, 'dolnośląskie'), (2, 'kujawsko-pomorskie'), (3, 'lubelskie'), (4, 'lubuskie'),
    (5, 'łódzkie'), (6, 'małopolskie'), (7, 'mazowieckie'), (8, 'opolskie'), (9, 'podkarpackie'), (10, 'podlaskie'),
    (11, 'pomorskie'), (12, 'śląskie'), (13, 'świętokrzyskie'), (14, 'warmińsko-mazurskie'), (15, 'wielkopolskie'),
    (16, 'zachodniopomorskie');
CREATE TABLE Waluty (Id INT NOT NULL PRIMARY KEY, Symbol VARCHAR(3) NOT NULL, Nazwa VARCHAR(50) NOT NULL);
INSERT INTO Waluty VALUES (1, 'PLN', 'złoty polski'), (2, 'EUR', 'euro'), (3, 'USD', 'dolar amerykański');
INSERT INTO ins_ident VALUES ('Panstwa', 3), ('Wojewodztwa', 16), ('Waluty', 3);

-- The company that the Subiekt GT database belongs to.
CREATE TABLE Podmiot (Id INT NOT NULL PRIMARY KEY, Nazwa VARCHAR(255) NOT NULL, NIP VARCHAR(20) NOT NULL);
INSERT INTO Podmiot VALUES (1, 'Firma Przykładowa sp. z o.o.', '526-000-12-46');

-- The Sfera stand-in (stubs/InsERT): document positions, and the other values of its records
-- (products, contractors, documents) serialized as XML, one row per record.
CREATE TABLE DokTPoz (Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, IdDok INT NOT NULL, Lp INT NOT NULL, IdTowaru INT NOT NULL,
    Ilosc DECIMAL(19,4) NOT NULL DEFAULT 0, Jm VARCHAR(10) NOT NULL DEFAULT '', CenaNetto DECIMAL(19,2) NOT NULL DEFAULT 0,
    CenaBrutto DECIMAL(19,2) NOT NULL DEFAULT 0, WartNetto DECIMAL(19,2) NOT NULL DEFAULT 0,
    WartBrutto DECIMAL(19,2) NOT NULL DEFAULT 0, IdVat INT NULL, Opis VARCHAR(255) NOT NULL DEFAULT '', INDEX (IdDok));
CREATE TABLE sfera_Dane (Obiekt VARCHAR(20) NOT NULL, Id INT NOT NULL, Dane LONGTEXT NOT NULL, PRIMARY KEY (Obiekt, Id));
