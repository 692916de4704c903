#!/bin/sh
# Starts the stand-in for the update servers (see server.py) in the background. On its first run it
# makes a local certificate authority and a certificate for the servers' host names, and adds the
# authority to the current user's Mono trust store (cert-sync --user), so run it as the user that
# runs the program.
#   stubs/UpdateServer/start.sh          start; prints the PID and the proxy setting to use
#   stubs/UpdateServer/start.sh stop     stop the one this script started (by its PID)
# Settings (environment): UPDATE_PORT=3128 (proxy on 127.0.0.1), STATEDIR=/tmp/prepdata-updateserver.
set -e
dir=$(cd "$(dirname "$0")" && pwd)
state=${STATEDIR:-/tmp/prepdata-updateserver}
port=${UPDATE_PORT:-3128}

if [ "$1" = stop ]; then
    [ -f "$state/pid" ] && kill "$(cat "$state/pid")" 2>/dev/null || true
    rm -f "$state/pid"
    exit 0
fi

mkdir -p "$state"
cd "$state"
if [ ! -f server.pem ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=prepDATA update stand-in CA" \
        -keyout ca.key -out ca.pem 2>/dev/null
    openssl req -newkey rsa:2048 -nodes -subj "/CN=www.elbelia.com" \
        -addext "subjectAltName=DNS:www.elbelia.com,DNS:api.github.com,DNS:raw.githubusercontent.com" \
        -keyout server.key -out server.csr 2>/dev/null
    openssl x509 -req -in server.csr -CA ca.pem -CAkey ca.key -CAcreateserial -days 825 \
        -copy_extensions copy -out server.pem 2>/dev/null
fi
cert-sync --quiet --user ca.pem

python3 "$dir/server.py" --port "$port" --cert server.pem --key server.key </dev/null >server.log 2>&1 &
echo $! >pid
for i in 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20; do
    grep -q "on proxy" server.log && break
    sleep 0.1
done
grep -q "on proxy" server.log || { cat server.log; exit 1; }
echo "update servers: pid $(cat pid) log $state/server.log"
echo "Run the program with: https_proxy=http://127.0.0.1:$port mono <program>.exe"
echo "Stop: $0 stop"
