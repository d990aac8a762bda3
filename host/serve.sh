#!/usr/bin/env bash
# Serves the site in ../src at http://127.0.0.1:PORT/ (8080 unless given): fastcgi-mono-server4 on
# PORT+1 behind nginx, both on 127.0.0.1, until stopped. Writes only under a temporary folder.
set -eu
port=${1:-8080}
here=$(cd "$(dirname "$0")/.." && pwd)
tmp=$(mktemp -d)
chmod 755 "$tmp"
sed -e "s|@PORT@|$port|; s|@FCGI@|$((port + 1))|; s|@SITE@|$here/src|; s|@TMP@|$tmp|g" "$here/host/nginx.conf" > "$tmp/nginx.conf"
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$here/src" /socket=tcp:127.0.0.1:$((port + 1)) &
fastcgi=$!
nginx -e "$tmp/error.log" -p "$tmp" -c "$tmp/nginx.conf" &
web=$!
trap 'kill $web $fastcgi 2>/dev/null; rm -rf "$tmp"; exit' INT TERM EXIT
wait
