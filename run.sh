#!/usr/bin/env bash
# Starts the stand-in game server on 127.0.0.1:8080 (the address in the game's GameServerHostInfo asset), then the
# game, which reads its commands from standard input; the server stops with the game.
cd "$(dirname "$0")" || exit 1
dotnet build Duels.slnx -v q --nologo > /dev/null || { echo "build failed"; exit 1; }
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll 8080 > /dev/null &
server=$!
trap 'kill $server 2> /dev/null' EXIT
for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/8080) 2> /dev/null && break; sleep 0.1; done
dotnet start/bin/Debug/net10.0/Start.dll
