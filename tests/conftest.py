"""Shared fixtures: the started site (SITE), a signed-in admin session, the site's SQLite database (WWW)."""
import html
import os
import re
import sqlite3
from urllib.parse import urljoin

import pytest
import requests

SITE = os.environ.get("SITE", "http://127.0.0.1:8090")
WWW = os.environ.get("WWW", os.path.join(os.path.dirname(__file__), "..", "build", "www"))


def login(name="admin", password="admin", **cookies):
    """Signs in; cookies, if given, then overwrite the ones the site set (as a client may edit them)."""
    s = requests.Session()
    s.post(SITE + "/cms_login/login.aspx", data={"name": name, "password": password}, allow_redirects=False)
    for k, v in cookies.items():
        s.cookies.set(k, v, domain="127.0.0.1")
    return s


def postback(session, path, fields, button):
    """Posts a Web Forms page back: its hidden state fields, the given fields and the clicked button."""
    page = session.get(SITE + path).text
    data = dict(re.findall(r'<input type="hidden" name="(__\w+)" id="\w+" value="([^"]*)"', page))
    data.update(fields)
    data[button] = "x"
    return session.post(SITE + path, data=data)


def submit(session, path, has="", **fields):
    """Posts the first form of a page (the first one holding `has`) as a browser does: its own inputs and
    textareas, buttons and boxes left out, changed by fields."""
    url = urljoin(SITE + "/", path)
    form = next(f for f in session.get(url).text.split("<form")[1:] if has in f)
    data = {}
    for tag in re.findall(r"<input[^>]*>", form):
        a = dict(re.findall(r'(\w+)="([^"]*)"', tag))
        if "name" in a and a.get("type") not in ("submit", "checkbox", "radio"):
            data[a["name"]] = html.unescape(a.get("value", ""))
    data.update((k, html.unescape(v)) for k, v in re.findall(r'<textarea name="(\w+)"[^>]*>([^<]*)<', form))
    data.update(fields)
    return session.post(urljoin(url, html.unescape(re.search(r'action="([^"]*)"', form).group(1))), data=data)


def db(sql, args=()):
    con = sqlite3.connect(os.path.join(WWW, "App_Data", "cms.db"))
    try:
        rows = con.execute(sql, args).fetchall()
        con.commit()
        return rows
    finally:
        con.close()


@pytest.fixture
def admin():
    return login()
