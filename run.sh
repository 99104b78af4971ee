#!/usr/bin/env bash
# Starts the back office on this machine, or builds and runs its tests against it.
#   ./run.sh start   build, then start a throwaway PostgreSQL loaded from db/, the SQL Server
#                    stand-in (stubs/SqlServer) and the site (nginx + fastcgi-mono-server4 on src/);
#                    Ctrl-C stops them
#   ./run.sh test    build, start the same in the background, run tests/, stop what it started
# Settings (environment): SITE_PORT (the site, on 127.0.0.1), FCGI_PORT (nginx -> Mono),
# PG_PORT (PostgreSQL), TDS_PORT (the stand-in; src/web.config names it too), RUN_DIR. The tests
# get SITE_URL, PG_PORT and SITE_ROOT (the web root).
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
SITE_PORT=${SITE_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9090}
PG_PORT=${PG_PORT:-54329}
TDS_PORT=${TDS_PORT:-14330}
DB_NAME=backoffice     # database, user and password of src/web.config's connection string
RUN_DIR=${RUN_DIR:-/tmp/backoffice-run}
export MONO_IOMAP=all
PIDS=()

install_packages() {
  local missing=()
  command -v fastcgi-mono-server4 >/dev/null || missing+=(mono-fastcgi-server4)
  command -v nginx >/dev/null || missing+=(nginx-light)
  ls /usr/lib/postgresql/*/bin/initdb >/dev/null 2>&1 || missing+=(postgresql)
  if [ ${#missing[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
  fi
}

build() {
  dotnet build src/Web.csproj -nologo -v q
  dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -o "$RUN_DIR/sqlserver"
}

stop_all() {
  [ -f "$RUN_DIR/pg/data/postmaster.pid" ] && PIDS+=("$(head -1 "$RUN_DIR/pg/data/postmaster.pid")")
  for pid in "${PIDS[@]}"; do kill "$pid" 2>/dev/null || true; done
  for pid in "${PIDS[@]}"; do wait "$pid" 2>/dev/null || true; done
}

start_database() {
  local bin pg="$RUN_DIR/pg"
  bin=$(dirname "$(ls /usr/lib/postgresql/*/bin/initdb | tail -1)")
  rm -rf "$pg"
  mkdir -p "$pg"
  chmod 755 "$RUN_DIR"
  chown postgres "$pg"
  runuser -u postgres -- "$bin/initdb" -D "$pg/data" -U postgres --auth-local=trust --auth-host=scram-sha-256 >"$RUN_DIR/initdb.log"
  runuser -u postgres -- "$bin/postgres" -D "$pg/data" -p "$PG_PORT" -k "$pg" -c listen_addresses=127.0.0.1 \
    -c fsync=off -c max_connections=200 >"$RUN_DIR/postgres.log" 2>&1 &
  PIDS+=($!)
  for _ in $(seq 1 30); do "$bin/pg_isready" -q -U postgres -h "$pg" -p "$PG_PORT" && break; sleep 1; done
  # The user reads uploaded files (SaveCSVsql) with pg_read_file.
  psql -q -h "$pg" -p "$PG_PORT" -U postgres -c "create role $DB_NAME login password '$DB_NAME'" \
    -c "create database $DB_NAME owner $DB_NAME" -c "grant pg_read_server_files to $DB_NAME" >/dev/null
  psql -q -h "$pg" -p "$PG_PORT" -U postgres -d "$DB_NAME" -c "grant execute on function pg_read_file(text) to $DB_NAME" >/dev/null
  psql -q -v ON_ERROR_STOP=1 -h "$pg" -p "$PG_PORT" -U "$DB_NAME" -d "$DB_NAME" \
    -f stubs/SqlServer/tsql.sql -f db/schema.sql -f db/procedures.sql -f db/seed.sql >/dev/null
  dotnet "$RUN_DIR/sqlserver/SqlServer.dll" "127.0.0.1:$TDS_PORT" "Host=127.0.0.1;Port=$PG_PORT" >"$RUN_DIR/sqlserver.log" 2>&1 &
  PIDS+=($!)
}

start_site() {
  # The upload folders of src/web.config: SaveCSV in the site, SaveCSVsql for the database server.
  mkdir -p "$RUN_DIR" src/Documents "$(sed -n 's/.*key="SaveCSVsql" value="\([^"]*\)".*/\1/p' src/web.config)"
  cat > "$RUN_DIR/nginx.conf" <<CONF
worker_processes 1;
daemon off;
pid $RUN_DIR/nginx.pid;
error_log $RUN_DIR/nginx-error.log;
events {}
http {
  access_log off;
  client_max_body_size 20m;
  client_body_temp_path $RUN_DIR/body;
  fastcgi_temp_path $RUN_DIR/fastcgi;
  proxy_temp_path $RUN_DIR/proxy;
  uwsgi_temp_path $RUN_DIR/uwsgi;
  scgi_temp_path $RUN_DIR/scgi;
  server {
    listen 127.0.0.1:$SITE_PORT;
    root $ROOT/src;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
CONF
  (cd "$RUN_DIR" && exec fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:"$FCGI_PORT" >"$RUN_DIR/mono.log" 2>&1) &
  PIDS+=($!)
  nginx -c "$RUN_DIR/nginx.conf" >"$RUN_DIR/nginx.log" 2>&1 &
  PIDS+=($!)
  for _ in $(seq 1 60); do
    curl -s -o /dev/null "http://127.0.0.1:$SITE_PORT/" && { echo "site: http://127.0.0.1:$SITE_PORT/"; return 0; }
    sleep 1
  done
  echo "the site did not answer; see $RUN_DIR" >&2
  return 1
}

mkdir -p "$RUN_DIR"
case "${1:-}" in
  start)
    install_packages
    build
    trap stop_all EXIT INT TERM
    start_database
    start_site
    wait
    ;;
  test)
    install_packages
    build
    trap stop_all EXIT
    start_database
    start_site
    status=0
    SITE_URL="http://127.0.0.1:$SITE_PORT/" PG_PORT=$PG_PORT SITE_ROOT="$ROOT/src" dotnet test tests/Site.Tests/Site.Tests.csproj -nologo \
      | tee "$RUN_DIR/test.log" || status=$?
    sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\), Skipped: *\([0-9]*\).*/tests: \2 passed, \1 failed, \3 skipped/p' "$RUN_DIR/test.log"
    exit $status
    ;;
  *)
    echo "usage: $0 start|test" >&2
    exit 2
    ;;
esac
