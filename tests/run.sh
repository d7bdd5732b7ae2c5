#!/bin/bash
# Builds every project, starts what the tests need, runs each test project under Mono (in Xvfb)
# and ends with the line "N passed, N failed".
set -e
cd "$(dirname "$0")/.."
dotnet build Fenvevo.sln -nologo -v q
if [ -f Fenvevo/start-firebird.sh ]; then bash Fenvevo/start-firebird.sh; fi
# The directory server of host discovery (slapd with the simulated domain).
bash Fenvevo/start-directory.sh
# The device stand-in, on a fresh copy of the tests' state file.
export DEVICESERVICE_STATE="$(mktemp)"
cp tests/Fenvevo.Tests/DeviceServiceState.xml "$DEVICESERVICE_STATE"
mono stubs/DeviceService/bin/Debug/net48/DeviceService.exe > /dev/null &
devices=$!
trap 'kill $devices 2>/dev/null; rm -f "$DEVICESERVICE_STATE"' EXIT
for i in $(seq 40); do (exec 3<>/dev/tcp/127.0.0.1/9201) 2>/dev/null && break; sleep 0.25; done
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
passed=0; failed=0
for project in $(grep -o 'tests[/\\][A-Za-z.]*[/\\][A-Za-z.]*\.csproj' Fenvevo.sln | tr '\\' /); do
    name=$(basename "$project" .csproj)
    result="$(dirname "$project")/bin/$name.xml"
    rm -f "$result"
    # a window left waiting for an answer must not hold the run: each project has 20 minutes
    timeout 1200 xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" "$(dirname "$project")/bin/Debug/net48/$name.dll" -noshadow -xml "$result" || true
    if [ -f "$result" ]; then
        passed=$((passed + $(grep -o ' passed="[0-9]*"' "$result" | head -1 | tr -dc 0-9)))
        failed=$((failed + $(grep -o ' failed="[0-9]*"' "$result" | head -1 | tr -dc 0-9)))
    else
        echo "$name: the runner wrote no result"; failed=$((failed + 1))
    fi
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
