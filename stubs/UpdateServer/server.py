#!/usr/bin/env python3
# Stand-in for the update servers that src/Module/FirmwareUpdate.cs asks: the support web page, the
# GitHub releases API and the release notes PDF. It is an HTTP proxy on 127.0.0.1 (the program
# reaches it through https_proxy) that forwards nothing: it answers CONNECT for those host names
# itself, speaks TLS with the certificate that start.sh signs with its local CA, and serves the
# plain data files of this folder, read again on every request. Other hosts are refused.
#   python3 server.py --cert server.pem --key server.key [--port 3128]
import argparse
import os
import socketserver
import ssl

DIR = os.path.dirname(os.path.abspath(__file__))
# (host, path) -> (data file, content type)
ROUTES = {
    ("www.elbelia.com", "/support/"): ("support.html", "text/html; charset=utf-8"),
    ("api.github.com", "/repos/ElbeliaReleases/prepDATA2/releases"): ("releases.json", "application/json; charset=utf-8"),
    ("raw.githubusercontent.com", "/ElbeliaReleases/prepDATA2/main/ReleaseNotes.pdf"): ("ReleaseNotes.pdf", "application/pdf"),
}
HOSTS = {host for host, _ in ROUTES}


def read_request(stream):
    """Reads a request line and its headers; returns the request line's words."""
    words = stream.readline().decode("latin-1").split()
    while stream.readline() not in (b"\r\n", b"\n", b""):
        pass
    return words


def reply(stream, status, body=b"", content_type="text/plain"):
    stream.write(f"HTTP/1.1 {status}\r\nContent-Type: {content_type}\r\nContent-Length: {len(body)}\r\n"
                 "Connection: close\r\n\r\n".encode() + body)
    stream.flush()


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        words = read_request(self.rfile)
        if len(words) < 2 or words[0] != "CONNECT":
            return reply(self.wfile, "405 Method Not Allowed")
        host, _, port = words[1].rpartition(":")
        if host not in HOSTS or port != "443":
            return reply(self.wfile, "403 Forbidden")
        self.wfile.write(b"HTTP/1.1 200 Connection established\r\n\r\n")
        self.wfile.flush()
        with self.server.tls.wrap_socket(self.connection, server_side=True) as tls, tls.makefile("rwb") as stream:
            words = read_request(stream)
            route = ROUTES.get((host, words[1] if len(words) > 1 else ""))
            if route is None:
                return reply(stream, "404 Not Found")
            with open(os.path.join(DIR, route[0]), "rb") as f:
                reply(stream, "200 OK", f.read(), route[1])
            print(host, words[1], "->", route[0], flush=True)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=3128)
    parser.add_argument("--cert", required=True)
    parser.add_argument("--key", required=True)
    args = parser.parse_args()
    with Server(("127.0.0.1", args.port), Handler) as server:
        server.tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        server.tls.load_cert_chain(args.cert, args.key)
        print(f"update servers on proxy 127.0.0.1:{args.port}", flush=True)
        server.serve_forever()
