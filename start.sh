#!/usr/bin/env bash
# Starts a part of the project in the foreground (stopped with Ctrl+C):
#   ./start.sh api           the SQL Server stand-in and the code-list service stand-in, then the web API (fastcgi-mono-server4 behind nginx) on 127.0.0.1:9009
#   ./start.sh controlpanel  the control panel (under Xvfb when there is no display)
# Settings from the environment: API_PORT (9009), FASTCGI_PORT (9010), SQL_PORT (1433; empty: no stand-in is started),
# SQL_SEEDS (seed files of a new stand-in data folder; default stubs/SqlServer/seed.sql),
# CODELIST_PORT (9011, the port of Web.config's CodeListServiceAddress; empty: no code-list service stand-in is started),
# RUN_DIR (.run: registry, stand-in data, nginx files), WEB_ROOT (002_BraroTra), MONO_REGISTRY_PATH (RUN_DIR/registry).
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
RUN_DIR=${RUN_DIR:-$root/.run}
API_PORT=${API_PORT:-9009}
FASTCGI_PORT=${FASTCGI_PORT:-9010}
SQL_PORT=${SQL_PORT-1433}
CODELIST_PORT=${CODELIST_PORT-9011}
WEB_ROOT=${WEB_ROOT:-$root/002_BraroTra}
export MONO_REGISTRY_PATH=${MONO_REGISTRY_PATH:-$RUN_DIR/registry} MONO_IOMAP=all
mkdir -p "$RUN_DIR/nginx" "$MONO_REGISTRY_PATH"
pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait' EXIT INT TERM

case "${1:-api}" in
api)
  if [ -n "$SQL_PORT" ]; then
    seeds=(); for seed in ${SQL_SEEDS:-}; do seeds+=(--seed "$seed"); done
    dotnet "$root/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll" --port "$SQL_PORT" --data "$RUN_DIR/sqldata" "${seeds[@]}" &
    pids+=($!)
  fi
  if [ -n "$CODELIST_PORT" ]; then
    dotnet "$root/stubs/CodeListService/bin/Debug/net10.0/CodeListService.dll" --port "$CODELIST_PORT" &
    pids+=($!)
  fi
  export TMPDIR="$RUN_DIR/tmp"; mkdir -p "$TMPDIR"
  fastcgi-mono-server4 /applications=/:"$WEB_ROOT" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" &
  pids+=($!)
  cat > "$RUN_DIR/nginx/nginx.conf" <<CONF
daemon off;
pid $RUN_DIR/nginx/nginx.pid;
error_log $RUN_DIR/nginx/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN_DIR/nginx/body;
  fastcgi_temp_path $RUN_DIR/nginx/fastcgi;
  proxy_temp_path $RUN_DIR/nginx/proxy;
  uwsgi_temp_path $RUN_DIR/nginx/uwsgi;
  scgi_temp_path $RUN_DIR/nginx/scgi;
  server {
    listen 127.0.0.1:$API_PORT;
    root $WEB_ROOT;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
    }
  }
}
CONF
  nginx -p "$RUN_DIR/nginx" -c "$RUN_DIR/nginx/nginx.conf" &
  pids+=($!)
  echo "API on http://127.0.0.1:$API_PORT/"
  ;;
controlpanel)
  if [ -z "${DISPLAY:-}" ]; then
    Xvfb :${XVFB_DISPLAY:-99} -screen 0 1024x768x24 & pids+=($!)
    export DISPLAY=:${XVFB_DISPLAY:-99}
  fi
  mono "$root/001_ControlPanel/bin/ControlPanel.exe" & pids+=($!)
  ;;
*) echo "usage: $0 [api|controlpanel]" >&2; exit 2 ;;
esac
wait -n "${pids[@]}"
