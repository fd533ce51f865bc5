#!/usr/bin/env bash
# Starts the dashboard: Debian's fastcgi-mono-server4 serving the web site, behind nginx on
# 127.0.0.1. Usage: ./start.sh [port] [site folder]; TFS_STANDIN is passed through.
# Mono unloads the application at once when web.config changes, cutting off the request that
# saved it, so file watching is off: the running application already holds what it saved.
set -eu
port=${1:-8080}
site=$(cd "${2:-$(dirname "$0")/AutomatonWebDashboard/src}" && pwd)
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
daemon off;
user $(id -un);
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass unix:$run/mono.sock;
        }
    }
}
CONF
trap 'kill $(jobs -p) 2>/dev/null' EXIT INT TERM
MONO_MANAGED_WATCHER=disabled fastcgi-mono-server4 /applications=/:"$site" /socket=unix /filename="$run/mono.sock" &
nginx -c "$run/nginx.conf" &
wait
