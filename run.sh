#!/usr/bin/env bash
# Starts the back office on this machine, or builds and runs its tests against it.
#   ./run.sh start   build, then start the site (nginx + fastcgi-mono-server4 on src/); Ctrl-C stops it
#   ./run.sh test    build, start the same in the background, run tests/, stop what it started
# Settings (environment): SITE_PORT (the site, on 127.0.0.1), FCGI_PORT (nginx -> Mono), RUN_DIR.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
SITE_PORT=${SITE_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9090}
RUN_DIR=${RUN_DIR:-/tmp/backoffice-run}
export MONO_IOMAP=all
PIDS=()

install_packages() {
  local missing=()
  command -v fastcgi-mono-server4 >/dev/null || missing+=(mono-fastcgi-server4)
  command -v nginx >/dev/null || missing+=(nginx-light)
  if [ ${#missing[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
  fi
}

build() {
  dotnet build src/Web.csproj -nologo -v q
}

stop_all() {
  for pid in "${PIDS[@]}"; do kill "$pid" 2>/dev/null || true; done
  for pid in "${PIDS[@]}"; do wait "$pid" 2>/dev/null || true; done
}

start_site() {
  mkdir -p "$RUN_DIR"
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

case "${1:-}" in
  start)
    install_packages
    build
    trap stop_all EXIT INT TERM
    start_site
    wait
    ;;
  test)
    install_packages
    build
    trap stop_all EXIT
    start_site
    SITE_URL="http://127.0.0.1:$SITE_PORT/" dotnet test tests/Site.Tests/Site.Tests.csproj -nologo
    ;;
  *)
    echo "usage: $0 start|test" >&2
    exit 2
    ;;
esac
