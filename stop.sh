#!/usr/bin/env bash
# Stops what ./start.sh started, by the process ids it saved.
cd "$(dirname "$0")"
[ -f run/nginx.pid ] && nginx -c "$(pwd)/run/nginx.conf" -s stop 2>/dev/null
for pidfile in run/*.pid; do
    [ -f "$pidfile" ] || continue
    kill "$(cat "$pidfile")" 2>/dev/null
    rm -f "$pidfile"
done
exit 0
