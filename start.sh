#!/usr/bin/env bash
# The start command: runs the console with its INI and a copy of stubs/drives.txt in run/, the
# native stand-ins beside the exe, and MariaDB started; under Xvfb when there is no display.
set -e
cd "$(dirname "$0")"
bash stubs/mariadb.sh
exe=$PWD/Usb_Server/bin/Debug/net48
[ -f "$exe/Usb_Server.exe" ] || dotnet build Usb_Server -nologo -v q
bash stubs/build.sh "$exe"
mkdir -p run
cp stubs/ServerConfig.ini 'run/\ServerConfig.ini'
[ -f run/drives.txt ] || cp stubs/drives.txt run/drives.txt
export USB_DRIVES_FILE=$PWD/run/drives.txt
cd run
if [ -n "${DISPLAY:-}" ]; then
    mono "$exe/Usb_Server.exe"
else
    xvfb-run -a mono "$exe/Usb_Server.exe"
fi
