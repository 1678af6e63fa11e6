#!/bin/bash
# The start: builds, starts the stand-in server on 127.0.0.1, then the host, which reads commands on
# standard input (see README). The save, PlayerPrefs and the log go to $GAME_SAVE_DIR (default ./save).
set -e
cd "$(dirname "$0")"
dotnet build host/Host.csproj -v q -nologo >/dev/null
dotnet build stubs/Server/Server.csproj -v q -nologo >/dev/null
export GAME_SAVE_DIR="${GAME_SAVE_DIR:-$PWD/save}"
IFS=, read -r HTTP_PORT LOGIN_PORT GATEWAY_PORT <<< "${GAME_STANDIN_PORTS:-18080,18001,18002}"
export GAME_ADDRESS_MAP="${GAME_ADDRESS_MAP:-updates.example=127.0.0.1:$HTTP_PORT,account-service.example:8080=127.0.0.1:$HTTP_PORT,game-login.example=127.0.0.1:$LOGIN_PORT,192.168.0.96=127.0.0.1:$LOGIN_PORT,192.168.0.214=127.0.0.1:$LOGIN_PORT}"
if ! (exec 3<>/dev/tcp/127.0.0.1/$LOGIN_PORT) 2>/dev/null; then
  dotnet stubs/Server/bin/Debug/net10.0/Server.dll > "${TMPDIR:-/tmp}/standin-server.log" 2>&1 &
  SERVER=$!
  trap 'kill $SERVER 2>/dev/null' EXIT
  sleep 1
fi
dotnet host/bin/Debug/net10.0/Host.dll
