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
