#!/usr/bin/env bash
# Builds, starts the game server stand-in on a free port of 127.0.0.1, points the game at it
# (GAME_SERVER_URL) and runs the player with this script's arguments; standard input passes
# through. The server stops when the player ends; its world is kept beside the player's data folder
# (GAME_DATA_DIR, default ~/.local/share/farmgame) in <folder>.server.json, so that the next run
# with the same folder is a returning player. With
# GAME_SERVER_URL already set, that server is used and none is started (so that two runs, e.g. a
# new player and then a returning one, can share one server's state).
#   ./run.sh                              commands from standard input
#   ./run.sh player/examples/start.txt    commands from a file
#   ./run.sh --screen 1280x720 FILE       another screen size
set -euo pipefail
root="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"

if ! out="$(dotnet build "$root/Game.sln" -v q -nologo 2>&1)"; then
	echo "$out" >&2
	exit 1
fi

if [ -z "${GAME_SERVER_URL:-}" ]; then
	port="$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])' 2>/dev/null)" || port=$((20000 + RANDOM % 40000))
	log="$(mktemp)"
	data="${GAME_DATA_DIR:-$HOME/.local/share/farmgame}"
	mkdir -p "$(dirname "$data")"
	dotnet "$root/stubs/GameServer/bin/Debug/net10.0/GameServer.dll" "$port" "${data%/}.server.json" >"$log" 2>&1 &
	server=$!
	trap 'kill "$server" 2>/dev/null; wait "$server" 2>/dev/null || true; rm -f "$log"' EXIT

	for _ in $(seq 100); do
		grep -q "listening" "$log" && break
		if ! kill -0 "$server" 2>/dev/null; then
			cat "$log" >&2
			exit 1
		fi
		sleep 0.1
	done
	if ! grep -q "listening" "$log"; then
		echo "run.sh: the server stand-in did not start" >&2
		cat "$log" >&2
		exit 1
	fi
	export GAME_SERVER_URL="http://127.0.0.1:$port"
fi
dotnet "$root/player/bin/Debug/net10.0/Player.dll" "$@"
