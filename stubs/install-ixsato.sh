#!/usr/bin/env bash
# Stand-in for the IXSATO installer: makes an installation folder holding IXSATO.MDB (an SQLite
# file built from stubs/IXSATO.sql, see stubs/OleDb) with one Application row at the given
# [DB Version], copies the Migration query files into it, and records the folder as InstallDir
# in Mono's registry ($MONO_REGISTRY_PATH, default /etc/mono/registry), where Utilities looks.
# Usage: install-ixsato.sh FOLDER [DB_VERSION (default 11)]
set -eu
here="$(cd "$(dirname "$0")" && pwd)"
dir="$(mkdir -p "$1" && cd "$1" && pwd)"
rm -f "$dir/IXSATO.MDB"
{ cat "$here/IXSATO.sql"; echo "INSERT INTO Application ([DB Version], CopySender, ReportPreview) VALUES (${2:-11}, 0, '0');"; } \
    | sqlite3 "$dir/IXSATO.MDB"
mkdir -p "$dir/Migration"
cp "$here/../002_IXSATOMigration/Migration/"*.sql "$dir/Migration/"
key="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/mellarex international/ixsato"
mkdir -p "$key"
echo "<values><value name=\"InstallDir\" type=\"string\">$dir/</value></values>" > "$key/values.xml"
echo "$dir"
