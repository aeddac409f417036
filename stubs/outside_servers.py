"""Stand-in for two outside servers the site calls (they cannot be reached here), on 127.0.0.1:
- WeChat's access-token API: GET /cgi-bin/token?grant_type=client_credential&appid=..&secret=..
  answers {"access_token":..,"expires_in":7200} for the appid/secret given at start, else {"errcode":..,"errmsg":..};
- Baidu's coordinate conversion: GET /geoconv/v1/?coords=lng,lat&from=1&to=5&ak=..
  answers {"status":0,"result":[{"x":lng,"y":lat}]}, the WGS-84 point converted to BD-09 (through GCJ-02).
Usage: python3 outside_servers.py PORT APPID SECRET
"""
import hashlib
import json
import math
import sys
import time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

PORT, APPID, SECRET = int(sys.argv[1]), sys.argv[2], sys.argv[3]
A, EE = 6378245.0, 0.00669342162296594323  # Krasovsky 1940 ellipsoid: semi-major axis, eccentricity squared


def waves(x, y, a, b, c):
    s = lambda k, v: math.sin(k * v * math.pi)
    return (20 * s(6, x) + 20 * s(2, x) + 20 * s(1, y) + 40 * s(1 / 3, y) + a * s(1 / 12, y) + b * s(1 / 30, y)) * 2 / 3 + c


def wgs_to_gcj(lng, lat):
    if not (72.004 <= lng <= 137.8347 and 0.8293 <= lat <= 55.8271):
        return lng, lat  # outside China no offset
    x, y = lng - 105, lat - 35
    r = math.sqrt(abs(x))
    dlat = waves(x, y, 160, 320, -100 + 2 * x + 3 * y + 0.2 * y * y + 0.1 * x * y + 0.2 * r)
    dlng = waves(x, x, 150, 300, 300 + x + 2 * y + 0.1 * x * x + 0.1 * x * y + 0.1 * r)
    rad = math.radians(lat)
    m = 1 - EE * math.sin(rad) ** 2
    dlat = dlat * 180 / (A * (1 - EE) / (m * math.sqrt(m)) * math.pi)
    dlng = dlng * 180 / (A / math.sqrt(m) * math.cos(rad) * math.pi)
    return lng + dlng, lat + dlat


def gcj_to_bd(lng, lat):
    k = math.pi * 3000 / 180
    z = math.hypot(lng, lat) + 0.00002 * math.sin(lat * k)
    t = math.atan2(lat, lng) + 0.000003 * math.cos(lng * k)
    return z * math.cos(t) + 0.0065, z * math.sin(t) + 0.006


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        if url.path == "/cgi-bin/token":
            if q.get("grant_type") != "client_credential":
                body = {"errcode": 40002, "errmsg": "invalid grant_type"}
            elif q.get("appid") != APPID:
                body = {"errcode": 40013, "errmsg": "invalid appid"}
            elif q.get("secret") != SECRET:
                body = {"errcode": 40001, "errmsg": "invalid credential, access_token is invalid or not latest"}
            else:
                token = hashlib.sha1(("%s:%s:%f" % (APPID, SECRET, time.time())).encode()).hexdigest()
                body = {"access_token": token, "expires_in": 7200}
        elif url.path.rstrip("/") == "/geoconv/v1":
            try:
                if not q.get("ak"):
                    body = {"status": 101, "message": "AK参数不存在"}
                elif (q.get("from", "1"), q.get("to", "5")) != ("1", "5"):
                    body = {"status": 21, "message": "from or to not supported"}
                else:
                    points = [gcj_to_bd(*wgs_to_gcj(*map(float, c.split(",")))) for c in q["coords"].split(";")]
                    body = {"status": 0, "result": [{"x": x, "y": y} for x, y in points]}
            except (KeyError, ValueError, TypeError):
                body = {"status": 24, "message": "coords format error"}
        else:
            self.send_error(404)
            return
        data = json.dumps(body, ensure_ascii=False).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
