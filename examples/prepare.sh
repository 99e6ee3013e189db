#!/usr/bin/env bash
# Installs and starts what the host and the tests need: Debian's libgdiplus (System.Drawing) and
# the PostgreSQL server that CAP stores its messages in, with the password of the host's settings.
set -e
if ! dpkg -s libgdiplus postgresql >/dev/null 2>&1; then
    apt-get update -qq
    apt-get install -y -qq libgdiplus postgresql >/dev/null
fi
read -r version cluster port status < <(pg_lsclusters -h | head -n 1 | awk '{print $1, $2, $3, $4}')
if [[ "$status" != online* ]]; then
    # A server that was killed leaves its socket lock behind, and a new one refuses to start beside it.
    rm -f "/var/run/postgresql/.s.PGSQL.$port.lock"
    pg_ctlcluster "$version" "$cluster" start
fi
su postgres -c "psql -qc \"ALTER USER postgres PASSWORD 'postgres'\""
