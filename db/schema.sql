-- The back office's tables, in PostgreSQL's dialect, with the columns that the code and the
-- procedures use.

-- Users: sign-in and the choices they last worked with, put into Session on sign-in.
create table tbl_master_user (
    user_id                varchar(20) primary key,
    user_password          varchar(50) not null,
    user_name              varchar(100) not null,
    user_branchid          int not null,
    user_lastcompany       varchar(10) not null,
    user_lastfinyear       varchar(9) not null,
    user_lastsegment       int not null,        -- tbl_master_segment.seg_id
    user_segid             int not null,        -- tbl_master_companyexchange.exch_internalid
    user_exchangesegmentid int not null,        -- exchange segment of the settlements
    user_lastsettno        varchar(8) not null  -- settlement number (7) and type suffix (1)
);

-- Branches; a user's branch hierarchy is the branch and all below it.
create table tbl_master_branch (
    branch_id          int primary key,
    branch_parentid    int,
    branch_code        varchar(10) not null,
    branch_description varchar(100) not null
);

-- Each user's right to each page (All, Add, Modify, Delete, DelAdd, View).
create table tbl_trans_pageaccess (
    pga_userid varchar(20) not null,
    pga_page   varchar(100) not null,
    pga_access varchar(10) not null,
    primary key (pga_userid, pga_page)
);

-- NSDL business partners (depository participants, clearing members) and beneficiary clients.
create table master_nsdlbp (
    nsdlbp_bpid       varchar(8) primary key,
    nsdlbp_name       varchar(100) not null,
    nsdlbp_role       varchar(30) not null,
    nsdlbp_city       varchar(50),
    nsdlbp_status     varchar(10) not null
);

-- NSDL's code lists: BenStatus, StandingInstruction, AccCategory, BenType, BenSubType.
create table master_nsdlcodes (
    code_type   varchar(30) not null,
    code        varchar(5) not null,
    description varchar(100) not null,
    primary key (code_type, code)
);

create table master_nsdlclients (
    nsdlclients_benaccountid                 varchar(16) primary key,
    nsdlclients_activationdatetime           timestamp,
    nsdlclients_firstholderpan               varchar(10),
    nsdlclients_beneficiarystatus            varchar(5),
    nsdlclients_firstholdermapin             varchar(20),
    nsdlclients_statuschangereason           varchar(100),
    nsdlclients_standinginstruction          varchar(5),
    nsdlclients_accountclosuredate           timestamp,
    nsdlclients_bensebiregn                  varchar(20),
    nsdlclients_benacccategory               varchar(5),
    nsdlclients_bentaxdeductionstatus        varchar(30),
    nsdlclients_bentype                      varchar(5),
    nsdlclients_bensubtype                   varchar(5),
    nsdlclients_firstholderemail             varchar(100),
    nsdlclients_firstholdermobile            varchar(15),
    nsdlclients_correspondingbpid            varchar(8),
    nsdlclients_firstholdersmsflag           varchar(1),
    nsdlclients_shortname                    varchar(30),
    nsdlclients_firstholderpoaflag           varchar(1),
    nsdlclients_firstholderdob               timestamp,
    nsdlclients_benfirstholdername           varchar(100),
    nsdlclients_addpreferenceflag            varchar(1),
    nsdlclients_benoccupation                varchar(30),
    nsdlclients_firstholderfatherhusbandname varchar(100),
    nsdlclients_firstholderphone             varchar(20),
    nsdlclients_receiveestatement            varchar(1),
    nsdlclients_firstholderfax               varchar(20)
);

create table master_nsdlclientsaddress (
    nsdladdress_benaccountid varchar(16) primary key,
    nsdladdress_line1        varchar(50),
    nsdladdress_line2        varchar(50),
    nsdladdress_city         varchar(50),
    nsdladdress_pin          varchar(10)
);

