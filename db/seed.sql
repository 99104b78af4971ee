-- Sample rows that let every page show and do its work.

insert into tbl_master_branch values
    (1, null, 'HO', 'Head Office'),
    (2, 1, 'KOL', 'Kolkata'),
    (3, 1, 'MUM', 'Mumbai'),
    (4, 2, 'SLK', 'Salt Lake');

-- admin has every right; clerk lacks frmShowBPList.aspx and has View on depository participants (no Delete).
insert into tbl_master_user values
    ('admin', 'admin123', 'Administrator', 1, 'COR0000001', '2026-2027', 4, 2, 2, '2026245F'),
    ('clerk', 'clerk123', 'Branch Clerk', 2, 'COR0000001', '2026-2027', 4, 2, 2, '2026245F');

insert into tbl_trans_pageaccess
select u, p, case when u = 'clerk' and p = 'depPerticipent.aspx' then 'View' else 'All' end
from unnest(array['admin', 'clerk']) u,
     unnest(array['frmShowBPList.aspx', 'frmNsdlClients_General.aspx', 'InsuranceLife.aspx',
                  'frmImportNMCEClosingRates.aspx', 'depPerticipent.aspx', 'ClientNetWorth.aspx',
                  'DDPITransferForSale.aspx', 'GeneratePayout_FO.aspx', 'ObligationStatementFO.aspx']) p
where not (u = 'clerk' and p = 'frmShowBPList.aspx');

insert into master_nsdlbp values
    ('IN300214', 'Eastern Securities Ltd', 'Depository Participant', 'Kolkata', 'Active'),
    ('IN301127', 'Western Capital Services', 'Depository Participant', 'Mumbai', 'Active'),
    ('IN550032', 'National Clearing House', 'Clearing Member', 'Mumbai', 'Active'),
    ('IN302902', 'Northern Shares Pvt Ltd', 'Depository Participant', 'Delhi', 'Closed');

insert into master_nsdlcodes values
    ('BenStatus', '01', 'Active'), ('BenStatus', '02', 'Suspended'), ('BenStatus', '05', 'Closed'),
    ('StandingInstruction', 'Y', 'Yes'), ('StandingInstruction', 'N', 'No'),
    ('AccCategory', '1', 'House'), ('AccCategory', '2', 'Beneficiary'),
    ('BenType', '01', 'Resident'), ('BenType', '04', 'Corporate'),
    ('BenSubType', '01', 'Ordinary'), ('BenSubType', '12', 'Private Limited');

insert into master_nsdlclients values
    ('IN30021410000001', '2020-04-15 10:30', 'ABCPD1234E', '01', 'MAP0012345', null, 'Y', null,
     null, '2', 'Resident Individual', '01', '01', 'anita.das@example.com', '9830012345', 'IN300214',
     'Y', 'ANITA', 'N', '1984-07-02', 'Anita Das', 'C', 'Service', 'Subir Das', '033-24567890', 'Y', null),
    ('IN30021410000002', '2021-09-01 12:00', 'AAECS4321K', '02', null, 'Pending KYC', 'N', null,
     'INZ000123', '2', 'Corporate', '04', '12', 'accounts@sengupta.example.com', '9831100220', 'IN300214',
     'N', 'SENGUPTA', 'Y', null, 'Sengupta Traders Pvt Ltd', 'P', 'Business', null, '033-22001100', 'N', '033-22001101');

insert into master_nsdlclientsaddress values
    ('IN30021410000001', '12 Lake Road', 'Ballygunge', 'Kolkata', '700019'),
    ('IN30021410000002', '4 Brabourne Road', null, 'Kolkata', '700001');

insert into tbl_master_insurancecompany values ('Life Insurance Corporation'), ('Bharat Life Assurance');
insert into tbl_master_insuranceplantype values ('Endowment'), ('Term'), ('Money Back');
insert into tbl_master_insurancelife (description, nameofcompany, iplantype, irdauin, otilldate, tilldate, createuser) values
    ('Jeevan Suraksha', 'Life Insurance Corporation', 'Endowment', '512N0101', '2025-03-31', '2030-03-31', 'admin'),
    ('Term Shield', 'Bharat Life Assurance', 'Term', '133N0202', null, '2028-12-31', 'admin');
insert into tbl_master_documentType values (1, 'Policy Wording'), (2, 'Brochure');
insert into tbl_master_building values (1, 'Park Street House');
insert into tbl_master_document (doc_contactId, doc_documentTypeId, doc_documentName, doc_source, doc_buildingid, doc_Floor, doc_RoomNo, doc_CellNo, doc_FileNo) values
    ('1', 1, 'Jeevan Suraksha wording.pdf', 'Documents/js-wording.pdf', 1, '3', '304', 'C2', 'F17'),
    ('1', 2, 'Jeevan Suraksha brochure.pdf', 'Documents/js-brochure.pdf', 0, null, null, null, null);

