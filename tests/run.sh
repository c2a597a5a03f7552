#!/usr/bin/env bash
# The test command. On a clean Debian machine: installs Mono, Xvfb and MariaDB, starts
# MariaDB and loads the schema, builds the stand-ins and the program, runs the tests under Xvfb.
set -e
cd "$(dirname "$0")/.."
packages="mono-devel libmono-system-windows-forms4.0-cil xvfb xauth mariadb-server"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi
bash stubs/mariadb.sh
dotnet build tests/Usb_Server.Tests -nologo -v q
bash stubs/build.sh Usb_Server/bin/Debug/net48
bash stubs/build.sh tests/Usb_Server.Tests/bin/Debug/net48
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/nunit.consolerunner/3.16.3/tools/nunit3-console.exe \
    tests/Usb_Server.Tests/bin/Debug/net48/Usb_Server.Tests.dll --noresult --workers=0
