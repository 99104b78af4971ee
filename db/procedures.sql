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
