#!/bin/bash
# Starts the game: builds the host and the game server stand-in, starts the server on a free
# loopback port, runs the host in this terminal (options go to it, e.g. --android) with
# GAME_SERVICE_URL pointing at the server, and stops the server when the host ends.
set -e
cd "$(dirname "$0")"
for p in examples/GameHost/GameHost.csproj stubs/GameServer/GameServer.csproj; do
    out=$(dotnet build -nologo -v q "$p" 2>&1) || { echo "$out"; exit 1; }
done
log=$(mktemp)
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
for try in 1 2 3 4 5; do
    port=$(shuf -i 20000-60000 -n 1)
    mono stubs/GameServer/bin/Debug/net48/GameServer.exe "$port" >"$log" 2>&1 &
    server=$!
    while kill -0 $server 2>/dev/null && ! grep -q listening "$log"; do sleep 0.2; done
    grep -q listening "$log" && break
done
grep -q listening "$log" || { cat "$log"; exit 1; }
GAME_SERVICE_URL=$(grep -o 'http://[^ ]*' "$log" | head -1) mono examples/GameHost/bin/Debug/net48/GameHost.exe "$@"
