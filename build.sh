#!/usr/bin/env bash
# Builds everything and runs every test; ends with one line "N passed, N failed".
set -u
cd "$(dirname "$0")"
if ! command -v mono >/dev/null 2>&1; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb xauth libgdiplus
fi
set -e
dotnet build Nextimage.sln -nologo -v:q
# The web remote, where the program starts it from (<exe dir>/RemoteServer/).
dotnet publish 022_ScannerWebRemoteControl/ScannerWebRemoteControl.csproj -nologo -v:q -o 021_Nextimage/bin/Debug/RemoteServer
# Native stand-ins (Mono finds name.dll as libname.so beside the exe).
for dir in 021_Nextimage/bin/Debug tests/Nextimage.Tests/bin/Debug 020_InstallNet/bin/Debug; do
  mkdir -p "$dir"
  for c in stubs/*.c; do
    [ -e "$c" ] && gcc -shared -fPIC -O2 -o "$dir/lib$(basename "${c%.c}").so" "$c"
  done
done
set +e
mkdir -p out && rm -f out/net48*.xml out/web.trx
export MONO_IOMAP=all
# The machine registry of the test runs (HKEY_LOCAL_MACHINE under Mono) stays under out/.
export MONO_REGISTRY_PATH="$PWD/out/registry"
# The runner beside the tests: Application.ExecutablePath (Dependency.ini's folder) is then the test folder.
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/* tests/Nextimage.Tests/bin/Debug/
runner=tests/Nextimage.Tests/bin/Debug/xunit.console.exe
# A test that runs past a minute is named while it runs ("[Long Running Test]", tests/Nextimage.Tests/xunit.runner.json);
# each suite is stopped after a limit (the main one 15 minutes, the panel's 5), so a hang fails with the name of the test that hung.
# The setup panel's tests drive the shared engine singleton through its windows: they run in a process of their own.
xvfb-run -a timeout -k 10 900 mono "$runner" tests/Nextimage.Tests/bin/Debug/Nextimage.Tests.dll -noshadow -parallel none -noclass Nextimage.Tests.SetupPanelTests -xml out/net48.xml
# libgdiplus now and then aborts a process in GdipDeleteFont (a double free, about one panel run in forty here; Mono's
# crash report then hangs until the limit): a panel run that died before writing its results runs once more.
panel() { xvfb-run -a timeout -k 10 300 mono "$runner" tests/Nextimage.Tests/bin/Debug/Nextimage.Tests.dll -noshadow -parallel none -class Nextimage.Tests.SetupPanelTests -xml out/net48-panel.xml; }
panel || [ -e out/net48-panel.xml ] || panel
dotnet test tests/ScannerWebRemoteControl.Tests -nologo --logger "trx;LogFileName=$PWD/out/web.trx"
python3 - <<'PY'
import os, re, sys, xml.etree.ElementTree as ET
p = f = 0
for x in ("out/net48.xml", "out/net48-panel.xml"):
    if not os.path.exists(x):
        f += 1
        continue
    for a in ET.parse(x).getroot().iter("assembly"):
        p += int(a.get("passed", 0)); f += int(a.get("failed", 0)) + int(a.get("errors", 0))
if os.path.exists("out/web.trx"):
    c = ET.parse("out/web.trx").getroot().find(".//{*}Counters")
    p += int(c.get("passed", 0)); f += int(c.get("failed", 0)) + int(c.get("error", 0))
else:
    f += 1
print(f"{p} passed, {f} failed")
sys.exit(1 if f or not p else 0)
PY
