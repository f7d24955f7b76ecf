#!/usr/bin/env bash
# Starts the add-in as Word would, with its stand-ins: the server stand-in on 127.0.0.1, then the Word stand-in
# (the companion stand-in runs inside it) on the .docx given (default: the sample paper stubs/sample/paper.docx).
# Usage: bash stubs/start.sh [PAPER.docx] [--paper COMPANION.json] [--no-companion]
set -e
cd "$(dirname "$0")/.."
port=${PORT:-18765}
dotnet build -nologo -v q BuildPaper.slnx >/dev/null
export MONO_IOMAP=all BUILDPAPER_SERVER=http://127.0.0.1:$port/
# Windows always sets TEMP, where the add-in keeps its work and log folders: here the temp folder.
export TEMP=${TEMP:-${TMPDIR:-/tmp}}
mono stubs/Server/bin/Debug/net48/Server.exe "$port" "${TMPDIR:-/tmp}/buildpaper-server" stubs/Server/catalogue.json &
server=$!
trap 'kill $server' EXIT
paper=stubs/sample/paper.docx
if [ $# -gt 0 ] && [ "${1#--}" = "$1" ]; then paper=$1; shift; fi
LD_PRELOAD=$PWD/BuildPaper_PA1/bin/Debug/net48/libIOMap.so mono BuildPaper_PA1/bin/Debug/net48/Word.exe "$paper" --server "$BUILDPAPER_SERVER" "$@"
