#!/usr/bin/env bash
# Starts the stand-in game service on 127.0.0.1, then the Player pointed at it (arguments go to the
# Player, e.g. --platform Android); stops the service when the Player ends.
set -u
cd "$(dirname "$0")"
player=example/Player/bin/Debug/net10.0/Player.dll
service=stubs/GameServer/bin/Debug/net10.0/GameServer.dll

# Builds when a dll is missing or older than a source or project file.
stale() { [ ! -f "$1" ] || [ -n "$(find src stubs example \( -name bin -o -name obj \) -prune -o \( -name '*.cs' -o -name '*.csproj' \) -newer "$1" -print -quit)" ]; }
for p in example/Player stubs/GameServer; do
    dll=$player; [ "$p" = stubs/GameServer ] && dll=$service
    if stale "$dll"; then out=$(dotnet build "$p" -nologo -v q 2>&1) || { echo "$out" >&2; exit 1; }; fi
done

answers() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
port=$((20000 + RANDOM % 20000))
while answers $port; do port=$((20000 + RANDOM % 20000)); done
log=$(mktemp)
dotnet "$service" --urls "http://127.0.0.1:$port" </dev/null >"$log" 2>&1 &
pid=$!
trap 'kill $pid 2>/dev/null; wait $pid 2>/dev/null; rm -f "$log"' EXIT
until answers $port; do
    if ! kill -0 $pid 2>/dev/null; then cat "$log" >&2; echo "the game service did not start" >&2; exit 1; fi
    sleep 0.2
done

GAME_SERVICE_URL="http://127.0.0.1:$port/" dotnet "$player" "$@"
