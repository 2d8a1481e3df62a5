#!/usr/bin/env bash
# Builds every part, starts the program as start.sh does on a throwaway database and web root copy (stopped after),
# runs the tests under Mono, and ends with the line "N passed, N failed".
set -e
cd "$(dirname "$0")"
dotnet build PELTEFEN.Report.slnx -nologo -v q
export RUN_DIR=$(mktemp -d) WEB_PORT=8091 DB_PORT=3391 FCGI_PORT=9091 BACKGROUND=1 SKIP_BUILD=1
export WEB_ROOT=$RUN_DIR/www REPORT_URL=http://127.0.0.1:8091/ REPORT_DB_PORT=3391 REPORT_PG_PORT=5491
command -v pg_ctlcluster >/dev/null || (apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null)
pg=$(ls -d /usr/lib/postgresql/*/bin | tail -1)
trap 'runuser -u postgres -- "$pg/pg_ctl" -D "$RUN_DIR/pg" -m fast stop >/dev/null; bash start.sh stop; rm -rf "$RUN_DIR"' EXIT
cp -r PELTEFEN.Report.Web "$WEB_ROOT"
rm -rf "$WEB_ROOT/App_Data"
sed -i "s/Port=3307;/Port=$DB_PORT;/" "$WEB_ROOT/web.config"
bash start.sh
mariadb --socket="$RUN_DIR/mysql.sock" -uroot < tests/PELTEFEN.Report.Tests/data.sql
# A PostgreSQL on loopback for the Npgsql data server, with the same sales rows.
chmod 755 "$RUN_DIR" && mkdir "$RUN_DIR/pg" && chown postgres "$RUN_DIR/pg"
runuser -u postgres -- "$pg/initdb" -D "$RUN_DIR/pg" -A trust -U postgres >/dev/null
runuser -u postgres -- "$pg/pg_ctl" -D "$RUN_DIR/pg" -l "$RUN_DIR/pg/log" -w -o "-p $REPORT_PG_PORT -k $RUN_DIR/pg -c listen_addresses=127.0.0.1" start >/dev/null
psql -q -h 127.0.0.1 -p $REPORT_PG_PORT -U postgres -c "create table sales (area varchar(20), year int, amount int);
    insert into sales values ('N', 2020, 5), ('S', 2020, 7), ('N', 2021, 9);"

packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner=$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
set +e
mono "$runner" tests/PELTEFEN.Report.Tests/bin/Debug/net48/PELTEFEN.Report.Tests.dll -noappdomain | tee "$RUN_DIR/test.log"
code=${PIPESTATUS[0]}
set -e
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$RUN_DIR/test.log" | tail -1 | {
    read total errors failed skipped
    echo "$((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
}
exit $code