-- Life-insurance products, their companies and plan types, and the documents kept of them
-- (doc_contactId holds the product's id; doc_buildingid 0 means not kept at a building).
create table tbl_master_insurancelife (
    id            serial primary key,
    description   varchar(200) not null,
    nameofcompany varchar(100) not null,
    iplantype     varchar(50) not null,
    irdauin       varchar(30),
    otilldate     timestamp,
    tilldate      timestamp,
    createuser    varchar(20)
);

create table tbl_master_insurancecompany (ic_name varchar(100) primary key);

create table tbl_master_insuranceplantype (ipt_name varchar(50) primary key);

create table tbl_master_documentType (
    dty_id           int primary key,
    dty_documentType varchar(50) not null
);

create table tbl_master_building (
    bui_id   int primary key,
    bui_name varchar(100) not null
);

create table tbl_master_document (
    doc_id             serial primary key,
    doc_contactId      varchar(20) not null,
    doc_documentTypeId int not null references tbl_master_documentType,
    doc_documentName   varchar(100) not null,
    doc_source         varchar(200),
    doc_buildingid     int not null default 0,
    doc_Floor          varchar(10),
    doc_RoomNo         varchar(10),
    doc_CellNo         varchar(10),
    doc_FileNo         varchar(10)
);

-- NMCE futures' closing rates, by the date of the imported file.
create table trans_nmceclosingrates (
    ncr_date        date not null,
    ncr_symbol      varchar(30) not null,
    ncr_expirydate  date not null,
    ncr_closingrate numeric(18,4) not null,
    ncr_modifyuser  varchar(20) not null,
    primary key (ncr_date, ncr_symbol, ncr_expirydate)
);

-- Depository participants (DPs), the contacts' addresses, phones and e-mails (by contact id:
-- a DP's dp_cntId among them), and the clients' accounts at DPs.
create sequence tbl_master_depositoryparticipants_seq;
create table tbl_master_depositoryparticipants (
    dp_cntId         varchar(10) primary key default 'DPT' || lpad(nextval('tbl_master_depositoryparticipants_seq')::text, 7, '0'),
    dp_dpId          varchar(8) not null,
    dp_name          varchar(100) not null,
    dp_depository    varchar(4) not null,
    dp_shortName     varchar(30),
    dp_sebiRegnNo    varchar(20),
    dp_panNo         varchar(10),
    dp_tanNo         varchar(10),
    dp_contactPerson varchar(50),
    dp_website       varchar(100),
    dp_remarks       varchar(200)
);

create table tbl_master_contactdpdetails (
    dpd_id       serial primary key,
    dpd_cntId    varchar(10) not null,
    dpd_dpCode   varchar(8) not null,
    dpd_DDPI     int not null default 0,
    dpd_POA      int not null default 0
);

create table tbl_master_country (cou_id int primary key, cou_country varchar(50) not null);
create table tbl_master_state (id int primary key, state varchar(50) not null, countryId int not null);
create table tbl_master_city (city_id int primary key, city_name varchar(50) not null, state_id int not null);

create table tbl_master_address (
    add_id          serial primary key,
    add_cntId       varchar(10) not null,
    add_addressType varchar(20),
    add_address1    varchar(100),
    add_country     int,
    add_state       int,
    add_city        int,
    add_pin         varchar(10)
);

create table tbl_master_phonefax (
    phf_id          serial primary key,
    phf_cntId       varchar(10) not null,
    phf_type        varchar(20) not null,
    phf_phoneNumber varchar(20) not null
);

create table tbl_master_email (
    eml_id      serial primary key,
    eml_cntId   varchar(10) not null,
    eml_type    varchar(20),
    eml_email   varchar(100),
    eml_ccEmail varchar(100)
);

-- The company, its exchange segments and depository memberships (exch_exchId empty for a DP,
-- exch_tmcode then the DP id), the exchanges and the users' segments.
create table tbl_master_company (cmp_internalId varchar(10) primary key, cmp_Name varchar(100) not null);
create table tbl_master_Exchange (exh_cntId varchar(10) primary key, exh_shortName varchar(10) not null);
create table tbl_master_companyExchange (
    exch_internalId     int primary key,
    exch_compId         varchar(10) not null,
    exch_exchId         varchar(10),
    exch_segmentId      varchar(5),
    exch_membershipType varchar(10),
    exch_tmcode         varchar(20)
);
create table tbl_master_segment (seg_id int primary key, seg_name varchar(20) not null);

-- Clients (CL...) and brokers (BO...), their groups and the branch groups.
create table tbl_master_contact (
    cnt_internalId varchar(10) primary key,
    cnt_firstName  varchar(100) not null,
    cnt_ucc        varchar(20) not null,
    cnt_branchid   int not null
);
create table tbl_master_groupmaster (gpm_id int primary key, gpm_Description varchar(50) not null, gpm_Type varchar(30) not null);
create table tbl_trans_group (grp_contactId varchar(10) not null, grp_groupMaster int not null);
create table trans_branchgroupmembers (branchgroupmembers_branchgroupid int not null, branchgroupmembers_branchid int not null);

-- The accounts ledger: each entry of a client (sub-account) in a main account, such as
-- SYSTM00001 (trading) or SYSTM00002 (margin), by company and exchange segment.
create table trans_accountsledger (
    accountsledger_id               serial primary key,
    accountsledger_companyid        varchar(10) not null,
    accountsledger_exchangesegmentid int not null,
    accountsledger_mainaccountid    varchar(10) not null,
    accountsledger_subaccountid     varchar(10),
    accountsledger_transactiondate  date not null,
    accountsledger_transactiontype  varchar(5) not null,
    accountsledger_amountdr         numeric(18,2) not null default 0,
    accountsledger_amountcr         numeric(18,2) not null default 0
);

-- Clients' demat holdings as of a date, in a beneficiary (BEN) or pool (POOL) account, valued at
-- the day's rate less a haircut percentage.
create table trans_dpholdings (
    hld_cntId     varchar(10) not null,
    hld_dpCode    varchar(8) not null,
    hld_benAcNo   varchar(16) not null,
    hld_isin      varchar(12) not null,
    hld_scripName varchar(50) not null,
    hld_qty       numeric(18,3) not null,
    hld_rate      numeric(18,4) not null,
    hld_haircut   numeric(5,2) not null,
    hld_date      date not null,
    hld_accType   varchar(4) not null
);

-- Settlements, the company's own DP accounts (the targets of transfers), the clients' trading
-- registrations with the company and the DDPI transfers generated from the clients' holdings.
create table Master_Settlements (
    settlements_Number            varchar(7) not null,
    settlements_TypeSuffix        varchar(1) not null,
    settlements_StartDateTime     timestamp not null,
    settlements_exchangesegmentid int not null,
    Settlements_FinYear           varchar(9) not null
);
create table Master_DPAccounts (
    DPAccounts_ID            int primary key,
    DPAccounts_ShortName     varchar(50) not null,
    DPAccounts_AccountType   varchar(20) not null,
    DPAccounts_CompanyID     varchar(10) not null,
    DPAccounts_IsClosed      varchar(1)
);
create table tbl_master_contactexchange (crg_cntId varchar(10) not null, crg_company varchar(10) not null);
create table trans_ddpitransfers (
    dtr_id               serial primary key,
    dtr_cntId            varchar(10) not null,
    dtr_productId        varchar(20),
    dtr_isin             varchar(12) not null,
    dtr_branchId         int,
    dtr_qty              numeric(18,3) not null,
    dtr_dpdId            int,
    dtr_dpCode           varchar(8),
    dtr_benAcNo          varchar(16),
    dtr_remarks          varchar(100),
    dtr_targetAc         int not null,
    dtr_slipNo           varchar(20),
    dtr_date             date not null,
    dtr_settlementNumber varchar(7),
    dtr_settlementType   varchar(1),
    dtr_companyId        varchar(10),
    dtr_segmentId        int,
    dtr_finYear          varchar(9),
    dtr_createUser       varchar(20)
);

-- Main accounts: the clients' trading account SYSTM00001 and the company's bank accounts by
-- segment; the clients' F&O margin by date; the cash/bank payment vouchers.
create table Master_MainAccount (
    MainAccount_AccountCode     varchar(10) primary key,
    MainAccount_Name            varchar(100) not null,
    MainAccount_BankAcNumber    varchar(20),
    MainAccount_BankCashType    varchar(10),
    MainAccount_BankAccountType varchar(10),
    MainAccount_BankCompany     varchar(10),
    MainAccount_ExchangeSegment varchar(10),
    MainAccount_ReferenceID     varchar(10)
);
create table trans_fomargins (
    fom_companyId        varchar(10) not null,
    fom_segmentId        int not null,
    fom_cntId            varchar(10) not null,
    fom_date             date not null,
    fom_cashDeposit      numeric(18,2) not null,
    fom_collateral       numeric(18,2) not null,
    fom_applicableMargin numeric(18,2) not null,
    fom_spanMargin       numeric(18,2) not null,
    fom_exposureMargin   numeric(18,2) not null
);
create table trans_cashbankvouchers (
    cbv_id               serial primary key,
    cbv_date             date not null,
    cbv_cashBankAccount  varchar(10) not null,
    cbv_cashBankName     varchar(150),
    cbv_mainAccount      varchar(10),
    cbv_subAccount       varchar(10),
    cbv_instrumentType   varchar(5),
    cbv_instrumentNumber varchar(20),
    cbv_withdrawal       numeric(18,2) not null,
    cbv_deposit          numeric(18,2) not null,
    cbv_narration        varchar(200),
    cbv_lineNarration    varchar(200),
    cbv_segmentId        int,
    cbv_companyId        varchar(10),
    cbv_finYear          varchar(9),
    cbv_createUser       varchar(20)
);

-- Clients' daily F&O obligation lines: futures MTM (FUT), option premium (PRM) and
-- assignment/exercise (ASN); amounts are signed, credit to the client positive; the charges
-- (transaction charge, stamp duty, STT, service tax on the charges and on brokerage) are debits.
create table trans_foobligations (
    fob_companyId varchar(10) not null,
    fob_segmentId int not null,
    fob_cntId     varchar(10) not null,
    fob_date      date not null,
    fob_kind      varchar(3) not null,
    fob_contract  varchar(40) not null,
    fob_buyQty    numeric(18,0) not null default 0,
    fob_sellQty   numeric(18,0) not null default 0,
    fob_price     numeric(18,4),
    fob_strike    numeric(18,2),
    fob_settPrice numeric(18,4),
    fob_brokerage numeric(18,2) not null default 0,
    fob_amount    numeric(18,2) not null,
    fob_tranCharge       numeric(18,2) not null default 0,
    fob_stamp            numeric(18,2) not null default 0,
    fob_stt              numeric(18,2) not null default 0,
    fob_sTaxOnTrnCharges numeric(18,2) not null default 0,
    fob_sTaxOnBrkg       numeric(18,2) not null default 0
);
