#!/usr/bin/env bash
# Serves the trade book on http://127.0.0.1:${PORT:-8080}/ until stopped (Ctrl+C). Run as root.
# Starts PostgreSQL (role, both databases and the schema made when missing), the SMTP server that
# receives the site's mail (Debian's python3-aiosmtpd on 127.0.0.1:2525, printing every message to
# App_Data/smtp.log), builds the FT classes into bin/, and runs fastcgi-mono-server4 behind nginx.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
mkdir -p App_Data/nginx

service postgresql start
pg() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qAt "$@"; }
[ "$(pg -c "SELECT 1 FROM pg_roles WHERE rolname = 'tradebook'")" = 1 ] || pg -c "CREATE ROLE tradebook LOGIN PASSWORD 'tradebook'"
for db in profile transaction; do
    [ "$(pg -c "SELECT 1 FROM pg_database WHERE datname = 'tradebook_$db'")" = 1 ] || pg -c "CREATE DATABASE tradebook_$db OWNER tradebook"
    PGPASSWORD=tradebook psql -h 127.0.0.1 -U tradebook -d "tradebook_$db" -v ON_ERROR_STOP=1 -q -f "db/$db.sql"
done

dotnet build FT/FT.csproj -nologo -v q

trap 'kill $(jobs -p) 2>/dev/null' EXIT
trap 'exit 143' INT TERM
/usr/bin/python3 -u -m aiosmtpd -n -l 127.0.0.1:2525 >> App_Data/smtp.log 2>&1 &
fastcgi-mono-server4 /applications=/:"$ROOT"/ /socket=tcp:127.0.0.1:"$FASTCGI_PORT" > App_Data/fastcgi.log 2>&1 &
cat > App_Data/nginx/nginx.conf <<CONF
daemon off;
user root;
pid $ROOT/App_Data/nginx/nginx.pid;
error_log $ROOT/App_Data/nginx/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $ROOT/App_Data/nginx;
    fastcgi_temp_path $ROOT/App_Data/nginx;
    server {
        listen 127.0.0.1:$PORT;
        location / {
            root $ROOT;
            index Default.aspx;
            fastcgi_index Default.aspx;
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -c "$ROOT/App_Data/nginx/nginx.conf" &
echo "Trade book on http://127.0.0.1:$PORT/ (sign in: /stubs/SignIn.aspx?UserCode=...&ManagerVersion=...)"
wait
