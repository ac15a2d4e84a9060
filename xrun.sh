#!/usr/bin/env bash
# Runs a command under a virtual display (xvfb-run) and plays the user of the add-in's dialogs:
# clicks OK on its message boxes and types $SAVE_AS into its save dialogs.
# Usage: ./xrun.sh COMMAND...   (MONO_IOMAP and APPDATA are to be set by the caller)
if [ -z "$XRUN_INNER" ]; then
  export XRUN_INNER=1
  exec xvfb-run -a "$0" "$@"
fi
export SAVE_AS="${SAVE_AS:-$PWD/out/saved.html}"
mkdir -p "$(dirname "$SAVE_AS")"
(
  while true; do
    for w in $(xdotool search --onlyvisible --name '^Save As$' 2>/dev/null); do
      xdotool windowfocus --sync "$w"; sleep 0.5
      xdotool key ctrl+a; xdotool type --delay 10 "$SAVE_AS"; xdotool key Return
      sleep 1
    done
    for ok in $(xdotool search --onlyvisible --name '^OK$' 2>/dev/null); do
      xdotool mousemove --window "$ok" 10 10 click 1
    done
    sleep 0.3
  done
) &
clicker=$!
"$@"
rc=$?
kill "$clicker" 2>/dev/null
exit $rc
