#!/bin/sh
# Installs what the build, the tests and the programs need (Debian), starts CUPS and makes a
# CUPS-PDF queue the default printer: each printed page lands as a PDF in ~/PDF. Safe to run twice.
set -e
PKGS="mono-complete libgdiplus cups printer-driver-cups-pdf poppler-utils"
SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
if ! dpkg -s $PKGS >/dev/null 2>&1; then
    $SUDO apt-get update -qq
    DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq $PKGS >/dev/null
fi
if ! pgrep -x cupsd >/dev/null; then $SUDO cupsd; sleep 1; fi
if ! lpstat -p PDF >/dev/null 2>&1; then
    $SUDO lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
fi
$SUDO lpadmin -d PDF
