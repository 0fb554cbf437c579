CREATE TABLE [OFD] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [VCNumber] nvarchar(50) NULL,
    [TerminalId] nvarchar(50) NULL,
    [DocID] int NOT NULL,
    [FiscalSign] nvarchar(50) NULL,
    [QrCodeURL] nvarchar(250) NULL,
    [ReceiptSeq] nvarchar(50) NULL,
    [DocType] nvarchar(10) NULL,
    [Paycheck] varbinary(max) NULL,
    [SendTime] datetime NOT NULL
);
