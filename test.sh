#!/usr/bin/env bash
# Builds everything into bin/ and runs all tests under a virtual X display.
set -e
cd "$(dirname "$0")"
dotnet build tests/LVStatCom.Tests/LVStatCom.Tests.csproj
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x800x24" \
	mono bin/xunit.console.exe bin/LVStatCom.Tests.dll -noappdomain -parallel none -xml bin/TestResults.xml
