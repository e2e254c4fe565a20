#!/bin/sh
# Starts the app on the stand-ins: in 001_InstallerMac (its bundle), stubs/bin first on PATH, HOME
# in .run/home, web traffic through the VendorWeb stand-in on 127.0.0.1, the printer stand-in on
# 127.0.0.1 (SNMP on udp/161, so run as root; PRINTER_DATA names its data file), the Wi-Fi wizard
# stand-in ending with $SETUPWIZARD_EXIT_CODE. Type commands to the app:
# click NAME, type NAME TEXT, select NAME ROW, menu NAME (e.g. PushAboutMenuItem:), quit.
set -e
cd "$(dirname "$0")"
dotnet build -nologo -v q 001_InstallerMac/Installer.Mac.csproj >&2
dotnet build -nologo -v q stubs/VendorWeb/VendorWeb.csproj >&2
dotnet build -nologo -v q stubs/Printer/Printer.csproj >&2
run=$PWD/.run
port=${VENDORWEB_PORT:-8888}
settings="$run/home/Library/Application Support/com.example.setupassistant"
mkdir -p "$settings"
# Device discovery searches 127.0.0.1 (the printer stand-in), never by broadcast.
[ -f "$settings/ExternalSettingFile" ] || echo '{"DiscoveryAddress":"127.0.0.1"}' > "$settings/ExternalSettingFile"
# The printer stand-in is also on the USB stand-in's bus (DeviceIOKit), its print channel the raw port 9100.
echo 'vendor=0x04F9;product=0x1000;serial=E00000A000001;name=PX-1000;vendorName=Contoso' > "$run/usb-devices"
export DEVICEIOKIT_DEVICES="$run/usb-devices"
rm -f "$run/vendorweb/vendorweb-ca.pem"
dotnet stubs/VendorWeb/bin/Debug/net10.0/VendorWeb.dll --port "$port" --out "$run/vendorweb" > "$run/vendorweb.log" 2>&1 &
vendorweb=$!
dotnet stubs/Printer/bin/Debug/net10.0/Printer.dll > "$run/printer.log" 2>&1 &
printer=$!
trap 'kill $vendorweb $printer' EXIT
trap 'exit 130' INT TERM
while [ ! -s "$run/vendorweb/vendorweb-ca.pem" ]; do sleep 0.2; done
until grep -q SNMP "$run/printer.log"; do kill -0 $printer || { cat "$run/printer.log" >&2; exit 1; }; sleep 0.2; done
cd 001_InstallerMac
HOME="$run/home" PATH="../stubs/bin:$PATH" http_proxy="http://127.0.0.1:$port" https_proxy="http://127.0.0.1:$port" \
  no_proxy=127.0.0.1,localhost SSL_CERT_FILE="$run/vendorweb/vendorweb-ca.pem" \
  dotnet bin/Debug/net10.0/Installer.Mac.dll
