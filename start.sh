#!/usr/bin/env bash
# Builds the example host and starts it on the sample project (or on the project file given),
# in Xvfb when there is no display.
set -euo pipefail
cd "$(dirname "$0")"
source ./install.sh
dotnet build example/Example.csproj -nologo -v q
exe=example/bin/Debug/net48/RunnableMappingEditor.Example.exe
if [ -n "${DISPLAY:-}" ]; then
    mono "$exe" "$@"
else
    xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe" "$@"
fi
