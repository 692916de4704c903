#!/bin/sh
# Starts the stand-ins for the weighing tool's serial devices (the balance and the rotary plate
# unit, see devices.py) in the background, after building ptyioctl.so (see ptyioctl.c) if needed.
#   stubs/Devices/start.sh          start both; prints PIDs, ports and the LD_PRELOAD to use
#   stubs/Devices/start.sh stop     stop the ones this script started (by their PIDs)
# Settings (environment): BALANCE_TTY=0 ROTARY_TTY=1 (/dev/ttyUSB<n>), BALANCE_CTL=7001
# ROTARY_CTL=7002 (control ports on 127.0.0.1), BALANCE_MODEL="ES 120A", LOGDIR=/tmp.
set -e
dir=$(cd "$(dirname "$0")" && pwd)
logdir=${LOGDIR:-/tmp}
pids=$logdir/devices.pids

if [ "$1" = stop ]; then
    [ -f "$pids" ] && kill $(cat "$pids") 2>/dev/null || true
    rm -f "$pids"
    exit 0
fi

[ "$dir/ptyioctl.so" -nt "$dir/ptyioctl.c" ] || gcc -shared -fPIC -O2 -o "$dir/ptyioctl.so" "$dir/ptyioctl.c" -ldl

start() { # name tty ctl [args]
    name=$1 tty=$2 ctl=$3
    shift 3
    python3 "$dir/devices.py" "$name" --tty "$tty" --ctl "$ctl" "$@" </dev/null >"$logdir/devices-$name.log" 2>&1 &
    echo $! >>"$pids"
    for i in 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20; do
        grep -q "control on" "$logdir/devices-$name.log" && break
        sleep 0.1
    done
    grep -q "control on" "$logdir/devices-$name.log" || { cat "$logdir/devices-$name.log"; exit 1; }
    echo "$name: pid $! port /dev/ttyUSB$tty -> $(readlink /dev/ttyUSB$tty) control 127.0.0.1:$ctl log $logdir/devices-$name.log"
}
start balance "${BALANCE_TTY:-0}" "${BALANCE_CTL:-7001}" --model "${BALANCE_MODEL:-ES 120A}"
start rotary "${ROTARY_TTY:-1}" "${ROTARY_CTL:-7002}"
echo "Run the program with: LD_PRELOAD=$dir/ptyioctl.so mono <program>.exe"
echo "Drive: python3 $dir/devices.py send ${BALANCE_CTL:-7001} key print   (place <g>, key tare|up|down|onoff, status)"
echo "       python3 $dir/devices.py send ${ROTARY_CTL:-7002} goto 5      (turn <places>, enc <n>, plate 12|19|29, status)"
echo "Stop:  $0 stop"
