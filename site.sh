#!/usr/bin/env bash
# bash site.sh build|start|stop|test — builds the web root in build/www, serves it on 127.0.0.1:$PORT
# (nginx -> fastcgi-mono-server4) with the stand-ins of stubs/, runs the tests, stops what it started.
# WITH_TESTS=1 also puts the test pages of tests/site/ into the web root (as "test" does).
set -u
cd "$(dirname "$0")"
PORT=${PORT:-8090}; FCGI=$((PORT + 1)); STUB=$((PORT + 2))
RUN=$PWD/${RUN:-build}; WWW=$RUN/www

build() {
  rm -rf "$WWW"; mkdir -p "$WWW" "$RUN/tmp"; chmod 777 "$RUN/tmp"
  cp -r src/. "$WWW"/
  cp stubs/OleDb.cs "$WWW/App_Code/"
  [ -n "${WITH_TESTS:-}" ] && [ -d tests/site ] && cp -r tests/site "$WWW/tests"
  sed -i "s/127.0.0.1:8092/127.0.0.1:$STUB/" "$WWW/web.config"
  sqlite3 "$WWW/App_Data/cms.db" < src/App_Data/cms.sql || exit 1
}

start() {
  [ -d "$WWW" ] || build
  [ -f stubs/outside_servers.py ] && { python3 stubs/outside_servers.py "$STUB" wx_appid wx_secret > "$RUN/stub.log" 2>&1 & echo $! > "$RUN/stub.pid"; }
  fastcgi-mono-server4 /applications=/:"$WWW" /socket=tcp:127.0.0.1:$FCGI > "$RUN/fastcgi.log" 2>&1 & echo $! > "$RUN/fastcgi.pid"
  cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx_error.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN/tmp/body; fastcgi_temp_path $RUN/tmp/fastcgi; proxy_temp_path $RUN/tmp/proxy;
  uwsgi_temp_path $RUN/tmp/uwsgi; scgi_temp_path $RUN/tmp/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$PORT;
    root $WWW;
    charset utf-8;
    location ~ /\$ { index default.aspx index.aspx Login.html; }
    location ^~ /App_Data/ { return 404; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$FCGI;
    }
  }
}
CONF
  nginx -c "$RUN/nginx.conf" -p "$RUN" || { stop; exit 1; }
  for i in $(seq 60); do
    curl -sf -o /dev/null "http://127.0.0.1:$PORT/cms_login/Login.html" && { echo "site: http://127.0.0.1:$PORT/"; return 0; }
    sleep 1
  done
  echo "site did not start (see $RUN/*.log)"; stop; exit 1
}

stop() {
  for p in nginx fastcgi stub; do
    [ -f "$RUN/$p.pid" ] && kill "$(cat "$RUN/$p.pid")" 2>/dev/null; rm -f "$RUN/$p.pid"
  done
}

case "${1:-}" in
  build) build ;;
  start) build; start ;;
  stop) stop ;;
  test) WITH_TESTS=1 build; start; SITE="http://127.0.0.1:$PORT" WWW="$WWW" "${PYTHON:-python3}" -m pytest -q tests; rc=$?; stop; exit $rc ;;
  *) echo "usage: bash site.sh build|start|stop|test"; exit 2 ;;
esac
