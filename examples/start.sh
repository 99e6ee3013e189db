#!/usr/bin/env bash
# Starts what the host needs (PostgreSQL), then the host on http://127.0.0.1:5000.
set -e
cd "$(dirname "$0")"
bash prepare.sh
cd Host
exec dotnet run
