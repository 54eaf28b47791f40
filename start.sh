#!/bin/bash
# Starts the program in its output folder (bin/), building it first when it is not built.
# The XNA and DirectX that GameForm.CheckSupport looks for are the stand-ins in stubs/, so the three
# prerequisite keys are created (under Mono, HKLM is a folder tree). stubs/ is on PATH for the browser stand-in.
set -e
cd "$(dirname "$0")"
[ -f bin/BravoRa.exe ] || dotnet build BravoRa.slnx -nologo -v q
reg=/etc/mono/registry/LocalMachine/software/microsoft
mkdir -p "$reg/net framework setup/ndp/v2.0.50727" "$reg/directx" "$reg/xna/framework/v2.0"
export MONO_IOMAP=all PATH="$PWD/stubs:$PATH"
cd bin
exec mono BravoRa.exe "$@"
