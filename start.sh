#!/bin/bash
# Starts the site on http://127.0.0.1:8080/ after installing what it needs when that is missing.
# MariaDB's schema is loaded when the database is missing, or afresh with FRESH=1 (which empties it).
set -e
cd "$(dirname "$0")"
command -v mcs fastcgi-mono-server4 nginx mysqld_safe >/dev/null || {
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel mono-fastcgi-server4 nginx-light mariadb-server
}
if [ "$(mysql -Nse 'SELECT @@lower_case_table_names' 2>/dev/null)" != 1 ]; then
    mysqladmin shutdown 2>/dev/null || true
    mysqld_safe --lower_case_table_names=1 >/dev/null 2>&1 &
    until mysqladmin ping >/dev/null 2>&1; do sleep 1; done
fi
if [ -n "$FRESH" ] || ! mysql -e 'USE affiche' 2>/dev/null; then
    mysql < db/schema.sql
fi
dotnet build src/WebRoot.csproj -nologo -v q
pkill -f fastcgi-mono-server4 || true
nginx=$(cat /tmp/affiche-nginx.pid 2>/dev/null || true)
[ -n "$nginx" ] && kill "$nginx" 2>/dev/null || true
while pgrep -f fastcgi-mono-server4 >/dev/null || { [ -n "$nginx" ] && kill -0 "$nginx" 2>/dev/null; }; do sleep 0.2; done
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=unix:/tmp/affiche-fcgi.sock >/tmp/affiche-fcgi.log 2>&1 &
nginx -p "$PWD/src/" -c "$PWD/nginx.conf"
site=http://127.0.0.1:8080/Affiche
timeout 300 bash -c "until curl -sf $site/Default.aspx >/dev/null; do sleep 1; done"
echo "Home list:             $site/Default.aspx"
echo "New announcement:      $site/FrmAffiche.aspx?AfficheId="
echo "Edit one:              $site/FrmAffiche.aspx?AfficheId=<AFFICHEID>"
echo "View one:              $site/FrmAfficheExamine.aspx?Afficheid=<AFFICHEID>"
echo "Search and manage:     $site/FrmAfficheSearch.aspx?RULEID="
echo "Search, read only:     $site/FrmAfficheSearch.aspx?RULEID=a"
