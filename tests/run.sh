#!/usr/bin/env bash
# End-to-end check of the service's jobs: starts it through ./start.sh, puts GPS_History rows in
# ms03.db, publishes positions to the exchange "logs" and reads the results back.
cd "$(dirname "$0")/.."
command -v amqp-publish >/dev/null || { apt-get update && apt-get install -y amqp-tools; }
servers="redis-server beam.smp stubs/geo/server.js net10.0/FromRabbitMqtoAddress"
for p in $servers; do pgrep -f $p >/dev/null && was_up="$was_up $p"; done

rm -f ms03.db tests/out.log tests/in
mkfifo tests/in
sleep 1200 > tests/in &
keep=$!
# Under a locale that writes decimals with a comma, the keys and the geocoder's query stay the same.
(LANG=de_DE.UTF-8 ./start.sh < tests/in > tests/out.log 2>&1; echo "start.sh exited" >> tests/out.log) &

passed=0 failed=0
# poll SECONDS COMMAND...: true once COMMAND succeeds, trying once a second.
poll() { local n=$1; shift; for i in $(seq "$n"); do "$@" >/dev/null 2>&1 && return 0; sleep 1; done; return 1; }
check() { if poll 30 "${@:2}"; then passed=$((passed+1)); echo "ok: $1"; else failed=$((failed+1)); echo "FAIL: $1"; fi; }
is() { [ "$("${@:2}")" = "$1" ]; }
sql() { sqlite3 ms03.db ".param set :i $1" "$2"; }
row() { sql "$1" "INSERT INTO GPS_History (sn_imei_id, l_datetime, r_datetime) VALUES (:i, '2026-12-13 10:00:00', '2026-12-13 10:00:05')"; }
address() { sql "$1" "SELECT address FROM GPS_History WHERE sn_imei_id = :i"; }
cached() { redis-cli get "addres:$1"; }
send() { amqp-publish -e logs -b "{\"sn_imei_id\":\"$1\",\"l_datetime\":\"2026-12-13T10:00:00\",\"r_datetime\":\"2026-12-13T10:00:05\",\"latitude\":$2,\"longitude\":$3}"; }

no_row() { grep -q "no lo encontro" tests/out.log && is 0 sqlite3 ms03.db "SELECT count(*) FROM GPS_History WHERE address IS NOT NULL"; }
miss() { address S | grep -q "^Santiago, " && address B | grep -q "^Berlin, " &&
         is "$(address S)" cached -33.45,-70.66 && is "$(address B)" cached 52.52,13.405; }
refused() { is Error address E && is "" cached 95,-70.66; }
unacked() { rabbitmqctl -q list_queues name messages_unacknowledged | grep -qx "direcciones.1"; }
ended() { grep -q "start.sh exited" tests/out.log; }

if ! poll 600 grep -q " \[\*\] Waiting for logs." tests/out.log; then
    echo "FAIL: the service did not start"; failed=1
else
    redis-cli del addres:-12.05,-77.05 addres:-33.45,-70.66 addres:52.52,13.405 addres:95,-70.66 >/dev/null
    redis-cli set addres:10.5,-66.9 "Calle Falsa 123" >/dev/null
    for i in S B H E F; do row $i; done
    send N -12.05 -77.05
    check "no matching row" no_row
    send S -33.45 -70.66; send B 52.52 13.405
    check "cache miss" miss
    send H 10.5 -66.9
    check "cache hit" is "Calle Falsa 123" address H
    send E 95 -70.66
    check "geocoder refuses" refused
    sqlite3 ms03.db "ALTER TABLE GPS_History RENAME TO t"
    send F -33.45 -70.66
    check "a position whose save fails stays in the queue" unacked
    sqlite3 ms03.db "ALTER TABLE t RENAME TO GPS_History"
fi
echo > tests/in
check "Enter ends the process" ended
rabbitmqctl -q purge_queue direcciones >/dev/null 2>&1
kill $keep 2>/dev/null
for p in $servers; do
    case "$was_up" in *$p*) ;; *) pkill -f $p;; esac
done
rm -f tests/in
[ $failed = 0 ] || cat tests/out.log
echo "$passed passed, $failed failed"
[ $failed = 0 ]
