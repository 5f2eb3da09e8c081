#!/usr/bin/env bash
# ./run.sh       construye, prepara la base y sirve el sitio en http://127.0.0.1:8080/ hasta detenerlo
# ./run.sh test  igual, con el sitio en segundo plano; corre las pruebas y sale con su resultado
set -eu
cd "$(dirname "$0")"
raiz=$(pwd)
run=$raiz/obj/run
mkdir -p "$run"

dotnet build tests/Caltanix.Tests.csproj -nologo -v q

service postgresql start
sql() { runuser -u postgres -- psql -qtA -v ON_ERROR_STOP=1 "$@"; }
[ -n "$(sql -c "select 1 from pg_roles where rolname = 'caltanix'")" ] || sql -c "create role caltanix login password 'caltanix'"
[ -n "$(sql -c "select 1 from pg_database where datname = 'caltanix'")" ] || sql -c "create database caltanix owner caltanix"
[ -n "$(sql -d caltanix -c "select to_regclass('usuario')")" ] ||
    PGPASSWORD=caltanix psql -h 127.0.0.1 -U caltanix -d caltanix -q -v ON_ERROR_STOP=1 -f db/schema.sql

cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/nginx.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        root $raiz/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$raiz/src" /socket=tcp:127.0.0.1:9000 > "$run/mono.log" 2>&1 &
mono=$!
nginx -c "$run/nginx.conf" -g 'daemon off;' &
web=$!
trap 'kill $web $mono 2>/dev/null; wait' EXIT
echo "Caltanix en http://127.0.0.1:8080/"

if [ "${1:-}" != test ]; then
    wait
    exit
fi
# La primera peticion compila las vistas: se espera a que la aplicacion responda.
for i in $(seq 120); do
    curl -sf -o /dev/null -m 60 http://127.0.0.1:8080/Login/Sesion && break
    sleep 1
done
dotnet test tests/Caltanix.Tests.csproj --no-build -nologo
