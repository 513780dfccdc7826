#!/usr/bin/env bash
# Starts the Smart Order Log on 127.0.0.1: installs the Debian packages that are missing, builds the site into
# bin/, starts PostgreSQL (loading db/schema.sql), fastcgi-mono-server4 and nginx, and waits for the first page.
set -e
cd "$(dirname "$0")"
SITE=$PWD PORT=${PORT:-8080} FCGI=127.0.0.1:9000
missing=$(for p in mono-complete mono-fastcgi-server4 nginx-light postgresql; do dpkg -s $p >/dev/null 2>&1 || echo $p; done)
if [ -n "$missing" ]; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi
dotnet build SmartOrderLog.csproj -nologo -v q
pg_ctlcluster "$(ls /etc/postgresql | tail -1)" main start 2>/dev/null || true
runuser -u postgres -- psql -qc "CREATE ROLE smartorderlog LOGIN PASSWORD 'smartorderlog'" 2>/dev/null || true
runuser -u postgres -- createdb -O smartorderlog smartorderlog 2>/dev/null || true
PGOPTIONS=--client-min-messages=warning PGPASSWORD=smartorderlog psql -h 127.0.0.1 -U smartorderlog -qf db/schema.sql smartorderlog
pkill -f fastcgi-mono-server4 || true
nohup fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:$FCGI >/tmp/smartorderlog-fcgi.log 2>&1 &
cat >/tmp/smartorderlog-nginx.conf <<CONF
pid /tmp/smartorderlog-nginx.pid;
error_log /tmp/smartorderlog-nginx.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass $FCGI;
        }
    }
}
CONF
nginx -c /tmp/smartorderlog-nginx.conf -s stop 2>/dev/null && sleep 1 || true
nginx -c /tmp/smartorderlog-nginx.conf
for i in $(seq 60); do
    curl -sf -o /dev/null http://127.0.0.1:$PORT/stubs/Login.aspx && break
    sleep 2
done
echo "Smart Order Log: open http://127.0.0.1:$PORT/stubs/Login.aspx to sign in"
