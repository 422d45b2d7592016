#!/bin/bash
# Starts LorlaTor here with its stand-ins: the server stand-in on loopback (its event log in
# $LORLATOR_LOG, events.log by default), the WMI, location and PC/SC settings pointing at the
# samples in stubs/, and the WebView2 stand-in registered in Edge's place for IsEdgeInstalled.
cd "$(dirname "$0")/.."
STUBS=$PWD/stubs
mkdir -p "/etc/mono/registry/LocalMachine/software/clients/startmenuinternet/Microsoft Edge"
export LORLATOR_API=${LORLATOR_API:-http://127.0.0.1:8765/}
export LORLATOR_WMI=${LORLATOR_WMI:-$STUBS/wmi}
export LORLATOR_GEO=${LORLATOR_GEO:-50.85,4.35,BE}
export LORLATOR_PCSC=${LORLATOR_PCSC:-$STUBS/cards}
export MONO_IOMAP=all
mono stubs/Server/bin/Debug/net48/LorlaTorServer.exe "$LORLATOR_API" stubs/Server/accounts.json "${LORLATOR_LOG:-$PWD/events.log}" &
SERVER=$!
trap 'kill $SERVER' EXIT
sleep 1
mono LorlaTor/bin/Debug/net48/LorlaTor.exe
