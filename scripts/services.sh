#!/bin/bash
# Brings up what OMSDataSync needs on this machine: the /etc/hosts line for the sync server and
# COD service names, and MariaDB on 127.0.0.1:3306 (root password as src/globalVariables.cs has it)
# with db/schema.sql loaded on a fresh data folder. A server that is already up is left as it is.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
DATA="${OMS_MYSQL_DATA:-/var/lib/omsdatasync/mysql}"
PASS=YOUR_PASSWORD

grep -q "sync-server.example" /etc/hosts || echo "127.0.0.1 sync-server.example cod-service.example" >> /etc/hosts

if mysqladmin --protocol=tcp -h127.0.0.1 -uroot -p$PASS ping >/dev/null 2>&1; then
    exit 0
fi
FRESH=0
AUTH=-p$PASS
if [ ! -d "$DATA/mysql" ]; then
    mkdir -p "$DATA"
    mariadb-install-db --no-defaults --user=mysql --datadir="$DATA" --auth-root-authentication-method=normal >/dev/null
    FRESH=1
    AUTH=
fi
mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
mariadbd --no-defaults --user=mysql --datadir="$DATA" --bind-address=127.0.0.1 --port=3306 \
    --socket=/run/mysqld/mysqld.sock --lower_case_table_names=1 >"$DATA.log" 2>&1 &
for i in $(seq 60); do
    mysqladmin --socket=/run/mysqld/mysqld.sock -uroot $AUTH ping >/dev/null 2>&1 && break
    sleep 1
done
if [ $FRESH = 1 ]; then
    mariadb --socket=/run/mysqld/mysqld.sock -uroot <<SQL
ALTER USER 'root'@'localhost' IDENTIFIED BY '$PASS';
CREATE USER IF NOT EXISTS 'root'@'127.0.0.1';
ALTER USER 'root'@'127.0.0.1' IDENTIFIED BY '$PASS';
GRANT ALL PRIVILEGES ON *.* TO 'root'@'127.0.0.1' WITH GRANT OPTION;
SOURCE $ROOT/db/schema.sql;
SQL
fi
mysqladmin --protocol=tcp -h127.0.0.1 -uroot -p$PASS ping
