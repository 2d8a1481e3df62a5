#!/usr/bin/env bash
# Builds every part, starts the program as start.sh does on a throwaway database and web root copy (stopped after),
# runs the tests under Mono, and ends with the line "N passed, N failed".
set -e
cd "$(dirname "$0")"
dotnet build PELTEFEN.Report.slnx -nologo -v q
export RUN_DIR=$(mktemp -d) WEB_PORT=8091 DB_PORT=3391 FCGI_PORT=9091 BACKGROUND=1 SKIP_BUILD=1
export WEB_ROOT=$RUN_DIR/www REPORT_URL=http://127.0.0.1:8091/ REPORT_DB_PORT=3391
trap 'bash start.sh stop; rm -rf "$RUN_DIR"' EXIT
cp -r 001_PELTEFENReportWeb/src "$WEB_ROOT"
rm -rf "$WEB_ROOT/App_Data"
sed -i "s/Port=3307;/Port=$DB_PORT;/" "$WEB_ROOT/web.config"
bash start.sh
mariadb --socket="$RUN_DIR/mysql.sock" -uroot < tests/PELTEFEN.Report.Tests/data.sql

runner=$(find ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48 -name xunit.console.exe)
set +e
mono "$runner" tests/PELTEFEN.Report.Tests/bin/Debug/net48/PELTEFEN.Report.Tests.dll -noappdomain | tee "$RUN_DIR/test.log"
code=${PIPESTATUS[0]}
set -e
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$RUN_DIR/test.log" | tail -1 | {
    read total errors failed skipped
    echo "$((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
}
exit $code
