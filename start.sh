#!/usr/bin/env bash
# Builds everything, deploys the site into web/ and starts it on 127.0.0.1 in the background:
# the backend stand-in (over stubs/Backend/data.xml, or the data file that BACKEND_DATA names),
# then fastcgi-mono-server4 behind nginx. ./stop.sh stops what it started.
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
site_port=8400
fastcgi_port=8401
mkdir -p run web/App_Data
{ [ -f run/nginx.pid ] || [ -f run/backend.pid ]; } && ./stop.sh

dotnet build Backend.slnx -c Release -nologo -v q

# The session cookies are encrypted and signed with this certificate (appConfig's
# cookieEncryptionCertificate), kept in Mono's certificate store of this user.
if ! certmgr -list -c My 2>/dev/null | grep -q "CN=backend-session-cookies"; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=backend-session-cookies \
        -keyout run/cookies.key -out run/cookies.crt 2>/dev/null
    openssl pkcs12 -export -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1 -passout pass: \
        -inkey run/cookies.key -in run/cookies.crt -out run/cookies.pfx
    certmgr -importKey -c -p "" My run/cookies.pfx >/dev/null
    certmgr -add -c My run/cookies.crt >/dev/null
    rm -f run/cookies.key run/cookies.crt run/cookies.pfx
fi

# The backend services and the sign-in the site calls; the site starts once they answer.
nohup mono stubs/Backend/bin/Release/net48/Backend.exe "${BACKEND_DATA:-stubs/Backend/data.xml}" \
    > run/backend.log 2>&1 &
echo $! > run/backend.pid
for i in $(seq 1 60); do
    grep -q "^Backend ready" run/backend.log && break
    if ! kill -0 "$(cat run/backend.pid)" 2>/dev/null; then
        cat run/backend.log >&2
        exit 1
    fi
    sleep 1
done
grep -q "^Backend ready" run/backend.log

nohup fastcgi-mono-server4 /applications=/:"$root/web" /socket=tcp:127.0.0.1:$fastcgi_port \
    > run/fastcgi.log 2>&1 &
echo $! > run/fastcgi.pid

cat > run/nginx.conf <<CONF
worker_processes 1;
pid $root/run/nginx.pid;
error_log $root/run/nginx-error.log;
events { worker_connections 256; }
http {
    access_log $root/run/nginx-access.log;
    client_body_temp_path $root/run; fastcgi_temp_path $root/run; proxy_temp_path $root/run;
    uwsgi_temp_path $root/run; scgi_temp_path $root/run;
    server {
        listen 127.0.0.1:$site_port;
        root $root/web;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$fastcgi_port;
        }
    }
}
CONF
nginx -c "$root/run/nginx.conf"

# The first request compiles the site.
for i in $(seq 1 120); do
    curl -sf -o /dev/null -m 60 "http://127.0.0.1:$site_port/Error/NotFound" && break
    sleep 1
done
echo "Back end running at http://127.0.0.1:$site_port/"
