#!/usr/bin/env bash
# Builds MarinePlotter and starts it under Mono, as it runs here: in a network namespace of its own
# with loopback only (nothing leaves this machine), with the stand-ins of stubs/ (the Windows programs
# it starts, on PATH; the serial-port shim; a sound device that writes to a file; the hosts file
# stubs/hosts over /etc/hosts in a mount namespace of its own, which maps the names the program
# pings and fetches from to 127.0.0.1; the local tile and web server on 127.0.0.1:8090 and :80,
# which serves the files of ~/MarinePlotterWeb). The program runs in a PID namespace of its own, which
# is waited for until no process is left in it, so that the server (and Xvfb) end with the last
# program of this start: a restart (Application.Restart) starts a new process and the first exits.
# Without a DISPLAY it runs under Xvfb.
#
#   ./start.sh [chart files ...]
#
# On the first run the data folder is set up as ~/MarinePlotterData, filled as the program fills the
# folder a user picks, and ~/MarinePlotterCharts is made empty: the program asks for the charts
# folder, and when it is chosen it copies the chart sub-folders into it and registers them as the
# chart roots (File > Folders changes both later).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/src" -nologo -v q
dotnet build "$here/stubs/TileServer" -nologo -v q
dotnet build "$here/stubs/ImgKap" -nologo -v q
out=$here/src/bin/Debug/net48

export MONO_IOMAP=all
export PATH="$here/stubs/path:$PATH"
export LD_PRELOAD="$out/libptyshim.so"
export ALSA_CONFIG_PATH="/usr/share/alsa/alsa.conf:$here/stubs/alsa/asound.conf"

key="$HOME/.mono/registry/CurrentUser/software/harbourlight labs/marineplotter"
if [ ! -e "$key/values.xml" ]; then
    mkdir -p "$key" "$HOME/MarinePlotterData" "$HOME/MarinePlotterCharts"
    cp -rn "$out/MarinePlotterData/." "$HOME/MarinePlotterData/"
    cat > "$key/values.xml" <<XML
<values>
<value name="Documents" type="string">$HOME/MarinePlotterData</value>
</values>
XML
fi

mkdir -p "$HOME/MarinePlotterWeb"

x=""
[ -n "${DISPLAY:-}" ] || x="xvfb-run -a -s '-screen 0 1280x1024x24'"
exec unshare -n -m sh -c "ip link set lo up && mount --bind '$here/stubs/hosts' /etc/hosts || exit
mono '$here/stubs/TileServer/bin/Debug/net48/TileServer.exe' 8090 '$HOME/MarinePlotterWeb' >/dev/null 2>&1 &
trap \"kill \$!\" EXIT
trap 'exit 130' INT TERM HUP
cd '$out' && $x unshare -p -f --mount-proc sh -c 'mono MarinePlotter.exe \"\$@\"; s=\$?
while set -- /proc/[0-9]*; [ \$# -gt 1 ]; do sleep 1; done; exit \$s' start.sh \"\$@\"" start.sh "$@"
