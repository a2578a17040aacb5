#!/usr/bin/env python3
"""Stand-in for the firmware download server (the https hosts named in src/VEXDirectorys.cs,
src/VEXHelpFiles.cs and src/WebCatalogManager.cs), which cannot be reached here.

An HTTP proxy on 127.0.0.1:PORT. A CONNECT to host:443 gets TLS with a certificate for the
hosts the program names, signed by a CA made with openssl on the first start (in --certs).
Plain http requests are served too. A request's path is a file under --root; a folder named
*.rentero is served as the zip of its contents. Paths under /rentero/private/ need Basic auth
equal to --user and --password.
"""
import argparse, base64, io, os, shutil, socketserver, ssl, subprocess, zipfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, unquote

HOSTS = ["content.firmware-cdn.example", "content.firmware-downloads.example", "content.example"]


def make_certs(folder):
    """Makes ca.crt and a server certificate for HOSTS signed by it, once."""
    os.makedirs(folder, exist_ok=True)
    ca_key, ca_crt = os.path.join(folder, "ca.key"), os.path.join(folder, "ca.crt")
    key, crt = os.path.join(folder, "server.key"), os.path.join(folder, "server.crt")
    if os.path.exists(crt):
        return crt, key

    def run(*args):
        subprocess.run(["openssl", *args], check=True, capture_output=True)
    run("req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "3650", "-subj", "/CN=Download server stand-in CA",
        "-keyout", ca_key, "-out", ca_crt)
    csr, ext = os.path.join(folder, "server.csr"), os.path.join(folder, "server.ext")
    run("req", "-newkey", "rsa:2048", "-nodes", "-subj", "/CN=" + HOSTS[0], "-keyout", key, "-out", csr)
    with open(ext, "w") as f:
        f.write("subjectAltName=" + ",".join("DNS:" + h for h in HOSTS) + "\n")
    run("x509", "-req", "-in", csr, "-CA", ca_crt, "-CAkey", ca_key, "-CAcreateserial", "-days", "3650",
        "-extfile", ext, "-out", crt)
    return crt, key


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, fmt, *args):
        print("%s %s" % (self.address_string(), fmt % args), flush=True)

    def do_CONNECT(self):
        self.send_response(200, "Connection established")
        self.end_headers()
        self.connection = self.server.tls.wrap_socket(self.connection, server_side=True)
        self.rfile = self.connection.makefile("rb", self.rbufsize)
        self.wfile = socketserver._SocketWriter(self.connection)
        self.close_connection = False
        while not self.close_connection:
            self.handle_one_request()

    def do_GET(self):
        path = unquote(urlsplit(self.path).path)
        if path.startswith("/rentero/private/") and self.headers.get("Authorization") != self.server.auth:
            return self.reply(401, b"Unauthorized", {"WWW-Authenticate": 'Basic realm="private"'})
        local = os.path.realpath(os.path.join(self.server.root, path.lstrip("/")))
        if not local.startswith(self.server.root + os.sep):
            return self.reply(404, b"Not found")
        if os.path.isdir(local) and local.endswith(".rentero"):
            buf = io.BytesIO()
            with zipfile.ZipFile(buf, "w") as z:
                for top, _, files in os.walk(local):
                    for name in sorted(files):
                        full = os.path.join(top, name)
                        z.write(full, os.path.relpath(full, local))
            return self.reply(200, buf.getvalue())
        if not os.path.isfile(local):
            return self.reply(404, b"Not found")
        with open(local, "rb") as f:
            self.reply(200, f, length=os.path.getsize(local))

    def reply(self, code, body, headers=None, length=None):
        self.send_response(code)
        for k, v in (headers or {}).items():
            self.send_header(k, v)
        self.send_header("Content-Type", "application/octet-stream")
        self.send_header("Content-Length", str(len(body) if length is None else length))
        self.end_headers()
        if length is None:
            self.wfile.write(body)
        else:
            shutil.copyfileobj(body, self.wfile)


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--root", required=True)
    p.add_argument("--port", type=int, required=True)
    p.add_argument("--user", default="")
    p.add_argument("--password", default="")
    p.add_argument("--certs", default=os.path.join(here, "certs"))
    a = p.parse_args()
    crt, key = make_certs(a.certs)
    server = ThreadingHTTPServer(("127.0.0.1", a.port), Handler)
    server.daemon_threads = True
    server.root = os.path.realpath(a.root)
    server.auth = "Basic " + base64.b64encode(("%s:%s" % (a.user, a.password)).encode("latin-1")).decode() if a.user else None
    server.tls = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
    server.tls.load_cert_chain(crt, key)
    print("serving %s on 127.0.0.1:%d (CA: %s)" % (server.root, a.port, os.path.join(a.certs, "ca.crt")), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
