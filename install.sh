#!/usr/bin/env bash
# Installs the Debian packages that building and running under Mono in Xvfb need, when missing
# (mono-devel brings the facade assemblies that the xunit runner loads).
packages="mono-devel libmono-system-windows-forms4.0-cil xvfb xauth"
missing=""
for p in $packages; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
