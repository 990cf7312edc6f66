#!/bin/sh
set -e
cd "$(dirname "$0")"
mkdir -p obj bin
lib() { mcs -t:library -out:obj/$1.dll stubs/${2:-$1}.cs; }
lib utopiat.Host
lib Produire.Core
lib Produire.WinControl
lib Produire.Data.Base Produire.Library
lib Produire.Office Produire.Library
resgen src/PApplication.resx obj/CSVOpener.PApplication.resources
mcs -t:winexe -out:bin/CSVOpener.exe -r:System.Windows.Forms.dll -r:obj/utopiat.Host.dll \
	-resource:obj/CSVOpener.PApplication.resources \
	-resource:src/csv_opener.rdrx,CSVOpener.csv_opener.rdrx \
	-resource:src/csv_clip.rdrx,CSVOpener.csv_clip.rdrx src/*.cs
cp obj/utopiat.Host.dll bin/
