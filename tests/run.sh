#!/bin/bash
# Builds every project, starts what the tests need, runs each test project under Mono (in Xvfb)
# and ends with the line "N passed, N failed".
set -e
cd "$(dirname "$0")/.."
dotnet build Fenvevo.sln -nologo -v q
if [ -f Fenvevo/start-firebird.sh ]; then bash Fenvevo/start-firebird.sh; fi
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
passed=0; failed=0
for project in $(grep -o 'tests[/\\][A-Za-z.]*[/\\][A-Za-z.]*\.csproj' Fenvevo.sln | tr '\\' /); do
    name=$(basename "$project" .csproj)
    result="$(dirname "$project")/bin/$name.xml"
    rm -f "$result"
    xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" "$(dirname "$project")/bin/Debug/net48/$name.dll" -noshadow -xml "$result" || true
    if [ -f "$result" ]; then
        passed=$((passed + $(grep -o ' passed="[0-9]*"' "$result" | head -1 | tr -dc 0-9)))
        failed=$((failed + $(grep -o ' failed="[0-9]*"' "$result" | head -1 | tr -dc 0-9)))
    else
        echo "$name: the runner wrote no result"; failed=$((failed + 1))
    fi
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
