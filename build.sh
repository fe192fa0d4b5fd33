#!/usr/bin/env bash
# Builds the native stand-in and the solution; "test" also runs every test, "example" runs the example.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build AtSolderaSms2Shared.slnx -nologo -v q
case "${1:-}" in
  test) TZ=Europe/Vienna dotnet test AtSolderaSms2Shared.slnx --no-build -nologo ;;
  example) mono example/bin/Debug/net48/Example.exe "${@:2}" ;;
esac
