#!/usr/bin/env bash
# Builds every part and runs the tests under Mono; ends with the line "N passed, N failed".
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel >/dev/null
fi
dotnet build PELTEFEN.Report.slnx -nologo -v q
runner=$(find ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48 -name xunit.console.exe)
set +e
mono "$runner" tests/PELTEFEN.Report.Tests/bin/Debug/net48/PELTEFEN.Report.Tests.dll -noappdomain | tee .test.log
code=${PIPESTATUS[0]}
set -e
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' .test.log | tail -1 | {
    read total errors failed skipped
    echo "$((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
}
rm -f .test.log
exit $code
