#!/usr/bin/env bash
# Installs and starts what the host and the tests need: Debian's libgdiplus (System.Drawing) and
# the PostgreSQL server that CAP stores its messages in, with the password of the host's settings.
set -e
if ! dpkg -s libgdiplus postgresql >/dev/null 2>&1; then
    apt-get update -qq
    apt-get install -y -qq libgdiplus postgresql >/dev/null
fi
read -r version cluster < <(pg_lsclusters -h | head -n 1 | awk '{print $1, $2}')
pg_ctlcluster "$version" "$cluster" start 2>/dev/null || true
su postgres -c "psql -qc \"ALTER USER postgres PASSWORD 'postgres'\""
