#!/usr/bin/env bash
# Builds the site and the SQL Server stand-in, starts the stand-in, fastcgi-mono-server4 and nginx,
# and serves http://127.0.0.1:8080/Main.aspx until stopped; stops what it started when it ends.
#   ./run.sh [database file]   serve the site (database: .run/rentals.db unless told)
#   ./run.sh test              serve it on a fresh database and run the tests against it
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$root/.run"
db=${1:-$root/.run/rentals.db}
if [ "${1:-}" = test ]; then
    db=$root/.run/test.db
    rm -f "$db"
fi

dotnet build "$root/src/rentals.csproj" -nologo -v q
dotnet build "$root/stubs/SqlServer/SqlServer.csproj" -nologo -v q

# The working directory of the host is .run/, where a Not Secured document is written on viewing.
cd "$root/.run"
pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait' EXIT
dotnet "$root/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll" "$db" "$root/src/App_Data/rentals.sql" &
pids+=($!)
fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9000 &
pids+=($!)
nginx -p "$root/" -c host/nginx.conf &
pids+=($!)

for i in $(seq 60); do
    curl -sf -o /dev/null http://127.0.0.1:8080/Main.aspx && break
    sleep 1
done
echo "Serving http://127.0.0.1:8080/Main.aspx"

if [ "${1:-}" = test ]; then
    dotnet test "$root/tests" -nologo
else
    wait
fi
