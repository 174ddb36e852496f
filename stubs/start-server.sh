#!/bin/bash
# Stand-in server: this machine's PostgreSQL stands in for the Access file Northwind.mdb (Jet) and
# for SQL Server's Northwind. It makes the logins that the code connects with and loads
# Northwind.sql anew.
set -e
cd "$(dirname "$0")/.."
if ! command -v pg_ctlcluster > /dev/null
then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
version=$(ls /etc/postgresql | sort -n | tail -1)
hba=/etc/postgresql/$version/main/pg_hba.conf
# Jet's default user Admin has no password, so it is trusted from this machine only.
grep -q '^host all Admin samehost trust' "$hba" || sed -i '1i host all Admin samehost trust' "$hba"
pg_ctlcluster "$version" main start || pg_ctlcluster "$version" main reload
runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 <<'SQL'
SELECT format('CREATE ROLE %I', name) FROM unnest(ARRAY['sa', 'Admin']) name
  WHERE name NOT IN (SELECT rolname FROM pg_roles) \gexec
ALTER ROLE sa LOGIN SUPERUSER PASSWORD '<password>';
ALTER ROLE "Admin" LOGIN;
DROP DATABASE IF EXISTS "Northwind" WITH (FORCE);
CREATE DATABASE "Northwind" OWNER "Admin";
SQL
psql -q -v ON_ERROR_STOP=1 -h localhost -U Admin -d Northwind -f Northwind.sql
