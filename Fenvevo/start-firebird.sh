#!/bin/bash
# Starts the Firebird server that holds the workspace database (shared/DESIGN.md, Data),
# unless something already listens on 127.0.0.1:3050, and waits until it listens.
listening() { (exec 3<>/dev/tcp/127.0.0.1/3050) 2>/dev/null; }
listening && exit 0
su -s /bin/sh firebird -c "/usr/sbin/fbguard -daemon -forever"
for i in $(seq 60); do
    listening && exit 0
    sleep 0.5
done
echo "Firebird does not listen on 127.0.0.1:3050" >&2
exit 1
