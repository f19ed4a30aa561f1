#!/bin/bash
# bash run.sh test   installs what is missing, builds and runs all tests
# bash run.sh start  installs what is missing, builds and starts the program
set -e
cd "$(dirname "$0")"
need=""
for p in mono:mono-complete Xvfb:xvfb espeak-ng:espeak-ng lame:lame; do
  command -v "${p%%:*}" >/dev/null || need="$need ${p##*:}"
done
# a Chinese font, else the labels show as boxes
[ -n "$(fc-list :lang=zh 2>/dev/null)" ] || need="$need fonts-wqy-microhei"
if [ -n "$need" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
dotnet build AlneVio.slnx -nologo -v q
export MONO_IOMAP=all
# the speech services' stand-in, reached through http_proxy
TTS_PORT=${TTS_PORT:-8765}
python3 stubs/TtsServer/tts_server.py $TTS_PORT >/dev/null 2>&1 &
pids=$!
export http_proxy=http://127.0.0.1:$TTS_PORT
if [ -z "$DISPLAY" ]; then
  export DISPLAY=:97
  Xvfb $DISPLAY -screen 0 1280x1024x24 >/dev/null 2>&1 &
  pids="$pids $!"
fi
trap "kill $pids 2>/dev/null" EXIT
for i in $(seq 50); do
  [ -e /tmp/.X11-unix/X${DISPLAY#*:} ] && (exec 3<>/dev/tcp/127.0.0.1/$TTS_PORT) 2>/dev/null && break
  sleep 0.2
done
case "$1" in
  test)
    cd tests/bin/Debug/net48
    rm -rf database.dll mp3
    status=0
    mono xunit.console.exe AlneVio.Tests.dll -noappdomain -parallel none > ../xunit.log 2>&1 || status=$?
    cat ../xunit.log
    grep -o "Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*" ../xunit.log |
      awk -F'[:,] *' '{print "tests: " ($2-$6-$8) " passed, " ($4+$6) " failed, " $8 " skipped"}'
    exit $status ;;
  start)
    cd AlneVio/bin/Debug/net48
    mono AlneVio.exe ;;
esac
