#!/usr/bin/env bash
# Starts what the host needs (PostgreSQL, the TELTELIN cloud API stand-in on http://127.0.0.1:5100),
# then the host on http://127.0.0.1:5000.
set -e
cd "$(dirname "$0")"
bash prepare.sh
(cd ../stubs/TELTELINCloud && exec dotnet run) &
trap 'kill $! 2>/dev/null' EXIT
cd Host
dotnet run
