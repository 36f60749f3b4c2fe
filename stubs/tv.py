#!/usr/bin/env python3
"""Stand-in for the TV on the RS-232C line (there is no TV here).

Holds the master side of a pseudo-terminal and links its other side to the path given on the
command line: set that path as the program's COM port. Each command is 4 letters and a
4-character parameter, then CR; it answers OK or ERR then CR, and a parameter '?' gets the
current value. It keeps power, volume (0-60), channel and the other commands' values as state,
and prints each command it gets.
"""
import os
import sys
import tty

path = sys.argv[1]
master, slave = os.openpty()
tty.setraw(slave)  # kept open, so the line stays up while the program closes and reopens it
if os.path.lexists(path):
    os.remove(path)
os.symlink(os.ttyname(slave), path)
print("TV stand-in on", path, flush=True)

state = {"POWR": 1, "VOLM": 20, "CHAN": 1, "MUTE": 2}


def answer(line):
    cmd, param = line[:4], line[4:].strip()
    if param == "?":
        return str(state[cmd]) if cmd in state else "ERR"
    if cmd != "POWR" and state["POWR"] == 0:
        return "ERR"
    if cmd in ("CHUP", "CHDW"):
        state["CHAN"] = (state["CHAN"] + (1 if cmd == "CHUP" else -1) - 1) % 12 + 1
        return "OK"
    if cmd == "MUTE" and param == "":
        state["MUTE"] = 3 - state["MUTE"]  # 1 on, 2 off
        return "OK"
    if len(cmd) < 4 or not param.lstrip("-").isdigit():
        return "OK" if len(cmd) == 4 and param == "" else "ERR"
    value = int(param)
    if (cmd == "POWR" and value not in (0, 1)) or (cmd == "VOLM" and not 0 <= value <= 60):
        return "ERR"
    state[cmd] = value
    return "OK"


buf = b""
while True:
    buf += os.read(master, 256)
    while b"\r" in buf:
        raw, buf = buf.split(b"\r", 1)
        line = raw.decode("ascii", "replace")
        reply = answer(line)
        print(repr(line), "->", reply, flush=True)
        os.write(master, reply.encode() + b"\r")
