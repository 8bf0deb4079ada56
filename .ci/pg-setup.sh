#!/bin/bash
# Starts Debian's PostgreSQL cluster and creates the user and database that the tests' settings
# point at: Host=127.0.0.1;Port=5432;Database=datapage;Username=datapage;Password=datapage
set -e
command -v pg_lsclusters >/dev/null || { apt-get update && apt-get install -y postgresql; }
read -r version cluster < <(pg_lsclusters -h | head -1 | awk '{print $1, $2}')
pg_ctlcluster "$version" "$cluster" start 2>/dev/null || pg_ctlcluster "$version" "$cluster" status >/dev/null
psql_as_postgres() { su postgres -c "psql -v ON_ERROR_STOP=1 -tAc \"$1\""; }
[ "$(psql_as_postgres "SELECT 1 FROM pg_roles WHERE rolname = 'datapage'")" = 1 ] ||
    psql_as_postgres "CREATE ROLE datapage LOGIN PASSWORD 'datapage'"
[ "$(psql_as_postgres "SELECT 1 FROM pg_database WHERE datname = 'datapage'")" = 1 ] ||
    psql_as_postgres "CREATE DATABASE datapage OWNER datapage"
