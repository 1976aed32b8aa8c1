#!/bin/bash
# Sobe o programa em 127.0.0.1: o stand-in do SQL Server (porta 14330, dados mantidos entre as
# execuções em $DADOS), o SMTP (porta 2525), o fastcgi-mono-server4 com a aplicação web
# (TorravoTBControllers em "/", porta 9080) e o nginx (conf/nginx.conf, porta 8080).
#   bash start.sh          sobe tudo (compila antes) e imprime o endereço
#   bash start.sh stop     encerra o que start.sh subiu
set -e
cd "$(dirname "$0")"
RAIZ=$(pwd)
DADOS=${DADOS:-/tmp/torravotb}
export MONO_IOMAP=all

para() {
  for p in nginx fastcgi smtp sql; do
    [ -f "$DADOS/$p.pid" ] && kill "$(cat "$DADOS/$p.pid")" 2>/dev/null || true
    rm -f "$DADOS/$p.pid"
  done
}
espera() {  # espera a porta $1 aceitar conexões
  for i in $(seq 150); do (echo > /dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.2; done
  echo "porta $1 não respondeu (logs em $DADOS)"; return 1
}

if [ "$1" = stop ]; then para; echo "parado"; exit 0; fi
para
mkdir -p "$DADOS/banco" "$DADOS/nginx-tmp" TorravoTBControllers/pronimtb/Imagens TorravoTBControllers/pronimtb/Upload

dotnet build TorravoTB.slnx -nologo -v q
dotnet build stubs/SqlServer -c Release -nologo -v q

dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll 14330 "$DADOS/banco" Database > "$DADOS/sql.log" 2>&1 &
echo $! > "$DADOS/sql.pid"
/usr/bin/python3 -u -m aiosmtpd -n -l 127.0.0.1:2525 > "$DADOS/smtp.log" 2>&1 &
echo $! > "$DADOS/smtp.pid"
(cd TorravoTBControllers && exec fastcgi-mono-server4 /applications=/:"$RAIZ/TorravoTBControllers" /socket=tcp:127.0.0.1:9080) > "$DADOS/fastcgi.log" 2>&1 &
echo $! > "$DADOS/fastcgi.pid"
sed -e "s|@DADOS@|$DADOS|g" -e "s|@RAIZ@|$RAIZ/TorravoTBControllers|g" conf/nginx.conf > "$DADOS/nginx.conf"
espera 14330; espera 2525; espera 9080
nginx -c "$DADOS/nginx.conf"
echo "Portal TB: http://127.0.0.1:8080/  (logs em $DADOS; para encerrar: bash start.sh stop)"
