#!/usr/bin/env bash
# Stand-in for the SQL Server that holds the Subiekt GT database: starts a private MariaDB server
# (own data folder under /tmp, 127.0.0.1:3307 and a socket in that folder, sql_mode MSSQL,
# case-insensitive table names, utf8mb4, no binary log), creates the user pelmeto/pelmeto and the
# database "subiekt" from SqlServer/subiekt.sql. Run again, it leaves a running server and an
# existing database alone.
#
#   bash stubs/start-db.sh                 start (if needed), make sure user and "subiekt" exist
#   bash stubs/start-db.sh --fresh NAME    the same, and drop and re-create database NAME
#
# Environment: PELMETO_DB_DIR (default /tmp/pelmeto-mariadb), PELMETO_DB_PORT (default 3307).
set -euo pipefail

SKRYPT_DIR="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
SCHEMAT="$SKRYPT_DIR/SqlServer/subiekt.sql"
KATALOG="${PELMETO_DB_DIR:-/tmp/pelmeto-mariadb}"
PORT="${PELMETO_DB_PORT:-3307}"
DANE="$KATALOG/data"
GNIAZDO="$KATALOG/mariadb.sock"
LOG="$KATALOG/mariadb.log"
UZYTKOWNIK="$(id -un)"
export PATH="$PATH:/usr/sbin:/usr/local/sbin:/sbin"

blad() { echo "start-db.sh: $*" >&2; exit 1; }

SWIEZE=()
while [ $# -gt 0 ]; do
    case "$1" in
        --fresh)
            [ $# -ge 2 ] || blad "--fresh needs a database name"
            [[ "$2" =~ ^[A-Za-z0-9_]+$ ]] || blad "bad database name: $2"
            SWIEZE+=("$2"); shift 2 ;;
        *) blad "unknown argument: $1 (usage: start-db.sh [--fresh NAME]...)" ;;
    esac
done

[ -f "$SCHEMAT" ] || blad "missing $SCHEMAT"
for program in mariadbd mariadb-install-db mariadb; do
    command -v "$program" >/dev/null || blad "$program not found (install the Debian package mariadb-server)"
done

mkdir -p "$KATALOG"
# One caller at a time (tests may start this in parallel).
exec 9>"$KATALOG/start-db.lock"
flock -w 120 9 || blad "timed out waiting for $KATALOG/start-db.lock"

sql() { mariadb --no-defaults --protocol=socket --socket="$GNIAZDO" -u "$UZYTKOWNIK" --batch --skip-column-names "$@"; }
odpowiada() { sql -e "SELECT 1" >/dev/null 2>&1; }

if ! odpowiada; then
    if [ ! -d "$DANE/mysql" ]; then
        rm -rf "$DANE"
        mkdir -p "$DANE"
        if ! mariadb-install-db --no-defaults --datadir="$DANE" --user="$UZYTKOWNIK" \
                --auth-root-authentication-method=socket --skip-test-db \
                --lower-case-table-names=1 --character-set-server=utf8mb4 \
                --collation-server=utf8mb4_polish_ci >"$KATALOG/install-db.log" 2>&1; then
            cat "$KATALOG/install-db.log" >&2
            rm -rf "$DANE"
            blad "mariadb-install-db failed"
        fi
    fi
    setsid mariadbd --no-defaults --datadir="$DANE" --user="$UZYTKOWNIK" \
        --bind-address=127.0.0.1 --port="$PORT" --socket="$GNIAZDO" \
        --pid-file="$KATALOG/mariadb.pid" --log-error="$LOG" \
        --sql-mode=MSSQL --lower-case-table-names=1 \
        --character-set-server=utf8mb4 --collation-server=utf8mb4_polish_ci \
        --skip-log-bin --skip-name-resolve --max-connections=500 \
        </dev/null >>"$LOG" 2>&1 9>&- &
    PID=$!
    for _ in $(seq 1 60); do
        odpowiada && break
        kill -0 "$PID" 2>/dev/null || break
        sleep 0.5
    done
    if ! odpowiada; then
        echo "start-db.sh: MariaDB did not come up on port $PORT / $GNIAZDO; log tail ($LOG):" >&2
        tail -n 30 "$LOG" >&2 || true
        exit 1
    fi
fi

# The program's login, from localhost (socket) and over TCP.
sql -e "CREATE USER IF NOT EXISTS 'pelmeto'@'localhost' IDENTIFIED BY 'pelmeto';
        CREATE USER IF NOT EXISTS 'pelmeto'@'127.0.0.1' IDENTIFIED BY 'pelmeto';
        GRANT ALL PRIVILEGES ON *.* TO 'pelmeto'@'localhost' WITH GRANT OPTION;
        GRANT ALL PRIVILEGES ON *.* TO 'pelmeto'@'127.0.0.1' WITH GRANT OPTION;"

# Creates database $1 from subiekt.sql; a half-made database is dropped again.
utworz() {
    sql -e "DROP DATABASE IF EXISTS \`$1\`; CREATE DATABASE \`$1\` CHARACTER SET utf8mb4 COLLATE utf8mb4_polish_ci;"
    if ! sql --database="$1" <"$SCHEMAT"; then
        sql -e "DROP DATABASE IF EXISTS \`$1\`;" || true
        blad "loading $SCHEMAT into $1 failed"
    fi
}

if [ -z "$(sql -e "SELECT 1 FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = 'subiekt'")" ]; then
    utworz subiekt
fi
for baza in "${SWIEZE[@]+"${SWIEZE[@]}"}"; do
    utworz "$baza"
done

# A TCP login as the program makes it.
mariadb --no-defaults --protocol=tcp -h 127.0.0.1 -P "$PORT" -u pelmeto -ppelmeto -e "SELECT 1" >/dev/null \
    || blad "TCP login of pelmeto on 127.0.0.1:$PORT failed"