-- IN300214 has a client, so it may not be deleted.
insert into tbl_master_depositoryparticipants (dp_dpId, dp_name, dp_depository, dp_shortName, dp_sebiRegnNo, dp_contactPerson) values
    ('IN300214', 'Eastern Securities Ltd', 'NSDL', 'EASTERN', 'IN-DP-NSDL-101', 'R. Sen'),
    ('12034500', 'Hooghly Depository Services', 'CDSL', 'HOOGHLY', 'IN-DP-CDSL-220', 'M. Roy'),
    ('IN301127', 'Western Capital Services', 'NSDL', 'WESTERN', 'IN-DP-NSDL-145', 'A. Shah');
insert into tbl_master_contactdpdetails (dpd_cntId, dpd_dpCode, dpd_DDPI) values
    ('CL00000001', 'IN300214', 1), ('CL00000002', 'IN300214', 1);
insert into tbl_master_country values (1, 'India'), (2, 'Nepal');
insert into tbl_master_state values (1, 'West Bengal', 1), (2, 'Maharashtra', 1), (3, 'Bagmati', 2);
insert into tbl_master_city values (1, 'Kolkata', 1), (2, 'Howrah', 1), (3, 'Mumbai', 2), (4, 'Pune', 2), (5, 'Kathmandu', 3);
insert into tbl_master_address (add_cntId, add_addressType, add_address1, add_country, add_state, add_city, add_pin) values
    ('DPT0000001', 'Office', '7 Camac Street', 1, 1, 1, '700017'),
    ('DPT0000002', 'Office', '22 GT Road', 1, 1, 2, '711101');
insert into tbl_master_phonefax (phf_cntId, phf_type, phf_phoneNumber) values
    ('DPT0000001', 'Office', '033-22829000'), ('DPT0000002', 'Mobile', '9830098300');
insert into tbl_master_email (eml_cntId, eml_type, eml_email) values
    ('DPT0000001', 'Official', 'dp@eastern.example.com'), ('DPT0000002', 'Official', 'dp@hooghly.example.com'),
    ('DPT0000003', 'Official', 'dp@western.example.com');

insert into tbl_master_company values ('COR0000001', 'Eastern Stock Broking Ltd');
insert into tbl_master_Exchange values ('EXN0000002', 'NSE'), ('EXB0000001', 'BSE');
insert into tbl_master_companyExchange values
    (1, 'COR0000001', 'EXN0000002', 'CM', null, '13245'), (2, 'COR0000001', 'EXN0000002', 'FO', null, '13245'),
    (3, 'COR0000001', 'EXB0000001', 'CM', null, '3211'), (4, 'COR0000001', null, null, 'NSDL', 'IN300214');
insert into tbl_master_segment values (1, 'NSE-CM'), (3, 'BSE-CM'), (4, 'NSE-FO');

insert into tbl_master_contact values
    ('CL00000001', 'Anita Das', 'AD1001', 2), ('CL00000002', 'Vikram Mehta', 'VM2002', 3),
    ('BO00000001', 'Salt Lake Sub-broker', 'SB3001', 4);
insert into tbl_master_groupmaster values (1, 'Premium', 'Family'), (2, 'Retail', 'Family'), (3, 'Online', 'Channel');
insert into tbl_trans_group values ('CL00000001', 1), ('CL00000002', 2), ('CL00000002', 3);
insert into trans_branchgroupmembers values (1, 2), (1, 4);

-- Cash segment: Anita 50,000 trading and F&O 20,000 margin credit, holdings worth 100,000 less
-- 20% and in a pool account 40,000 less 20%; Vikram a 15,000 trading debit and holdings worth
-- 40,000 less 10%.
insert into trans_accountsledger (accountsledger_companyid, accountsledger_exchangesegmentid, accountsledger_mainaccountid,
    accountsledger_subaccountid, accountsledger_transactiondate, accountsledger_transactiontype, accountsledger_amountdr, accountsledger_amountcr) values
    ('COR0000001', 1, 'SYSTM00001', 'CL00000001', '2026-11-02', 'JV', 0, 50000),
    ('COR0000001', 2, 'SYSTM00002', 'CL00000001', '2026-11-03', 'JV', 0, 20000),
    ('COR0000001', 1, 'SYSTM00001', 'CL00000002', '2026-11-05', 'JV', 15000, 0),
    -- F&O (segment 2): Anita 30,000 in credit, Vikram 5,000 in debit.
    ('COR0000001', 2, 'SYSTM00001', 'CL00000001', '2026-12-01', 'JV', 0, 30000),
    ('COR0000001', 2, 'SYSTM00001', 'CL00000002', '2026-12-01', 'JV', 5000, 0),
    ('COR0000001', 2, 'SYSTM00001', 'CL00000001', '2026-12-02', 'FA', 0, 2500);
