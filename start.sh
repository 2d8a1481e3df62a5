#!/usr/bin/env bash
# Starts the report system on this machine: a MariaDB of its own on loopback (data under .run/, schema.sql loaded
# when the database is new), fastcgi-mono-server4 for the web root, and nginx at http://127.0.0.1:$WEB_PORT/.
#   bash start.sh          installs what is missing, builds and starts; Ctrl-C stops everything
#   bash start.sh stop     stops what a start left running
# RUN_DIR, WEB_ROOT, WEB_PORT, DB_PORT and FCGI_PORT choose other places and ports; BACKGROUND=1 returns once it
# answers, SKIP_BUILD=1 skips the build (test.sh uses them).
cd "$(dirname "$0")"
export PATH=$PATH:/usr/sbin:/sbin
RUN_DIR=${RUN_DIR:-$PWD/.run}
WEB_ROOT=${WEB_ROOT:-$PWD/PELTEFEN.Report.Web}
WEB_PORT=${WEB_PORT:-8080}
DB_PORT=${DB_PORT:-3307}
FCGI_PORT=${FCGI_PORT:-9007}

stop() {
    for name in nginx fastcgi mariadb; do
        if [ -f "$RUN_DIR/$name.pid" ]; then
            kill "$(cat "$RUN_DIR/$name.pid")" 2>/dev/null
            rm -f "$RUN_DIR/$name.pid"
        fi
    done
}

if [ "$1" = stop ]; then
    stop
    exit 0
fi
set -e
missing=""
for pair in mono:mono-devel fastcgi-mono-server4:mono-fastcgi-server4 nginx:nginx-light mariadbd:mariadb-server; do
    command -v "${pair%%:*}" >/dev/null || missing="$missing ${pair#*:}"
done
if [ -n "$missing" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
[ "$SKIP_BUILD" = 1 ] || dotnet build PELTEFEN.Report.slnx -nologo -v q
mkdir -p "$RUN_DIR/tmp"
new=""
if [ ! -d "$RUN_DIR/db" ]; then
    mariadb-install-db --user=root --datadir="$RUN_DIR/db" >"$RUN_DIR/mariadb.log" 2>&1
    new=1
fi
sql() { mariadb --socket="$RUN_DIR/mysql.sock" -uroot "$@"; }
mariadbd --user=root --datadir="$RUN_DIR/db" --port="$DB_PORT" --bind-address=127.0.0.1 --skip-name-resolve \
    --socket="$RUN_DIR/mysql.sock" --pid-file="$RUN_DIR/mariadb.pid" >>"$RUN_DIR/mariadb.log" 2>&1 &
for i in $(seq 60); do sql -e "select 1" >/dev/null 2>&1 && break; sleep 1; done
if [ -n "$new" ]; then
    sql -e "create database peltefen_report default charset utf8mb4;
        create user 'report'@'127.0.0.1' identified by 'report'; grant all on *.* to 'report'@'127.0.0.1';"
    sql peltefen_report < PELTEFEN.Report.Dal/schema.sql
fi

fastcgi-mono-server4 /applications=/:"$WEB_ROOT" /socket=tcp:127.0.0.1:"$FCGI_PORT" >"$RUN_DIR/fastcgi.log" 2>&1 &
echo $! > "$RUN_DIR/fastcgi.pid"
cat > "$RUN_DIR/nginx.conf" <<CONF
pid $RUN_DIR/nginx.pid;
error_log $RUN_DIR/nginx.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN_DIR/tmp/body;
    fastcgi_temp_path $RUN_DIR/tmp/fastcgi;
    server {
        listen 127.0.0.1:$WEB_PORT;
        root $WEB_ROOT;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_index default.aspx;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
        # The build's obj/ lies in the web root too.
        location /obj/ { return 404; }
    }
}
CONF
nginx -c "$RUN_DIR/nginx.conf" -p "$RUN_DIR" -g "daemon on;"
for i in $(seq 120); do curl -sf -o /dev/null "http://127.0.0.1:$WEB_PORT/login.aspx" && break; sleep 1; done
echo "The report system answers at http://127.0.0.1:$WEB_PORT/ (sign in as admin / admin123)."
if [ "$BACKGROUND" != 1 ]; then
    trap 'stop; exit 0' INT TERM
    echo "Ctrl-C stops it."
    wait
fi
