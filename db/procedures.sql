-- The stored procedures that the code calls, as PostgreSQL functions of the same names. The SQL
-- Server stand-in calls procedure Name(@A, @B) as: select * from name("a" => $1, "b" => $2).

-- One NSDL client's general details, its codes spelt out and its address in one line.
create function sp_shownsdlclients_general(ben_acc_id varchar) returns setof refcursor
language plpgsql as $$
declare
    general refcursor;
begin
    open general for
        select c.*,
               st.description as "BeneficiaryStatus",
               si.description as "StandingInstructionIndicator",
               ac.description as "BenAccCategory",
               ty.description as "BenType",
               sub.description as "BenSubType",
               concat_ws(', ', a.nsdladdress_line1, a.nsdladdress_line2, a.nsdladdress_city, a.nsdladdress_pin) as "Address"
        from master_nsdlclients c
        left join master_nsdlcodes st on st.code_type = 'BenStatus' and st.code = c.nsdlclients_beneficiarystatus
        left join master_nsdlcodes si on si.code_type = 'StandingInstruction' and si.code = c.nsdlclients_standinginstruction
        left join master_nsdlcodes ac on ac.code_type = 'AccCategory' and ac.code = c.nsdlclients_benacccategory
        left join master_nsdlcodes ty on ty.code_type = 'BenType' and ty.code = c.nsdlclients_bentype
        left join master_nsdlcodes sub on sub.code_type = 'BenSubType' and sub.code = c.nsdlclients_bensubtype
        left join master_nsdlclientsaddress a on a.nsdladdress_benaccountid = c.nsdlclients_benaccountid
        where c.nsdlclients_benaccountid = ben_acc_id;
    return next general;
end $$;

-- Adds a life-insurance product; result is its new id. The dates come as text, empty when not
-- given.
create function InsuLifeInsert(description varchar, nameofcompany varchar, iplantype varchar,
    irdauin varchar, otilldate varchar, tilldate varchar, createuser varchar, out result varchar)
language sql as $$
    insert into tbl_master_insurancelife (description, nameofcompany, iplantype, irdauin, otilldate, tilldate, createuser)
    values (description, nameofcompany, iplantype, irdauin, nullif(otilldate, '')::timestamp,
            nullif(tilldate, '')::timestamp, createuser)
    returning id::varchar
$$;

-- Imports an NMCE closing-rates file that the database server can read at FilePath. RowOne is
-- the file's header line (its eighth); the rate rows follow it, their fields in the order that
-- RowOne names them (Symbol, Expiry Date, Closing Rate). They replace StartDate's rates.
create function SP_INSUP_NMCEClosingRates(module varchar, filepath varchar, modifyuser varchar,
    startdate varchar, rowone varchar) returns int
language plpgsql as $$
declare
    header text[] := string_to_array(rowone, ',');
    line text;
    f text[];
    past boolean := false;
    stored int := 0;
begin
    if module <> 'InsertClosingRates' then return 0; end if;
    delete from trans_nmceclosingrates where ncr_date = startdate::date;
    foreach line in array string_to_array(replace(pg_read_file(filepath), E'\r', ''), E'\n') loop
        if past and trim(line) <> '' then
            f := string_to_array(line, ',');
            insert into trans_nmceclosingrates values (startdate::date, trim(f[array_position(header, 'Symbol')]),
                f[array_position(header, 'Expiry Date')]::date, f[array_position(header, 'Closing Rate')]::numeric, modifyuser);
            stored := stored + 1;
        end if;
        past := past or trim(line) = rowone;
    end loop;
    return stored;
end $$;

-- Net worth at ToDate of each client (Broker NA) or broker (BO) in the user's branches, all or
-- those of ClientsID, of the branches (GroupType BRANCH) or groups in GroupBranchId (ALL: every
-- branch, or every group of the GroupType): ledger balances (credit less debit) of the segments,
-- unless ALL, and holdings less haircut; amounts with two decimals.
create function ClientNetworth_INT(companyid varchar, segment varchar, finyear varchar, todate varchar,
    mastersegment varchar, grouptype varchar, groupbranchid varchar, clientsid varchar, broker varchar,
    userbranchhierarchy varchar)
