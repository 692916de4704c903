#!/bin/sh
# Stand-in for the instrument's database server: starts the local MariaDB (127.0.0.1:3306) and
# (re)creates the database `methodsampleresult` with user `prepdata` (password as in
# src/Module/MySqlAccess.cs), then loads schema.sql and seed.sql. Run as root. Idempotent.
set -eu
here=$(cd "$(dirname "$0")" && pwd)

[ "$(id -u)" = 0 ] || { echo "start.sh: run as root" >&2; exit 1; }
command -v mariadbd >/dev/null 2>&1 || command -v mysqld >/dev/null 2>&1 || [ -x /usr/sbin/mariadbd ] ||
    { echo "start.sh: MariaDB server is not installed (apt-get install mariadb-server)" >&2; exit 1; }

mariadb-admin ping >/dev/null 2>&1 || service mariadb start >/dev/null
i=0
until mariadb-admin ping >/dev/null 2>&1; do
    i=$((i + 1)); [ $i -le 30 ] || { echo "start.sh: MariaDB did not start" >&2; exit 1; }
    sleep 1
done

mariadb -uroot <<'SQL'
DROP DATABASE IF EXISTS methodsampleresult;
CREATE DATABASE methodsampleresult CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'prepdata'@'localhost';
CREATE USER IF NOT EXISTS 'prepdata'@'127.0.0.1';
ALTER USER 'prepdata'@'localhost' IDENTIFIED BY 'YOUR_DB_PASSWORD';
ALTER USER 'prepdata'@'127.0.0.1' IDENTIFIED BY 'YOUR_DB_PASSWORD';
GRANT ALL PRIVILEGES ON methodsampleresult.* TO 'prepdata'@'localhost';
GRANT ALL PRIVILEGES ON methodsampleresult.* TO 'prepdata'@'127.0.0.1';
FLUSH PRIVILEGES;
SQL
mariadb -uroot --default-character-set=utf8mb4 methodsampleresult < "$here/schema.sql"
mariadb -uroot --default-character-set=utf8mb4 methodsampleresult < "$here/seed.sql"
echo "start.sh: methodsampleresult ready on 127.0.0.1:3306"
