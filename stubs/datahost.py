#!/usr/bin/env python3
# Stand-in for the file host files.pizza-data.example, which can't be reached here.
# Usage: python3 stubs/datahost.py PORT FOLDER
# Listens on 127.0.0.1:PORT; the program reaches it through http_proxy=http://127.0.0.1:PORT.
# A GET serves the file in FOLDER named by the last part of the URL's path, or answers 404.
import os, sys
from http.server import HTTPServer, BaseHTTPRequestHandler
from urllib.parse import urlsplit

FOLDER = sys.argv[2]

class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        name = os.path.basename(urlsplit(self.path).path)
        path = os.path.join(FOLDER, name)
        if not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            data = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