returns table ("ClientName" varchar, "ClientCode" varchar, "LedgerBalance" numeric, "MarginDeposit" numeric,
    "TotalFunds" numeric, "HoldingValue" numeric, "Haircut" numeric, "NetHolding" numeric, "NetWorth" numeric)
language sql as $$
    with ledger as (
        select accountsledger_subaccountid as id,
               sum(case when accountsledger_mainaccountid = 'SYSTM00001' then accountsledger_amountcr - accountsledger_amountdr else 0 end) as cash,
               sum(case when accountsledger_mainaccountid = 'SYSTM00002' then accountsledger_amountcr - accountsledger_amountdr else 0 end) as margin
        from trans_accountsledger
        where accountsledger_companyid = companyid and accountsledger_transactiondate <= todate::date
          and (segment = 'ALL' or accountsledger_exchangesegmentid::text = any(string_to_array(segment, ',')))
        group by 1
    ), holding as (
        select hld_cntId as id, sum(hld_qty * hld_rate) as value, sum(hld_qty * hld_rate * hld_haircut / 100) as haircut
        from trans_dpholdings h
        where hld_date = (select max(hld_date) from trans_dpholdings where hld_cntId = h.hld_cntId and hld_date <= todate::date)
        group by 1
    ), worth as (
        select c.cnt_firstName, c.cnt_ucc, coalesce(l.cash, 0) as cash, coalesce(l.margin, 0) as margin,
               coalesce(h.value, 0) as value, coalesce(h.haircut, 0) as haircut
        from tbl_master_contact c left join ledger l on l.id = c.cnt_internalId left join holding h on h.id = c.cnt_internalId
        where c.cnt_internalId like case broker when 'BO' then 'BO%' else 'CL%' end
          and c.cnt_branchid::text = any(string_to_array(userbranchhierarchy, ','))
          and (clientsid = 'ALL' or c.cnt_internalId = any(string_to_array(clientsid, ',')))
          and (grouptype = 'BRANCH' and (groupbranchid = 'ALL' or c.cnt_branchid::text = any(string_to_array(groupbranchid, ',')))
               or grouptype <> 'BRANCH' and c.cnt_internalId in (select grp_contactId from tbl_trans_group join tbl_master_groupmaster on gpm_id = grp_groupMaster
                   where case groupbranchid when 'ALL' then gpm_Type = grouptype else grp_groupMaster::text = any(string_to_array(groupbranchid, ',')) end))
    )
    select cnt_firstName, cnt_ucc, round(cash, 2), round(margin, 2), round(cash + margin, 2), round(value, 2), round(haircut, 2), round(value - haircut, 2),
           round(cash + margin + value - haircut, 2)
    from worth order by cnt_firstName
$$;

-- The company's DP accounts that the criteria (a where clause on Master_DPAccounts' columns) keeps.
create function Fetch_AccountName(criteria varchar) returns table ("ShortName" varchar, "ID" int)
language plpgsql as $$
begin
    return query execute 'select DPAccounts_ShortName, DPAccounts_ID from Master_DPAccounts ' || criteria || ' order by 1';
end $$;

-- For Type DDPISale: the latest holdings in the DP (ReleaseAcDetails) and account type (ActType)
-- of the DDPI clients in Client (a quoted list such as 'CL1','CL2'), all of each offered for transfer.
create function Report_DeliveryProcessing(finyear varchar, companyid varchar, segmentid varchar, payoutdate varchar,
    client varchar, scrip varchar, grpid varchar, grptype varchar, branchhiearchy varchar, type varchar,
    releaseacdetails varchar, acttype varchar)
returns table ("ClientName" varchar, "BenAcno" varchar, "BranchCode" varchar, "ScripName" varchar, "IsinNo" varchar,
    "ClientID" varchar, "Productid" varchar, "Branchid" varchar, "PendingInComing" numeric, "Holding" numeric,
    "HldDateTime" timestamp, "Dpdid" varchar, "DpCode" varchar, "TxtDeliver" numeric)
