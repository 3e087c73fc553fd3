#!/bin/bash
# Builds everything and runs the tests against MariaDB (scripts/services.sh) and the sync server
# stand-in, which the tests start on its real ports with a data folder of their own.
# The tests empty the local tables.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
bash "$ROOT/scripts/services.sh" >/dev/null
MONO_IOMAP=all dotnet test "$ROOT/OMSDataSync.sln" -nologo
