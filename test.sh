#!/usr/bin/env bash
# Builds and starts the site (start.sh), then runs the tests: the jobs over HTTP, and the page's ParseandFillTable in node.
set -e
cd "$(dirname "$0")"
bash start.sh
dotnet test tests/SmartOrderLog.Tests.csproj -nologo
node --test tests/ParseandFillTable.test.js
