-- Sample rows that let every page show and do its work.

insert into tbl_master_branch values
    (1, null, 'HO', 'Head Office'),
    (2, 1, 'KOL', 'Kolkata'),
    (3, 1, 'MUM', 'Mumbai'),
    (4, 2, 'SLK', 'Salt Lake');

-- admin has every right; clerk lacks frmShowBPList.aspx and may only view depository participants.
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
