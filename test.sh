#!/bin/bash
# Compila tudo e roda os testes: sobe o stand-in do SQL Server (pasta de dados nova) e o servidor SMTP
# de teste em 127.0.0.1, roda o xunit no Mono e encerra os dois.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build TorravoTB.slnx -nologo -v q
dotnet build stubs/SqlServer -c Release -nologo -v q
SQL_PORTA=${SQL_PORTA:-14331}; SMTP_PORTA=${SMTP_PORTA:-2525}
DADOS=$(mktemp -d); PIDS=""
export SMTP_LOG="$DADOS/smtp.log"  # o que o servidor SMTP recebe, para os testes da recuperação de senha
trap 'kill $PIDS 2>/dev/null || true; rm -rf "$DADOS"' EXIT
if [ -f stubs/SqlServer/SqlServer.csproj ]; then
  dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll $SQL_PORTA "$DADOS" Database > "$DADOS/sql.log" 2>&1 & PIDS="$PIDS $!"
  for i in $(seq 100); do grep -q listening "$DADOS/sql.log" && break; sleep 0.2; done
fi
/usr/bin/python3 -u -m aiosmtpd -n -l 127.0.0.1:$SMTP_PORTA > "$SMTP_LOG" 2>&1 & PIDS="$PIDS $!"
set +e
mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
  tests/TorravoTB.Tests/bin/Debug/net48/TorravoTB.Tests.dll -noshadow | tee "$DADOS/xunit.log"
rc=${PIPESTATUS[0]}
grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*' "$DADOS/xunit.log" | awk -F'[:,] *' '{print "xunit: " $2-$4-$6 " passed, " $4+$6 " failed"}'
exit $rc
