#!/bin/sh
# Stand-in for the instrument running an analysis: moves the running analysis in the instrument
# stand-in's database (see start.sh) on, as the instrument's software does while it measures.
#   advance.sh tick      the software's heartbeat: state.timestamp = now
#   advance.sh measure   one more measurement per position in measurementtemp (60 s later, the
#                        weight 1 mg lower), then a tick
#   advance.sh idle      the analysis has ended: analysisState 0 (idle), then a tick
#   advance.sh run [s]   measure every s seconds (default 3) until stopped
# Needs the database client (mariadb) and runs as root, like start.sh.
set -eu
sql() { mariadb -uroot methodsampleresult -e "$1"; }
tick="UPDATE state SET timestamp = GREATEST(timestamp + 1, UNIX_TIMESTAMP());"
measure="INSERT INTO measurementtemp (measurementId, position, step, measurementTime, temp, net, autostop, gasflow, gastype)
  SELECT measurementId, position, step, measurementTime + 60, temp, net - 0.001, autostop, gasflow, gastype FROM measurementtemp m
  WHERE measurementTime = (SELECT MAX(measurementTime) FROM measurementtemp WHERE position = m.position);"
case "${1:-}" in
    tick) sql "$tick" ;;
    measure) sql "$measure $tick" ;;
    idle) sql "UPDATE state SET analysisState = 0; $tick" ;;
    run) while :; do sql "$measure $tick"; sleep "${2:-3}"; done ;;
    *) sed -n '2,9p' "$0"; exit 1 ;;
esac
