#!/bin/bash
# Starts the stand-in for the product's servers (stubs/cloud) under fastcgi-mono-server4 (tcp 127.0.0.1:9180)
# behind nginx (127.0.0.1:8180); runs reach it with http_proxy=http://127.0.0.1:8180.
# `start-services.sh stop` stops both. Config, pids and logs go to $RUN_DIR (default /tmp/prirerex-stubs).
set -e
HERE="$(cd "$(dirname "$0")" && pwd)"
APP="$HERE/cloud"
RUN_DIR="${RUN_DIR:-${TMPDIR:-/tmp}/prirerex-stubs}"
mkdir -p "$RUN_DIR"

alive() { [ -f "$1" ] && kill -0 "$(cat "$1")" 2>/dev/null; }

if [ "$1" = "stop" ]; then
    alive "$RUN_DIR/nginx.pid" && kill "$(cat "$RUN_DIR/nginx.pid")"
    alive "$RUN_DIR/fastcgi.pid" && kill "$(cat "$RUN_DIR/fastcgi.pid")"
    rm -f "$RUN_DIR/nginx.pid" "$RUN_DIR/fastcgi.pid"
    exit 0
fi

[ -f "$APP/bin/Cloud.dll" ] || dotnet build "$APP/Cloud.csproj" -nologo -v q

if ! alive "$RUN_DIR/fastcgi.pid"; then
    # the proxy settings of the caller are not for the stand-in itself
    env -u http_proxy -u HTTP_PROXY MONO_SHARED_DIR="$RUN_DIR" \
        fastcgi-mono-server4 /applications=/:"$APP",/websync-azure:"$HERE/../tests/WebSyncAzure/App" /socket=tcp:127.0.0.1:9180 /printlog=False \
        >"$RUN_DIR/fastcgi.log" 2>&1 &
    echo $! >"$RUN_DIR/fastcgi.pid"
fi

if ! alive "$RUN_DIR/nginx.pid"; then
    cat >"$RUN_DIR/nginx.conf" <<EOF
worker_processes 1;
daemon on;
pid $RUN_DIR/nginx.pid;
error_log $RUN_DIR/nginx-error.log;
events { worker_connections 256; }
http {
    access_log $RUN_DIR/nginx-access.log;
    client_body_temp_path $RUN_DIR/client_body;
    fastcgi_temp_path $RUN_DIR/fastcgi_temp;
    proxy_temp_path $RUN_DIR/proxy_temp;
    uwsgi_temp_path $RUN_DIR/uwsgi_temp;
    scgi_temp_path $RUN_DIR/scgi_temp;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:8180;
        root $APP;
        location / {
            fastcgi_pass 127.0.0.1:9180;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_read_timeout 300;
            fastcgi_buffering off;
        }
    }
}
EOF
    nginx -p "$RUN_DIR" -c "$RUN_DIR/nginx.conf" -e "$RUN_DIR/nginx-error.log"
fi

# Wait until the app answers (the first request compiles it).
for i in $(seq 1 60); do
    if timeout 30 bash -c 'exec 3<>/dev/tcp/127.0.0.1/8180 &&
        printf "GET http://www.surveillance-portal.example/CaldeZaHandler.ashx?method=AutoUpdater&type=AutoUpdater HTTP/1.0\r\nHost: www.surveillance-portal.example\r\n\r\n" >&3 &&
        head -n 1 <&3 | grep -q " 200 "' 2>/dev/null; then
        exit 0
    fi
    sleep 1
done
echo "stand-in did not answer; see $RUN_DIR" >&2
exit 1
