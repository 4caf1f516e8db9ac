#!/usr/bin/env bash
# Builds the three programs and their tests, then runs each test assembly under Mono in Xvfb.
set -e
cd "$(dirname "$0")/.."
dotnet build VarSudo.slnx
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
for p in P1 P2 P3; do
    MONO_IOMAP=all xvfb-run -a mono "$runner" "tests/$p/bin/Debug/net48/Tests.$p.dll" -parallel none -noshadow
done
