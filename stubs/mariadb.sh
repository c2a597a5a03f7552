#!/usr/bin/env bash
# Starts this machine's MariaDB if it is not running, then loads the console's schema
# (Usb_Server/sql/dc_usb_control.sql) and its database user (stubs/dbuser.sql).
set -e
cd "$(dirname "$0")/.."
if ! mysqladmin -uroot ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld
    chown mysql:mysql /run/mysqld
    (mysqld --user=mysql >/tmp/mysqld.log 2>&1 &)
    for _ in $(seq 60); do mysqladmin -uroot ping >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -uroot < Usb_Server/sql/dc_usb_control.sql
mysql -uroot < stubs/dbuser.sql
