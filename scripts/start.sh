#!/bin/bash
# Runs OMSDataSync once, as the branch server's schedule does, with what it needs on this machine:
# MariaDB (scripts/services.sh), the sync server stand-in on its data folder, and the IIS stand-in's
# sites file with the Navigator site and its folder. The stand-in stops when the run ends.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
STATE=/var/lib/omsdatasync
STORE="$STATE/sync-server"
bash "$ROOT/scripts/services.sh" >/dev/null
dotnet build "$ROOT/OMSDataSync.sln" -nologo -v q >/dev/null
mkdir -p "$STORE" "$STATE"/Navigator/{bin,views,reports,scripts,content}
[ -f "$STORE/version.txt" ] || echo 1.0.0.0 > "$STORE/version.txt"
[ -f "$STATE/iis-sites.txt" ] || echo "Navigator Started" > "$STATE/iis-sites.txt"
mono "$ROOT/stubs/SyncServer/bin/Debug/net48/SyncServer.exe" "$STORE" > "$STATE/sync-server.log" 2>&1 &
SERVER=$!
trap 'kill $SERVER' EXIT
until (echo > /dev/tcp/127.0.0.1/8088) 2>/dev/null; do sleep 0.2; done
cd "$ROOT/src/bin/Debug/net48"
MONO_IOMAP=all mono OMSDataSync.exe
