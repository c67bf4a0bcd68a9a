#!/bin/sh
# Brings up the stand-ins a program needs and runs it under Mono: cupsd with the QL-111 queue,
# Xvfb when there is no DISPLAY, the installed QL-111 driver in stubs/win32's state folder
# (WIN32_STATE_DIR) and the printers' state files for stubs/QCW (QCW_STATE_DIR, one file per
# printer, named after it), both under $FENMENO_STATE (default ~/.fenmeno).
#   stubs/start.sh 001 Kiaro|Kiaro50|VivoTouch   the driver install wizard, run from that model's
#                                         driver package ($FENMENO_STATE/packages/<model>, copied
#                                         from stubs/packages the first time)
#   stubs/start.sh 002                    the maintenance utility (build first: dotnet build FenmeNo.sln)
#   stubs/start.sh 003 -p QL-111 -l en    the status monitor
#   stubs/start.sh test                   builds and runs the tests
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
export MONO_IOMAP=all

pgrep -x cupsd >/dev/null || { cupsd; sleep 1; }
lpstat -v QL-111 >/dev/null 2>&1 ||
    lpadmin -p QL-111 -E -v socket://127.0.0.1:9100 -P "$root/stubs/QL111.ppd" 2>/dev/null

if [ -z "$DISPLAY" ]; then
    export DISPLAY=:99
    pgrep -f "Xvfb :99" >/dev/null || { Xvfb :99 -screen 0 1024x768x24 >/dev/null 2>&1 & sleep 1; }
fi

if [ "$1" = test ]; then
    # a QL-111 shared from another computer
    lpstat -v QL-111-Remote >/dev/null 2>&1 ||
        lpadmin -p QL-111-Remote -E -v ipp://127.0.0.1:631/printers/QL-111 -P "$root/stubs/QL111.ppd" 2>/dev/null
    cd "$root" && exec dotnet test FenmeNo.sln
fi

state=${FENMENO_STATE:-$HOME/.fenmeno}
export WIN32_STATE_DIR="$state/win32" QCW_STATE_DIR="$state/qcw"
mkdir -p "$WIN32_STATE_DIR/System32/spool/drivers/x64/3" "$state/packages" "$QCW_STATE_DIR"

# the QL-111 driver, as the driver installer leaves it
config="$WIN32_STATE_DIR/System32/spool/drivers/x64/3/QL111UI.dll"
cp "$root/stubs/QL111Driver/bin/Debug/net48/QL111UI.dll" "$config"
grep -q '^3|FenmeNo QL-111|' "$WIN32_STATE_DIR/drivers" 2>/dev/null ||
    echo "3|FenmeNo QL-111|Windows x64|||$config||||" >> "$WIN32_STATE_DIR/drivers"

case "$1" in
    001)
        # the package with the wizard and the stand-ins of its programs; the spooler's programs
        # (rundll32) on the PATH; the registry and the driver store in the state folder
        pkg="$state/packages/$2"
        [ -d "$pkg" ] || cp -r "$root/stubs/packages/$2" "$pkg"
        cp -r "$root/001_DriverInstallWizard/src/DriverInstallWizard/bin/Debug/net48/." "$pkg/x64/"
        program="$root/stubs/PackagePrograms/bin/Debug/net48/PackageProgram.exe"
        # the stand-in program also carries the version resource kiaroui.dll is read for
        find "$pkg" \( -name "*.exe" -o -name kiaroui.dll \) -size 0 -exec install "$program" {} \;
        # the printers the network discovery finds: model|MAC address|IP address|subnet mask|gateway
        [ -f "$WIN32_STATE_DIR/network" ] || printf '%s\n' \
            "FenmeNo Kiaro|00:80:92:0A:1B:2C|192.0.2.20|255.255.255.0|192.0.2.1" \
            "FenmeNo Kiaro 50|00:80:92:0A:1B:2D|192.0.2.21|255.255.255.0|192.0.2.1" > "$WIN32_STATE_DIR/network"
        mkdir -p "$state/bin" "$WIN32_STATE_DIR/C:/Windows/inf"
        install "$program" "$state/bin/rundll32"
        cd "$WIN32_STATE_DIR" && ln -sfn "C:/Windows/inf" 'C:\Windows\inf'
        export MONO_REGISTRY_PATH="$state/registry" PATH="$state/bin:$PATH"
        exec env "ProgramFiles(x86)=$WIN32_STATE_DIR/Program Files (x86)" mono "$pkg/x64/DriverInstallWizard.exe" ;;
    002) exe="$root/002_TalvoZo/src/TalvoZo/bin/Debug/net48/TalvoZo.exe" ;;
    003) exe="$root/003_QL111StatusMonitor/src/QL111StatusMonitor/bin/Debug/net48/QL111StatusMonitor.exe" ;;
    *) echo "usage: $0 001 <model> | 002 | 003 [arguments] | test" >&2; exit 2 ;;
esac
shift
exec mono "$exe" "$@"
