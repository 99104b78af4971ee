-- Stand-in for SQL Server (not Microsoft's server): the T-SQL functions and operators that the
-- project's SQL uses and PostgreSQL lacks. Loaded into the database before db/schema.sql.
create or replace function isnull(anycompatible, anycompatible) returns anycompatible
    language sql immutable as 'select coalesce($1, $2)';
create or replace function getdate() returns timestamp
    language sql stable as 'select localtimestamp(3)';
create operator + (leftarg = text, rightarg = text, function = textcat);
-- CONVERT(type, value, style) arrives as cast(convert_style(value, style) as type).
-- Style 6 is "dd mon yy".
create or replace function convert_style(timestamp, integer) returns text
    language sql immutable as $$ select case $2 when 6 then to_char($1, 'DD Mon YY') end $$;
