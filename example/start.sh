#!/usr/bin/env bash
# Builds once, starts the two server stand-ins on loopback ports, points the online service's
# host name at the first (WWW_HOSTS) and passes the LAN one as --server, then runs the host with
# the sample videos and the options given. The servers stop when the host ends.
#   bash example/start.sh [--scene NAME] [--intent-video PATH] [--featured-id ID] ...
set -eu
cd "$(dirname "$0")/.."
SERVICE_PORT=${SERVICE_PORT:-18080}
LAN_PORT=${LAN_PORT:-18081}
LOG=${TMPDIR:-/tmp}/vrplayer-servers.log

dotnet build -v q -nologo stubs/Servers/Servers.csproj >&2
dotnet build -v q -nologo example/Host/Host.csproj >&2

servers=stubs/Servers/bin/Debug/net10.0/Servers.dll
dotnet "$servers" service --port "$SERVICE_PORT" </dev/null >>"$LOG" 2>&1 &
service=$!
dotnet "$servers" lan --port "$LAN_PORT" --folder example/videos </dev/null >>"$LOG" 2>&1 &
lan=$!
trap 'kill $service $lan 2>/dev/null' EXIT

for port in "$SERVICE_PORT" "$LAN_PORT"; do
    for _ in $(seq 100); do
        (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
        sleep 0.1
    done
done

export WWW_HOSTS="api.video-service.example=127.0.0.1:$SERVICE_PORT"
set +e
dotnet example/Host/bin/Debug/net10.0/Host.dll --videos "$PWD/example/videos" \
    --server "http://127.0.0.1:$LAN_PORT/" "$@"
