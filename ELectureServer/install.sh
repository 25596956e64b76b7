#!/usr/bin/env bash
# Does on this machine what the server's Windows installer did: MariaDB in place of SQL Server
# (settings, started, the ELecture database loaded) and, in Mono's registry, the server's settings
# key, with the archive folder both programs use, and the service registration whose ImagePath is
# the built ELectureServer.exe.
# Run as root from anywhere, after the build.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)

cp "$here/db/electure.cnf" /etc/mysql/mariadb.conf.d/90-electure.cnf
service mariadb restart
mariadb < "$here/db/ELecture.sql"

csharp -e 'Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Unreal\ELecture\Server");
key.SetValue("RootArchiveFolder", "'"$here"'/bin/Debug/net48");
key.Close();
key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\ELecture Server");
key.SetValue("ImagePath", "'"$here"'/bin/Debug/net48/ELectureServer.exe");
key.Close();'
