#!/usr/bin/env python3
"""Stand-in for the sensor: not the device, a plain replacement so the program can run.

It answers the frames of ../shared/PROTOCOL.md from its own state, on a pseudo-terminal
linked at --serial (default /dev/ttyUSB0) and on TCP 127.0.0.1 --tcp-port (default 5001).
Reads return the state, writes change it; a frame with a bad CRC or for another address
gets no answer. It writes its power-on banner "startup" on the serial line when it starts
and on SIGUSR1 (a power cycle; the settings stay).
"""
import argparse, os, select, signal, socket, socketserver, threading, time, tty

BANNER = b"startup"
BLOCKS = (0x0220, 0x0240, 0x0260, 0x0280)


def crc16(data):
    crc = 0xFFFF
    for b in data:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return bytes([crc & 0xFF, crc >> 8])


def frame(*parts):
    data = b"".join(p if isinstance(p, bytes) else bytes([p]) for p in parts)
    return data + crc16(data)


def be(value, size):
    return (value & ((1 << 8 * size) - 1)).to_bytes(size, "big")


def signed(data):
    return int.from_bytes(data, "big", signed=True)


class Sensor:
    def __init__(self, opts):
        self.lock = threading.Lock()
        self.address = opts.address
        self.time = opts.time
        self.k, self.b, self.millivolts = opts.k, opts.b, opts.voltage
        self.values = {int(r): int(v) for r, v in (x.split("=") for x in opts.value)}
        functions = opts.functions.split(",") if opts.functions else self.values
        bitmap = bytearray(10)
        for n in map(int, functions):
            bitmap[9 - n // 8] |= 1 << n % 8
        # blocks of bytes read with 03 and written with 70, by start register
        self.memory = {0x0200: bytes(bitmap), 0x020A: bytes.fromhex(opts.id)}
        for start in BLOCKS:
            self.memory[start] = bytes(26)
        for x in opts.block:
            n, data = x.split("=")
            self.memory[BLOCKS[int(n)]] = bytes.fromhex(data)

    def answer(self, req):
        """The reply to one request frame, or None for silence."""
        if len(req) < 8 or crc16(req[:-2]) != req[-2:]:
            return None
        with self.lock:
            return self.command(req[0], req[1], int.from_bytes(req[2:4], "big"), req[4:-2])

    def command(self, to, fc, reg, body):
        if fc == 3 and reg in (0x0F, 0x10) and to in (0xFF, self.address):
            return frame(to, 3, 1, self.address if reg == 0x0F else self.time & 0xFF)
        if to != self.address:
            return None
        count = int.from_bytes(body[0:2], "big")
        if fc == 3:
            data = self.memory.get(reg)
            data = data[:2 * count] if data is not None else be(self.values.get(reg, 0), 2 * count)
            return frame(to, 3, len(data), data)
        if fc == 6 and reg == 0x0F:
            self.address = body[1]
            return frame(to, 6, be(reg, 2), body)
        if fc == 6 and reg == 0x10:
            self.time = int.from_bytes(body, "big")
            return frame(to, 6, be(reg, 2), body)
        if fc == 0x70 and reg in self.memory and reg != 0x020A:
            self.memory[reg] = body[3:3 + body[2]]
            return frame(to, 0x70, be(reg, 2), body[0:2])
        if fc == 0xCF and reg == 1:
            return frame(to, 0xCF, be(reg, 2), body)
        if fc == 0xCF and reg == 2:
            return b"config out"
        if fc == 0xCF and reg == 3:
            return frame(to, 0xCF, 2, be(self.millivolts, 2))
        if fc == 0xCF and reg == 4:
            return frame(to, 0xCF, 8, be(self.k, 4), be(self.b, 4))
        if fc == 0xCE and reg == 4:
            self.k, self.b = signed(body[3:7]), signed(body[7:11])
            return frame(to, 0xCE, be(reg, 2), body[0:2])
        return None


def frame_length(buf):
    """Bytes in the request frame that starts buf (its length byte is at index 6 for 70 and CE)."""
    if len(buf) >= 7 and buf[1] in (0x70, 0xCE):
        return 9 + buf[6]
    return 8


def serve_serial(sensor, path):
    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(path):
        os.remove(path)
    os.symlink(os.ttyname(slave), path)
    os.close(slave)
    line = select.poll()
    line.register(master, select.POLLIN)

    def power_on(*_):
        probe = select.poll()
        probe.register(master, select.POLLIN)
        if not any(ev & select.POLLHUP for _, ev in probe.poll(0)):
            os.write(master, BANNER)  # only a port that is open hears it
    power_on()
    signal.signal(signal.SIGUSR1, power_on)
    print("ready", flush=True)
    buf, last = b"", 0.0
    while True:
        events = line.poll(1000)
        if not events or events[0][1] & select.POLLIN == 0:
            time.sleep(0.05)  # no port open on the line
            continue
        try:
            data = os.read(master, 1024)
        except OSError:
            continue
        if time.time() - last > 0.3:
            buf = b""  # a gap on the line ends what came before
        buf, last = buf + data, time.time()
        while len(buf) >= frame_length(buf):
            n = frame_length(buf)
            reply = sensor.answer(buf[:n])
            buf = buf[n:] if reply is not None else b""
            if reply:
                os.write(master, reply)


def is_text(data):
    try:
        return all(c.isprintable() or c in "\r\n\t" for c in data.decode())
    except UnicodeDecodeError:
        return False


class TcpHandler(socketserver.BaseRequestHandler):
    def handle(self):
        self.request.settimeout(2)
        try:
            data = self.request.recv(1024)
        except socket.timeout:
            return
        reply = self.server.sensor.answer(data)
        if reply is None and is_text(data):
            reply = data  # text that is not a frame comes back as it came
        if reply:
            self.request.sendall(reply)
        else:
            self.request.settimeout(None)
            self.request.recv(1)  # a silent sensor: the converter keeps the connection open until the client closes it


def main():
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--serial", default=os.environ.get("SENSOR_SERIAL", "/dev/ttyUSB0"))
    p.add_argument("--tcp-port", type=int, default=int(os.environ.get("SENSOR_TCP_PORT", 5001)))
    p.add_argument("--address", type=int, default=1)
    p.add_argument("--time", type=int, default=10, help="sampling time")
    p.add_argument("--functions", help="enabled function numbers, e.g. 1,2,4 (default: those given --value)")
    p.add_argument("--id", default="534D0000000000000001ABCD", help="device ID, 12 bytes in hex")
    p.add_argument("--block", action="append", default=[], help="N=HEX: parameter block N (0..3), 26 bytes")
    p.add_argument("--k", type=int, default=1000, help="calibration k")
    p.add_argument("--b", type=int, default=0, help="calibration b")
    p.add_argument("--voltage", type=int, default=12000, help="supply voltage in millivolts")
    p.add_argument("--value", action="append", default=[], help="REG=RAW: raw value of a function register")
    opts = p.parse_args()
    sensor = Sensor(opts)
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer(("127.0.0.1", opts.tcp_port), TcpHandler)
    server.sensor = sensor
    threading.Thread(target=server.serve_forever, daemon=True).start()

    def stop(*_):
        os.remove(opts.serial)
        os._exit(0)
    signal.signal(signal.SIGTERM, stop)
    serve_serial(sensor, opts.serial)


if __name__ == "__main__":
    main()
