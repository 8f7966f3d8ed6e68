#!/usr/bin/env bash
# Installs Mono and MariaDB when missing, starts MariaDB, recreates the database ixnenia and its user,
# and loads db/schema.sql. Run as root.
set -e
cd "$(dirname "$0")"
if ! dpkg -s mono-complete mariadb-server >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mariadb-server
fi
service mariadb start
mariadb <<'SQL'
DROP DATABASE IF EXISTS ixnenia;
CREATE DATABASE ixnenia;
CREATE USER IF NOT EXISTS 'ixnenia'@'localhost' IDENTIFIED BY 'ixnenia';
GRANT ALL ON ixnenia.* TO 'ixnenia'@'localhost';
SQL
mariadb ixnenia < schema.sql
