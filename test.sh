#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb, NuGet packages), builds everything and runs the tests in Xvfb.
# Ends with a line "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
source ./install.sh
dotnet build RunnableMappingEditor.slnx -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
xvfb-run -a mono "$runner" tests/bin/Debug/net48/RunnableMappingEditor.Tests.dll -noappdomain -nocolor | tee TestResults.log
status=${PIPESTATUS[0]}
set -e
summary=$(grep -Eo 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' TestResults.log | tail -n 1)
read -r total errors failed skipped <<< "$(echo "$summary" | grep -Eo '[0-9]+' | tr '\n' ' ')"
echo "$((${total:-0} - ${failed:-0} - ${skipped:-0})) passed, $((${failed:-0} + ${errors:-0})) failed"
[ -n "$summary" ] && [ "$status" -eq 0 ]
