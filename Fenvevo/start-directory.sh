#!/bin/bash
# Starts Debian's slapd on 127.0.0.1:10389 (the workbench's setting DirectoryServer) holding the
# simulated domain of Directory/corp.ldif, read-only for anyone, unless something already listens
# there; its files are in FENVEVO_DIRECTORY (default /tmp/fenvevo-directory), made afresh.
listening() { (exec 3<>/dev/tcp/127.0.0.1/10389) 2>/dev/null; }
listening && exit 0
here="$(cd "$(dirname "$0")" && pwd)"
dir="${FENVEVO_DIRECTORY:-/tmp/fenvevo-directory}"
rm -rf "$dir" && mkdir -p "$dir/data"
cat > "$dir/slapd.conf" <<CONF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include $here/Directory/ad.schema
pidfile $dir/slapd.pid
modulepath /usr/lib/ldap
moduleload back_mdb
database mdb
suffix "dc=corp,dc=local"
directory $dir/data
access to * by * read
CONF
slapadd -q -f "$dir/slapd.conf" -l "$here/Directory/corp.ldif" || exit 1
slapd -f "$dir/slapd.conf" -h ldap://127.0.0.1:10389/ || exit 1
for i in $(seq 40); do
    listening && exit 0
    sleep 0.25
done
echo "slapd does not listen on 127.0.0.1:10389" >&2
exit 1
