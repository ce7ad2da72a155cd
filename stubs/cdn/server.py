# A stand-in for the game's CDN: serves the files of this folder on a loopback port, found by the
# last part of the request path ("/Unity5_6/.../Level%206.unity3d" -> "Level 6.unity3d"), and
# answers the reachability request (GeneralSettings.testURL, path "/") with 200.
# Start: python3 stubs/cdn/server.py [port]   (port also from env CDN_PORT; default 8765)
# Point the game at it with UNITY_WEB_ROOT=http://127.0.0.1:<port>.
import os
import signal
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit

FOLDER = os.path.dirname(os.path.abspath(__file__))


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        self.answer(True)

    def do_HEAD(self):
        self.answer(False)

    def answer(self, with_body):
        path = urlsplit(self.path).path
        name = unquote(path).rsplit("/", 1)[-1]
        file = os.path.join(FOLDER, name)
        if path == "/":
            body = b""
        elif name and name != os.path.basename(__file__) and os.path.isfile(file):
            with open(file, "rb") as stream:
                body = stream.read()
        else:
            self.send_error(404)
            return
        self.send_response(200)
        self.send_header("Content-Type", "application/octet-stream")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if with_body:
            self.wfile.write(body)

    def log_message(self, format, *args):
        pass


def main():
    port = int(sys.argv[1] if len(sys.argv) > 1 else os.environ.get("CDN_PORT", "8765"))
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    server.daemon_threads = True
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    print("CDN stand-in on http://127.0.0.1:%d, pid %d" % (port, os.getpid()), flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    finally:
        server.server_close()


if __name__ == "__main__":
    main()
