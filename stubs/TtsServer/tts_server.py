#!/usr/bin/env python3
"""Stand-in for the online text-to-speech services, which can't be reached here.

An HTTP server on 127.0.0.1 that the program reaches through the standard http_proxy setting, so
no address in the program changes. Each request's text and language are read from that service's
own query names and really spoken into an MP3 with espeak-ng and lame. The Linguatec service
answers with the address of the MP3, which the program then downloads.

    python3 tts_server.py PORT
"""
import hashlib
import os
import subprocess
import sys
import tempfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

# path: (text name, language name)
SERVICES = {
    "/translate_tts": ("q", "tl"),
    "/fanyivoice": ("word", "le"),
    "/text2audio": ("text", "lan"),
    "/Server/vrwebpremium2.pl": ("srctext", "lang"),
}
# the services' language codes to espeak-ng voices
VOICES = {
    "zh": "cmn", "zh-cn": "cmn", "en": "en", "eng": "en", "en-us": "en-us", "ja": "ja", "jp": "ja",
    "jap": "ja", "ja-jp": "ja", "ko": "ko", "ko-kr": "ko", "de": "de", "ru": "ru", "pt": "pt",
    "ar": "ar", "es": "es", "fr": "fr",
}
CLIPS = tempfile.mkdtemp(prefix="tts-clips-")


def speak(text, voice):
    wav = subprocess.run(["espeak-ng", "-v", voice, "--stdout", text], capture_output=True, check=True).stdout
    return subprocess.run(["lame", "--quiet", "-", "-"], input=wav, capture_output=True, check=True).stdout


class Handler(BaseHTTPRequestHandler):
    def send(self, code, body, kind):
        self.send_response(code)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        url = urlsplit(self.path)
        if url.path.startswith("/clips/"):
            name = os.path.join(CLIPS, os.path.basename(url.path))
            if os.path.isfile(name):
                with open(name, "rb") as f:
                    return self.send(200, f.read(), "audio/mpeg")
            return self.send(404, b"no such clip", "text/plain")
        query = parse_qs(url.query)
        names = SERVICES.get(url.path)
        if not names or names[0] not in query or query.get(names[1], [""])[0].lower() not in VOICES:
            return self.send(404, b"unknown service or language", "text/plain")
        mp3 = speak(query[names[0]][0], VOICES[query[names[1]][0].lower()])
        if url.path != "/Server/vrwebpremium2.pl":
            return self.send(200, mp3, "audio/mpeg")
        name = hashlib.md5(mp3).hexdigest() + ".mp3"
        with open(os.path.join(CLIPS, name), "wb") as f:
            f.write(mp3)
        host = url.netloc or self.headers.get("Host")
        self.send(200, ("http://%s/clips/%s" % (host, name)).encode(), "text/plain")


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
