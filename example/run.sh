#!/usr/bin/env bash
# Builds the example, starts both stand-ins on 127.0.0.1, runs the example on the test photo and
# stops the stand-ins.
set -e
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
for project in example stubs/BulkSmsGatewayStandIn stubs/SqlServerStandIn; do
  dotnet build -nologo -v q "$project" >/dev/null
done
mono stubs/BulkSmsGatewayStandIn/bin/Debug/net48/BulkSmsGatewayStandIn.exe 18475 example secret &
sms=$!
mono stubs/SqlServerStandIn/bin/Debug/net48/SqlServerStandIn.exe 14335 'Ex4mple!' &
sql=$!
trap 'kill $sms $sql' EXIT
sleep 2
mono example/web/bin/Example.exe tests/Quadalia.DotNetLibrary.Tests/data/photo.jpg
