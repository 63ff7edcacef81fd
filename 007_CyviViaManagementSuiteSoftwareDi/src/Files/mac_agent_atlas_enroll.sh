#!/bin/sh
# Enrolls this Mac's agent with its core: the core's address is the first argument.
[ -n "$1" ] || exit 1
/Library/Application\ Support/CyviVia/bin/ldenroll --core "$1"
