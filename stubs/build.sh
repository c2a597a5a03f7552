#!/usr/bin/env bash
# Builds the native stand-ins (stubs/winstubs.c) into one shared library in the
# given folder and links it there under the name of each Windows DLL it stands in for.
set -e
out=${1:?usage: stubs/build.sh OUTPUT_DIR}
mkdir -p "$out"
gcc -shared -fPIC -O2 -o "$out/libwinstubs.so" "$(dirname "$0")/winstubs.c" -ldl
for dll in DcUsbEncodex1 dcTrial user32 Kernel32 IUsbOpt damtdisk CreateSafeDiskProcess; do
    ln -sf libwinstubs.so "$out/lib$dll.so"
done
