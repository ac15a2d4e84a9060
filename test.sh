#!/usr/bin/env bash
# Builds everything and runs the tests under a virtual display, with the add-in's dialogs answered (xrun.sh).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build example/Example.csproj
export MONO_IOMAP=all
export SAVE_AS="$PWD/out/saved.html"
mkdir -p out
set +e
./xrun.sh dotnet test tests/CimSyntaxGen.Tests.csproj | tee out/test.log
rc=${PIPESTATUS[0]}
# the plain closing line: N passed, N failed
sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\).*/\2 passed, \1 failed/p' out/test.log | tail -1
exit $rc
