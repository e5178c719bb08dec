#!/usr/bin/env bash
# Builds the solution, starts the stand-in servers, runs every test under Xvfb through the
# stand-ins (http_proxy; the LAN search probes this machine only), then stops the stand-ins.
# On a failure it shows the stand-ins' last requests, then each failed test's message again.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build PrireRex.slnx
bash stubs/start-services.sh
trap 'bash stubs/start-services.sh stop' EXIT
log="${RUN_DIR:-${TMPDIR:-/tmp}/prirerex-stubs}/test.log"
http_proxy=http://127.0.0.1:8180 IPSEARCH_PROBE_ADDRESS=127.0.0.1 xvfb-run -a dotnet test tests/PrireRex.Tests.csproj --no-build 2>&1 | tee "$log" \
    || { tail -n 20 "$(dirname "$log")/nginx-access.log" | cut -c 1-200; grep -B 1 -A 16 "Error Message" "$log"; exit 1; }
