#!/usr/bin/env python3
"""Stands in for the vendor's web hosts (downloads.example, www.dropbox.com, ...): a small HTTP server on 127.0.0.1.

Usage:  python3 stubs/webserver/server.py [PORT] [ROOT] [RECEIVE]
        (or env WEBSERVER_PORT, default 8000, 0 picks a free port; WEBSERVER_ROOT, default ./www;
         WEBSERVER_RECEIVE, default ./received). It prints `Serving http://127.0.0.1:<port>` once it listens.
GET/HEAD serve files from ROOT by path, the query ignored, with Content-Length, e.g. ROOT/ixvatixGenerator.html,
ROOT/files/ixvatixConverter/2025-04-pfm.zip, ROOT/scl/fi/FILE_ID_PLACEHOLDER/2025-04-pfm.zip (whoever runs it puts them there).
POST/PUT write the request body to RECEIVE/<nnnn>-<METHOD><path with / as _>.body and its headers beside it (.headers);
a url-encoded form also gets one decoded file per field beside it (.<field>.txt, e.g. the gallery submission's .body.txt).
Point the app at it with PLAYER_HOSTS="downloads.example=http://127.0.0.1:<port>,www.dropbox.com=http://127.0.0.1:<port>,
gallery-vendor.example=http://127.0.0.1:<port>" (the last is where a gallery submission is posted).
"""
import functools, http.server, os, sys, threading, urllib.parse

args = sys.argv[1:] + [None] * 3
port = int(args[0] or os.environ.get("WEBSERVER_PORT", "8000"))
root = os.path.abspath(args[1] or os.environ.get("WEBSERVER_ROOT", "www"))
receive = os.path.abspath(args[2] or os.environ.get("WEBSERVER_RECEIVE", "received"))
counter = [0]
lock = threading.Lock()


class Handler(http.server.SimpleHTTPRequestHandler):
    def read_body(self):
        if self.headers.get("Transfer-Encoding", "").lower() == "chunked":
            body = b""
            while True:
                size = int(self.rfile.readline().split(b";")[0].strip(), 16)
                if size == 0:
                    while self.rfile.readline() not in (b"\r\n", b"\n", b""):
                        pass
                    return body
                body += self.rfile.read(size)
                self.rfile.readline()
        return self.rfile.read(int(self.headers.get("Content-Length", "0")))

    def do_POST(self):
        body = self.read_body()
        with lock:
            counter[0] += 1
            os.makedirs(receive, exist_ok=True)
            name = os.path.join(receive, "%04d-%s%s" % (counter[0], self.command, self.path.split("?")[0].replace("/", "_")))
        with open(name + ".body", "wb") as f:
            f.write(body)
        with open(name + ".headers", "w") as f:
            f.write("%s %s\n%s" % (self.command, self.path, self.headers))
        if self.headers.get("Content-Type", "").startswith("application/x-www-form-urlencoded"):
            for field, value in urllib.parse.parse_qsl(body.decode("utf-8"), keep_blank_values=True):
                with open("%s.%s.txt" % (name, field), "w", encoding="utf-8") as f:
                    f.write(value)
        self.send_response(200)
        self.send_header("Content-Length", "2")
        self.end_headers()
        self.wfile.write(b"OK")

    do_PUT = do_POST


server = http.server.ThreadingHTTPServer(("127.0.0.1", port), functools.partial(Handler, directory=root))
print("Serving http://127.0.0.1:%d" % server.server_address[1], flush=True)
server.serve_forever()
