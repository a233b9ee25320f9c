#!/usr/bin/env bash
# Builds every project, starts the site, runs all tests under Mono and stops what it started.
# The tests run one at a time: those that run System.Web in this process change its configuration.
set -euo pipefail
cd "$(dirname "$0")"
./start.sh
trap ./stop.sh EXIT
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Release/net48/Selmevik.Tests.dll -parallel none
