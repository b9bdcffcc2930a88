#!/usr/bin/env bash
# Stands in for the user's own WebDAV server (cloud sync, WebDAVHelper): starts Debian's apache2 with
# mod_dav and basic authentication on 127.0.0.1, with its config, files and logs in DIR.
# Usage: start-webdav.sh DIR PORT USER PASSWORD; serves http://127.0.0.1:PORT/dav/ (DIR/www/dav).
# Stop: kill "$(cat DIR/httpd.pid)".
set -e
dir=$(realpath -m "$1"); m=/usr/lib/apache2/modules
mkdir -p "$dir/www/dav"
htpasswd -bc "$dir/htpasswd" "$3" "$4" 2>/dev/null
if [ "$(id -u)" = 0 ]; then chown -R www-data:www-data "$dir"; user="User www-data
Group www-data"; fi
cat > "$dir/httpd.conf" <<CONF
ServerRoot "$dir"
ServerName 127.0.0.1
Listen 127.0.0.1:$2
PidFile "$dir/httpd.pid"
ErrorLog "$dir/error.log"
DefaultRuntimeDir "$dir"
Mutex file:$dir default
DAVLockDB "$dir/davlock"
$user
LoadModule mpm_event_module $m/mod_mpm_event.so
LoadModule authn_core_module $m/mod_authn_core.so
LoadModule authn_file_module $m/mod_authn_file.so
LoadModule authz_core_module $m/mod_authz_core.so
LoadModule authz_user_module $m/mod_authz_user.so
LoadModule auth_basic_module $m/mod_auth_basic.so
LoadModule dav_module $m/mod_dav.so
LoadModule dav_fs_module $m/mod_dav_fs.so
DocumentRoot "$dir/www"
<Directory "$dir/www/dav">
	DAV On
	AuthType Basic
	AuthName "WebDAV"
	AuthUserFile "$dir/htpasswd"
	Require valid-user
</Directory>
CONF
/usr/sbin/apache2 -f "$dir/httpd.conf" -k start