language sql as $$
    select c.cnt_firstName, h.hld_benAcNo, b.branch_code, h.hld_scripName, h.hld_isin, c.cnt_internalId, h.hld_isin,
           c.cnt_branchid::varchar, h.hld_qty, h.hld_qty, h.hld_date::timestamp, d.dpd_id::varchar, h.hld_dpCode, h.hld_qty
    from trans_dpholdings h
    join tbl_master_contact c on c.cnt_internalId = h.hld_cntId
    join tbl_master_branch b on b.branch_id = c.cnt_branchid
    join tbl_master_contactdpdetails d on d.dpd_cntId = h.hld_cntId and d.dpd_dpCode = h.hld_dpCode and d.dpd_DDPI = 1
    where type = 'DDPISale' and h.hld_dpCode = releaseacdetails and h.hld_accType = acttype
      and h.hld_cntId = any(string_to_array(replace(client, '''', ''), ','))
      and h.hld_date = (select max(hld_date) from trans_dpholdings where hld_cntId = h.hld_cntId and hld_dpCode = h.hld_dpCode)
    order by 1, 4
$$;

-- Stores a transfer to the target DP account for each row of the XML (NewDataSet/Table1 rows
-- with CustomerID, ProductSeriesID, ISIN, BranchID, Received, dpdID, dpCode, dpClient, Remarks);
-- returns the stored transfers' ids.
create function DeliveryProcessingDDPISale(clientpayoutdata varchar, finyear varchar, compid varchar, segmentid varchar,
    settlementnumber varchar, settlementtype varchar, transferdate timestamp, createuser varchar, targetac varchar,
    slipnumber varchar)
returns setof int
language sql as $$
    insert into trans_ddpitransfers (dtr_cntId, dtr_productId, dtr_isin, dtr_branchId, dtr_qty, dtr_dpdId, dtr_dpCode, dtr_benAcNo,
        dtr_remarks, dtr_targetAc, dtr_slipNo, dtr_date, dtr_settlementNumber, dtr_settlementType, dtr_companyId, dtr_segmentId,
        dtr_finYear, dtr_createUser)
    select x.cust, x.product, x.isin, x.branch::int, x.qty::numeric, x.dpd::int, x.dpcode, x.benac, x.remarks, targetac::int,
           slipnumber, transferdate::date, settlementnumber, settlementtype, compid, segmentid::int, finyear, createuser
    from xmltable('/NewDataSet/Table1' passing xmlparse(document clientpayoutdata)
        columns cust varchar path 'CustomerID', product varchar path 'ProductSeriesID', isin varchar path 'ISIN',
                branch varchar path 'BranchID', qty varchar path 'Received', dpd varchar path 'dpdID',
                dpcode varchar path 'dpCode', benac varchar path 'dpClient', remarks varchar path 'Remarks') x
    returning dtr_id
$$;

-- The F&O clients (with margin in the segment) among ClientsID (a quoted list) and, for BRANCH,
-- in the branches: their latest margin on the date; the balances are left for the page to fill.
create function Sp_DailyBillsFO(segment int, companyid varchar, date timestamp, finyear varchar, grpbranch varchar,
    clientsid varchar default null, branch varchar default null)
returns table (customerid varchar, clientname varchar, ucc varchar, "NetAdj" varchar, "OpeningBal" varchar,
    "ClosingBal" varchar, "EffecTiveDeposit" varchar, "CashMarnDeposit" varchar, "ColeteralVal" varchar,
    "ApplMargin" varchar, "ExcessShortage" varchar)
language sql as $$
    select c.cnt_internalId, c.cnt_firstName, c.cnt_ucc, '0', '0', '0', '0', m.fom_cashDeposit::varchar,
           m.fom_collateral::varchar, m.fom_applicableMargin::varchar, '0'
    from tbl_master_contact c
    join trans_fomargins m on m.fom_cntId = c.cnt_internalId and m.fom_companyId = companyid and m.fom_segmentId = segment
        and m.fom_date = (select max(fom_date) from trans_fomargins where fom_cntId = c.cnt_internalId
                          and fom_companyId = companyid and fom_segmentId = segment and fom_date <= date)
    where c.cnt_internalId = any(string_to_array(replace(clientsid, '''', ''), ','))
      and (grpbranch <> 'BRANCH' or branch is null or c.cnt_branchid::text = any(string_to_array(branch, ',')))
    order by 2
$$;

-- Stores a payment voucher for each row of the XML (NewDataSet/Table1 rows with the cash/bank
-- fields that the payout page writes); returns the vouchers' ids.
create function xmlCashBankInsert(cashbankdata varchar, createuser varchar, finyear varchar, compid varchar,
    cashbankname varchar, tdate timestamp, brs varchar)
returns setof int
language sql as $$
    insert into trans_cashbankvouchers (cbv_date, cbv_cashBankAccount, cbv_cashBankName, cbv_mainAccount, cbv_subAccount,
        cbv_instrumentType, cbv_instrumentNumber, cbv_withdrawal, cbv_deposit, cbv_narration, cbv_lineNarration,
        cbv_segmentId, cbv_companyId, cbv_finYear, cbv_createUser)
    select x.instdate::date, x.cashbank, cashbankname, x.main, x.sub, x.insttype, x.instnumber, x.withdrawal::numeric,
           x.deposit::numeric, x.narration, x.linenarration, x.segment::int, compid, finyear, createuser
    from xmltable('/NewDataSet/Table1' passing xmlparse(document cashbankdata)
        columns instdate varchar path 'CashBank_InstrumentDate1', cashbank varchar path 'CashBankAccount',
                main varchar path 'CashBank_MainAccountID', sub varchar path 'SubAccountID',
                insttype varchar path 'CashBank_InstrumentType', instnumber varchar path 'CashBank_InstrumentNumber',
                withdrawal varchar path 'CashBank_AmountWithdrawl', deposit varchar path 'CashBank_AmountDeposit',
                narration varchar path 'Narration', linenarration varchar path 'LineNarration', segment varchar path 'Segement') x
    returning cbv_id
$$;

-- The debit or credit side of an amount (as text), the other side null.
create function dr(numeric) returns varchar language sql immutable as 'select case when $1 < 0 then (-$1)::varchar end';
create function cr(numeric) returns varchar language sql immutable as 'select case when $1 >= 0 then $1::varchar end';

-- The F&O obligation lines of the clients in a quoted list, in a segment, between two dates.
create function fo_lines(companyid varchar, segment int, fromdate date, upto date, clientsid varchar)
returns setof trans_foobligations language sql stable as $$
    select * from trans_foobligations
    where fob_companyId = companyid and fob_segmentId = segment and fob_date between fromdate and upto
      and fob_cntId = any(string_to_array(replace(clientsid, '''', ''), ','))
$$;

-- The F&O obligation statement of the clients in ClientsID (a quoted list) for FromDate, or from
-- FromDate to ToDate unless it is NA: per client the bill and margin (table 0), the premium lines
-- (1) and the assignment/exercise lines (2). The net bill is the lines' amount less brokerage and
-- charges. Amounts are text, which the page formats.
create function Sp_ObligationStatementFO_CRYSTAL(fromdate timestamp, todate varchar, segment int, companyid varchar,
    mastersegment varchar, clientsid varchar default null, finyear varchar default null)
returns setof refcursor
language plpgsql as $$
#variable_conflict use_column
declare
    main refcursor;
    prm refcursor;
    asn refcursor;
    upto date := case when todate = 'NA' then fromdate::date else todate::timestamp::date end;
begin
    open main for
        select clientsid, clientname, (gross - charges)::varchar as netbill, dr(gross - charges) as "netbillDr", cr(gross - charges) as "netbillCr",
               dr(gross - charges) as "TotalObligationDr", cr(gross - charges) as "TotalObligationCr", buyqty::varchar as "MTMBUYQUANTITY",
               sellqty::varchar as "MTMSELLQUANTITY", mtmbrkg::varchar as "MTMBrkg", dr(mtm) as "MTMAMOUNTDR", cr(mtm) as "MTMAMOUNTCR",
               dr(mtm) as "summtmDr", cr(mtm) as "summtmCr", dr(gross) as "summtmallDr", cr(gross) as "summtmallCr",
               buyprm::varchar as "BuyPremium", charges::varchar as totalcharges, m.fom_collateral::varchar as coleteral,
               m.fom_applicableMargin::varchar as "ApplicableMargin", m.fom_applicableMargin::varchar as "TotalMargin",
               null::varchar as "BFQuantityDr", null::varchar as "BFQuantityCr", null::varchar as "BFValueDr", null::varchar as "BFValueCr",
               null::varchar as "CFQuantityDr", null::varchar as "CFQuantityCr", null::varchar as "CFValueDr", null::varchar as "CFValueCr",
               null::varchar as "MTMNetRatePerUnit", null::varchar as "MktRate", null::varchar as "OpenPrice", null::varchar as "SettPrice",
               null::varchar as "StrikePrice", null::varchar as "summtmfinsetDr", null::varchar as "summtmfinsetCr",
               null::varchar as "summtmmtmsetDr", null::varchar as "summtmmtmsetCr", m.fom_spanMargin::varchar as "SpanMargin",
               m.fom_exposureMargin::varchar as "ExposureMargin", tran::varchar as trancharge, stamp::varchar as "Stamp", stt::varchar as "Sttax",
               staxtran::varchar as "STaxOnTrnCharges", staxbrkg::varchar as "Servicetaxonbrkg"
        from (select c.cnt_internalId as clientsid, c.cnt_firstName as clientname, sum(fob_amount) as gross,
                     sum(fob_brokerage + fob_tranCharge + fob_stamp + fob_stt + fob_sTaxOnTrnCharges + fob_sTaxOnBrkg) as charges,
                     sum(fob_tranCharge) as tran, sum(fob_stamp) as stamp, sum(fob_stt) as stt, sum(fob_sTaxOnTrnCharges) as staxtran,
                     sum(fob_sTaxOnBrkg) as staxbrkg,
                     coalesce(sum(fob_amount) filter (where fob_kind = 'FUT'), 0) as mtm,
                     coalesce(sum(fob_brokerage) filter (where fob_kind = 'FUT'), 0) as mtmbrkg,
                     coalesce(sum(fob_buyQty) filter (where fob_kind = 'FUT'), 0) as buyqty,
                     coalesce(sum(fob_sellQty) filter (where fob_kind = 'FUT'), 0) as sellqty,
                     coalesce(-sum(fob_amount) filter (where fob_kind = 'PRM' and fob_amount < 0), 0) as buyprm
              from fo_lines(companyid, segment, fromdate::date, upto, clientsid) join tbl_master_contact c on c.cnt_internalId = fob_cntId group by 1, 2) t
        left join trans_fomargins m on m.fom_cntId = t.clientsid and m.fom_companyId = companyid and m.fom_segmentId = segment
            and m.fom_date = (select max(fom_date) from trans_fomargins where fom_cntId = t.clientsid and fom_companyId = companyid
                              and fom_segmentId = segment and fom_date <= upto)
        order by clientname;
    return next main;
    open prm for
        select fob_cntId as clientsid, fob_contract as contract, fob_buyQty::varchar as "PRMBUYQUANTITY", fob_sellQty::varchar as "PRMSELLQUANTITY",
               fob_strike::varchar as "StrikePrice", fob_brokerage::varchar as "PRMBrkg", fob_price::varchar as "PRMNetRatePerUnit",
               dr(fob_amount) as "PRMAMOUNTDR", cr(fob_amount) as "PRMAMOUNTCR", dr(fob_amount - fob_brokerage) as "netprmDr",
               cr(fob_amount - fob_brokerage) as "netprmCr", dr(fob_amount - fob_brokerage) as "productprmDr", cr(fob_amount - fob_brokerage) as "productprmCr"
        from fo_lines(companyid, segment, fromdate::date, upto, clientsid) where fob_kind = 'PRM' order by 1, 2;
    return next prm;
    open asn for
        select fob_cntId as clientsid, fob_contract as contract, (fob_buyQty - fob_sellQty)::varchar as "ASNEXCQUANTITY",
               fob_settPrice::varchar as "ASNEXCSettPrice", fob_price::varchar as "ASNEXCUnitPrice", fob_strike::varchar as "ASNEXCStrikePrice",
               fob_brokerage::varchar as "ASNEXCBrkg", fob_price::varchar as "ASNEXCNetRatePerUnit", dr(fob_amount) as "ASNEXCAMOUNTDR",
               cr(fob_amount) as "ASNEXCAMOUNTCR", dr(fob_amount - fob_brokerage) as "netasnexcDr", cr(fob_amount - fob_brokerage) as "netasnexcCr"
        from fo_lines(companyid, segment, fromdate::date, upto, clientsid) where fob_kind = 'ASN' order by 1, 2;
    return next asn;
end $$;
