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
