#!/usr/bin/env bash
# Builds everything and runs the tests under a virtual display, with the add-in's dialogs answered (xrun.sh).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build example/Example.csproj
export MONO_IOMAP=all
export SAVE_AS="$PWD/out/saved.html"
./xrun.sh dotnet test tests/CimSyntaxGen.Tests.csproj
