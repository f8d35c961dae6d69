#!/usr/bin/env bash
# Installs what is missing, starts Redis, RabbitMQ and the geocoder stand-in where they are not
# running yet, creates ms03.db, then runs the service in the foreground: Enter stops it.
set -e
cd "$(dirname "$0")"

missing=""
command -v redis-server >/dev/null || missing="$missing redis-server"
command -v rabbitmq-server >/dev/null || missing="$missing rabbitmq-server"
command -v sqlite3 >/dev/null || missing="$missing sqlite3"
if [ -n "$missing" ]; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi
[ -d stubs/geo/node_modules ] || (cd stubs/geo && npm ci)

redis-cli ping >/dev/null 2>&1 || redis-server --daemonize yes
if ! rabbitmq-diagnostics -q ping >/dev/null 2>&1; then
    rabbitmq-server -detached
    for i in $(seq 60); do rabbitmqctl await_startup >/dev/null 2>&1 && break; sleep 1; done
fi
rabbitmqctl -q import_definitions /dev/stdin < src/rabbitmq.json
curl -s localhost:8081 >/dev/null || (node stubs/geo/server.js >geo.log 2>&1 &)

[ -f ms03.db ] || sqlite3 ms03.db < src/ms03.sql
exec dotnet run --project src
