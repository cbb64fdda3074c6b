#!/usr/bin/env bash
# Starts the CRM stand-in on 127.0.0.1:5080, runs the example on a sample file (example/sample.json
# unless one is given) against it, then stops it.
set -euo pipefail
cd "$(dirname "$0")/.."
sample=${1:-example/sample.json}
dotnet build -nologo -v q stubs/CrmServer/CrmServer.csproj >/dev/null
dotnet build -nologo -v q example/Example.csproj >/dev/null
dotnet stubs/CrmServer/bin/Debug/net10.0/CrmServer.dll --urls http://127.0.0.1:5080 --user admin --password secret --key key123 >/dev/null &
crm=$!
trap 'kill $crm' EXIT
for _ in $(seq 100); do (echo >/dev/tcp/127.0.0.1/5080) 2>/dev/null && break; sleep 0.1; done
dotnet example/bin/Debug/net10.0/Example.dll "$sample"