insert into trans_dpholdings values
    ('CL00000001', 'IN300214', 'IN30021410000001', 'INE002A01018', 'RELIANCE', 40, 2500, 20, '2026-11-30', 'BEN'),
    ('CL00000001', 'IN300214', 'IN30021490000001', 'INE467B01029', 'TCS', 10, 4000, 20, '2026-11-30', 'POOL'),
    ('CL00000002', 'IN300214', 'IN30021410000003', 'INE009A01021', 'INFOSYS', 25, 1600, 10, '2026-11-30', 'BEN');

insert into Master_Settlements values ('2026245', 'F', '2026-12-11', 2, '2026-2027'), ('2026244', 'F', '2026-12-10', 2, '2026-2027');
insert into Master_DPAccounts values
    (1, 'Margin Pledge Pool', '[PLDRCTDEL]', 'COR0000001', 'O'), (2, 'Client Securities Margin', '[PLDRCTDEL]', 'COR0000001', null),
    (3, 'Old Pool', '[PLDRCTDEL]', 'COR0000001', 'C'), (4, 'Beneficiary Own', 'BEN', 'COR0000001', null);
insert into tbl_master_contactexchange values ('CL00000001', 'COR0000001'), ('CL00000002', 'COR0000001');

insert into Master_MainAccount values
    ('SYSTM00001', 'Clients Trading Account', null, null, null, 'COR0000001', null, 'HO00000001'),
    ('BNK0000001', 'HDFC Bank Client Account', '50200012345678', 'Bank', 'Client', 'COR0000001', '2', null),
    ('BNK0000002', 'Axis Bank Client Account', '91702003456789', 'Bank', 'Client', 'COR0000001', '1', null);
-- Anita: 20,000 cash and 50,000 collateral against 60,000 margin (45,000 span, 15,000
-- exposure); Vikram: 10,000 against 25,000 (20,000 and 5,000).
insert into trans_fomargins values
    ('COR0000001', 2, 'CL00000001', '2026-12-01', 20000, 50000, 60000, 45000, 15000),
    ('COR0000001', 2, 'CL00000002', '2026-12-01', 10000, 0, 25000, 20000, 5000);
update tbl_master_contactdpdetails set dpd_POA = 1 where dpd_cntId = 'CL00000001';

-- F&O obligations of 11 Dec: Anita is left with a margin excess, Vikram with a shortage (his
-- 10,000 margin deposit in SYSTM00003 against 25,000).
insert into trans_foobligations values
    ('COR0000001', 2, 'CL00000001', '2026-12-11', 'FUT', 'NIFTY 30DEC2026 FUT', 50, 0, 24000, null, 24100, 100, 5000),
    ('COR0000001', 2, 'CL00000001', '2026-12-11', 'PRM', 'NIFTY 30DEC2026 24000 CE', 50, 0, 120, 24000, null, 50, -6000),
    ('COR0000001', 2, 'CL00000001', '2026-12-11', 'ASN', 'NIFTY 11DEC2026 23500 CE', 50, 0, 600, 23500, 24100, 0, 30000),
    ('COR0000001', 2, 'CL00000002', '2026-12-11', 'FUT', 'BANKNIFTY 30DEC2026 FUT', 0, 15, 52000, null, 52300, 75, -4500),
    ('COR0000001', 2, 'CL00000002', '2026-12-11', 'ASN', 'BANKNIFTY 11DEC2026 51000 CE', 0, 25, 480, 51000, 51480, 0, -12000),
    ('COR0000001', 2, 'CL00000002', '2026-12-11', 'ASN', 'BANKNIFTY 11DEC2026 52000 CE', 0, 10, 300, 52000, 52300, 0, -3000);
-- Charges on the futures lines: 81.60 for Anita, 77.10 for Vikram.
update trans_foobligations set fob_tranCharge = 20, fob_stamp = 10, fob_stt = 30, fob_sTaxOnTrnCharges = 3.60, fob_sTaxOnBrkg = fob_brokerage * 0.18
where fob_kind = 'FUT';
insert into trans_accountsledger (accountsledger_companyid, accountsledger_exchangesegmentid, accountsledger_mainaccountid,
    accountsledger_subaccountid, accountsledger_transactiondate, accountsledger_transactiontype, accountsledger_amountdr, accountsledger_amountcr) values
    ('COR0000001', 2, 'SYSTM00003', 'CL00000002', '2026-12-05', 'JV', 0, 10000);
