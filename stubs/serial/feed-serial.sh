#!/bin/bash
# Stand-in for a serial GPS or AIS receiver. Makes a pseudo-terminal (socat) whose other end is
# reachable as LINK, and writes the NMEA/AIS sentences of FILE to it, one line every INTERVAL
# seconds (default 0.2), over and over until stopped. Open LINK in the program as the serial
# port; under Mono this needs LD_PRELOAD=<output>/libptyshim.so (built from
# stubs/native/ptyshim.c), or the open fails.
#
#   feed-serial.sh LINK FILE [INTERVAL]
#   e.g. feed-serial.sh /tmp/gps0 stubs/serial/gps-sample.nmea &
set -euo pipefail

if [ "${1:-}" = "--write" ]; then
    # The writer, run by socat with its output on the pseudo-terminal.
    file=$FEED_FILE interval=$FEED_INTERVAL
    while :; do
        while IFS= read -r line || [ -n "$line" ]; do
            line=${line%$'\r'}
            # An empty line of FILE is sent as LF alone, the blank line some receivers send.
            if [ -n "$line" ]; then printf '%s\r\n' "$line"; else printf '\n'; fi
            sleep "$interval"
        done < "$file"
    done
fi

if [ $# -lt 2 ]; then
    echo "usage: $0 LINK FILE [INTERVAL]" >&2
    exit 2
fi
link=$1 file=$(realpath "$2") interval=${3:-0.2}
[ -r "$file" ] || { echo "$0: cannot read $file" >&2; exit 2; }
command -v socat >/dev/null || { echo "$0: socat is not installed (Debian package socat)" >&2; exit 1; }

export FEED_FILE=$file FEED_INTERVAL=$interval
exec socat pty,raw,echo=0,link="$link" EXEC:"$(realpath "$0") --write"
