#!/bin/bash
# Builds the site, starts PostgreSQL (creating the role and database and loading db/*.sql when they
# are missing) and serves the site with fastcgi-mono-server4 behind nginx on http://127.0.0.1:8080.
set -e
cd "$(dirname "$0")"
root=$PWD
dotnet build src/ManufacturerPartCatalog.csproj -nologo -v q
pg_ctlcluster 15 main start 2>/dev/null || true
sql() { runuser -u postgres -- psql -qtAc "$1"; }
[ "$(sql "select 1 from pg_roles where rolname = 'mpc'")" = 1 ] || sql "create role mpc login password 'mpc'"
if [ "$(sql "select 1 from pg_database where datname = 'mpc'")" != 1 ]; then
	sql "create database mpc owner mpc"
	PGPASSWORD=mpc psql -q -h localhost -U mpc -d mpc -v ON_ERROR_STOP=1 -f db/schema.sql -f db/sample.sql
fi
pkill -f "socket=tcp:127.0.0.1:9000" || true
[ -f /tmp/mpc-nginx.pid ] && kill "$(cat /tmp/mpc-nginx.pid)" 2>/dev/null || true
sleep 1
sed "s|@ROOT@|$root|g" nginx.conf.in > /tmp/mpc-nginx.conf
nohup fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:9000 > /tmp/mpc-fastcgi.log 2>&1 &
nohup nginx -c /tmp/mpc-nginx.conf > /tmp/mpc-nginx.log 2>&1 &
for i in $(seq 120); do
	curl -sf -o /dev/null http://127.0.0.1:8080/stubs/Welririx/Applet.aspx && break
	sleep 1
done
echo "Create: http://127.0.0.1:8080/stubs/Welririx/Applet.aspx?start=Welririx.Inventory.ManufacturerPartCatalog.ManufacturerSetupApplet"
echo "Search: http://127.0.0.1:8080/stubs/Welririx/Applet.aspx?start=Welririx.Inventory.ManufacturerPartCatalog.ManufacturerLookupApplet"
