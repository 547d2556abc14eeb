#!/usr/bin/env bash
# Starts the sector planner under Mono: builds it if needed, points the install folder in Mono's
# registry (HKLM\Software\SYTEMEX\X3 SectorPlanner, InstallDir) at the build output and passes on
# a player file given as the first argument.
set -e
cd "$(dirname "$0")"
out="$PWD/005_SectorPlanner/bin/Debug/net48"
dotnet build -v q -nologo 005_SectorPlanner/SectorPlanner.csproj >/dev/null
key="/etc/mono/registry/LocalMachine/software/sytemex/x3 sectorplanner"
mkdir -p "$key"
printf '<values>\n<value name="InstallDir"\ntype="string">%s/</value>\n</values>\n' "$out" > "$key/values.xml"
export MONO_IOMAP=all
exec mono "$out/SectorPlanner.exe" "$@"
