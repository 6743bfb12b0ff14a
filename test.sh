#!/usr/bin/env bash
# Builds and runs the tests. They go through the served site, so this serves it with start.sh on
# 127.0.0.1:${PORT:-8089} for the run and stops it after. Run as root, with no other copy of the site
# running (both would want the SMTP port).
set -euo pipefail
cd "$(dirname "$0")"
export PORT=${PORT:-8089} FASTCGI_PORT=${FASTCGI_PORT:-9089}
dotnet build tests/TradeBook.Tests -nologo -v q
mkdir -p App_Data
./start.sh > App_Data/test-site.log 2>&1 &
SITE=$!
trap 'kill $SITE 2>/dev/null; wait $SITE || true' EXIT
for i in $(seq 120); do
    curl -sf -o /dev/null "http://127.0.0.1:$PORT/images/excel.gif" && break
    kill -0 $SITE 2>/dev/null || { cat App_Data/test-site.log; exit 1; }
    sleep 1
done
TRADEBOOK_URL="http://127.0.0.1:$PORT/" dotnet test tests/TradeBook.Tests --no-build
