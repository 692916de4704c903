#!/usr/bin/env python3
"""Stands in for the two serial devices of the weighing tool (src/Tools/WeighingTool/Source/Balance.cs,
PrepStation.cs and the older src/Module/prepSTATION/*): the balance and the rotary sample plate unit.

Each device is a pseudo-terminal pair; /dev/ttyUSB<n> links to its slave side, where the program
talks 9600 8N1 ASCII lines (it ends commands with "\\n" or "\\r\\n"; answers end with "\\r\\n").
A person or a test drives the device through a control port on 127.0.0.1 (one command a line,
one answer line back) or stdin:
  python3 devices.py balance --tty 0 --ctl 7001 [--model "ES 120A"]
  python3 devices.py rotary  --tty 1 --ctl 7002
  python3 devices.py send 7001 key print          (or: echo "key print" >/dev/tcp/127.0.0.1/7001)
"""
import argparse, datetime, os, select, selectors, signal, socket, sys, tty


class Device:
    def __init__(self, tty_no):
        self.master, slave = os.openpty()
        tty.setraw(slave)
        self.pts, self.link = os.ttyname(slave), f'/dev/ttyUSB{tty_no}'
        os.close(slave)                              # the program opens it; HUP tells it closed
        if os.path.islink(self.link):
            os.remove(self.link)
        os.symlink(self.pts, self.link)
        self.buffer, self.open = b'', False
        log(f'{type(self).__name__.lower()} on {self.link} -> {self.pts}')

    def port_open(self):
        """True while the program has the port open (the master reports no hang-up)."""
        poll = select.poll()
        poll.register(self.master, select.POLLIN)
        return not any(event & select.POLLHUP for _, event in poll.poll(0))

    def send(self, line):
        if not self.open:                            # like a cable to a closed port: lost
            return log(f'port closed, dropped: {line}')
        log(f'tx: {line}')
        os.write(self.master, (line + '\r\n').encode('ascii'))

    def receive(self):
        try:
            self.buffer += os.read(self.master, 1024)
        except OSError:                              # EIO: the program closed the port
            return
        while b'\n' in self.buffer:
            line, self.buffer = self.buffer.split(b'\n', 1)
            line = line.decode('ascii', 'replace').rstrip('\r')
            log(f'rx: {line}')
            try:
                known = self.command(line)
            except ValueError:
                known = False
            if not known:
                log(f'unknown command: {line}')

    def control(self, line):
        """Runs one control command and returns the answer line."""
        words = line.split()
        if not words:
            return ''
        handler = getattr(self, 'ctl_' + words[0].lower(), None)
        if handler is None:
            return 'error: unknown, try: ' + ' '.join(n[4:] for n in dir(self) if n.startswith('ctl_'))
        try:
            return handler(*words[1:]) or 'ok'
        except (TypeError, ValueError, KeyError) as ex:
            return f'error: {ex!r}'


def number(text):
    """Reads a number the program formatted in its culture ("99.5", "99,5", "NaN")."""
    return float(text.replace(',', '.'))


class Balance(Device):
    KEYS = {'ES': {'up': 3, 'down': 4, 'tare': 7}, 'PB': {'onoff': 5, 'up': 6, 'down': 9, 'tare': 7}}

    def __init__(self, tty_no, model, firmware, serial, adjusted):
        super().__init__(tty_no)
        self.model, self.firmware, self.serial = model, firmware, serial
        self.adjustments = [adjusted]                # calibration history, newest first
        self.load = self.tare = 0.0                  # grams on the pan, tare memory
        self.display = ''                            # '' shows the weight
        self.sendkey, self.power, self.check = False, True, None

    def command(self, line):
        cmd = line.upper()
        if line.startswith('@'):                     # @N clears the text, @<text> shows text
            self.display = '' if line == '@N' else line[1:]
        elif cmd in ('BID2', 'BID3', 'BID4'):
            self.send({'2': self.model, '3': self.firmware, '4': self.serial}[cmd[3]])
        elif cmd == 'CALINFO':
            self.send('CALIBRATION HISTORY')
            for i, when in enumerate(self.adjustments, 1):
                self.send(f'{i:3d}:  {when:%Y-%m-%d %H:%M}')
        elif cmd == 'FN':                            # reset: leaves menus, text, key reports, check
            self.display, self.sendkey, self.check = '', False, None
        elif cmd.startswith('SOUND') and cmd[5:].isdigit():
            log(f'beep {cmd[5:]}')
        elif cmd in ('SENDKEY0', 'SENDKEY1'):
            self.sendkey = cmd == 'SENDKEY1'
        elif cmd == 'SETCHECK0':
            self.check = None
        elif cmd.startswith('SETCHECK1 '):           # type(1=percent) link target lower upper
            kind, _, target, lower, upper = cmd.split()[1:]
            target, lower, upper = number(target), number(lower), number(upper)
            self.check = ((target * (1 - lower / 100), target * (1 + upper / 100)) if kind == '1'
                          else (lower, upper))
        elif cmd == 'T':
            self.tare = self.load
        elif cmd in ('ON', 'OFF'):
            self.power = cmd == 'ON'
        else:
            return False
        return True

    def print_weight(self):
        net = self.load - self.tare
        mark = ''
        if self.check:
            mark = '<' if net < self.check[0] else '>' if net > self.check[1] else ''
        self.send(f"{mark}{'-' if net < 0 else '+'}{abs(net):10.4f} g")

    def ctl_place(self, grams):
        """place <g>: the pan now carries this gross weight (0 = empty)."""
        self.load = number(grams)

    def ctl_add(self, grams):
        self.load += number(grams)

    def ctl_key(self, name):
        """key print|tare|up|down|onoff: a person presses a key on the balance."""
        name = name.lower()
        if not self.open:
            return 'error: port not open, nothing sent'
        if not self.power and name != 'onoff':
            return 'error: balance is off'
        if name == 'print':
            return self.print_weight()
        code = next((keys[name] for series, keys in self.KEYS.items() if series in self.model and name in keys),
                    None)                            # as Balance.Keys.GetKey maps codes back
        if name == 'tare':
            self.tare = self.load
        elif name == 'onoff':
            self.power = not self.power
        elif code is None:
            return f'error: no key {name} on a "{self.model}"; keys: print tare up down onoff'
        if self.sendkey and code is not None:
            self.send(f'KEY{code}')

    def ctl_adjust(self):
        """adjust: an adjustment now, listed first by CALINFO."""
        self.adjustments.insert(0, datetime.datetime.now())

    def ctl_status(self):
        return (f'load={self.load:.4f} tare={self.tare:.4f} net={self.load - self.tare:.4f} '
                f'display="{self.display}" sendkey={int(self.sendkey)} power={int(self.power)} '
                f'check={self.check}')


class Rotary(Device):
    COUNTS = 1024                                    # encoder counts a turn

    def __init__(self, tty_no, firmware):
        super().__init__(tty_no)
        self.firmware = firmware
        self.encoder = 0                             # raw encoder counts 0..1023
        self.red = self.green = 0                    # LED brightness 0..100
        self.flash = 0                               # data flash: zero offset in counts
        self.plate = '29'

    def command(self, line):
        cmd = line.upper().replace(' ', '')
        if cmd == 'ID1':
            self.send('Rotary Unit')
        elif cmd == 'ID2':
            self.send(self.firmware)
        elif cmd == 'ENC':
            self.send(str(self.encoder))
        elif cmd[:4] in ('LEDR', 'LEDG') and cmd[4:].isdigit():
            setattr(self, 'red' if cmd[3] == 'R' else 'green', min(100, int(cmd[4:])))
        elif cmd == 'DFR':                           # read the data flash
            self.send(str(self.flash))
        elif cmd.startswith('DFW') and cmd[3:].lstrip('-').isdigit():
            self.flash = int(cmd[3:])                # write it, answer what it now holds
            self.send(str(self.flash))
        else:
            return False
        return True

    def ctl_enc(self, counts):
        """enc <counts>: set the raw encoder reading."""
        self.encoder = int(counts) % self.COUNTS

    def ctl_plate(self, plate):
        """plate 12|19|29: the plate on the unit (used by turn and goto)."""
        if plate not in ('12', '19', '29'):
            raise ValueError('plate is 12, 19 or 29')
        self.plate = plate

    def ctl_turn(self, places):
        """turn <places>: a person turns the plate by whole or part places (+ = higher numbers)."""
        pitch = 360 / 13 if self.plate == '12' else 18
        self.encoder = round(self.encoder - number(places) * pitch * self.COUNTS / 360) % self.COUNTS

    def ctl_goto(self, position):
        """goto <position>: turn the plate so <position> (0 = R) is under the marker; the angle of a
        place is that of the older prepSTATION code, the zero offset in the data flash is added."""
        p = number(position)
        if self.plate == '12':
            angle = 6 + (13 - (p or 13)) * 27.69
        elif p > 19 and self.plate == '29':
            angle = 14 + (29 - p) * 36
        else:
            angle = 5 + (20 - (p or 20)) * 18
        self.encoder = round(angle * self.COUNTS / 360 + self.flash) % self.COUNTS

    def ctl_status(self):
        return (f'encoder={self.encoder} plate={self.plate} red={self.red} green={self.green} '
                f'flash={self.flash}')


def log(text):
    print(f'{datetime.datetime.now():%H:%M:%S.%f} {text}', flush=True)


def serve(device, ctl_port):
    sel = selectors.DefaultSelector()
    server = socket.create_server(('127.0.0.1', ctl_port))
    sel.register(server, selectors.EVENT_READ, 'server')
    try:
        sel.register(sys.stdin, selectors.EVENT_READ, 'stdin')
    except (PermissionError, ValueError):          # /dev/null or no stdin: control port only
        pass
    log(f'control on 127.0.0.1:{ctl_port}')
    clients = {}
    while True:
        if device.open != device.port_open():
            device.open = not device.open
            log('port opened' if device.open else 'port closed')
            if device.open:
                sel.register(device.master, selectors.EVENT_READ, 'device')
            else:
                sel.unregister(device.master)
                device.buffer = b''
        for key, _ in sel.select(None if device.open else 0.01):
            if key.data == 'device':
                device.receive()
            elif key.data == 'server':
                conn, _ = server.accept()
                clients[conn] = b''
                sel.register(conn, selectors.EVENT_READ, 'client')
            elif key.data == 'stdin':
                line = sys.stdin.readline()
                if not line:
                    sel.unregister(sys.stdin)
                elif line.strip():
                    print(device.control(line), flush=True)
            else:
                conn = key.fileobj
                data = conn.recv(1024)
                if not data:
                    sel.unregister(conn)
                    conn.close()
                    del clients[conn]
                    continue
                clients[conn] += data
                while b'\n' in clients[conn]:
                    line, clients[conn] = clients[conn].split(b'\n', 1)
                    line = line.decode('ascii', 'replace').strip()
                    log(f'control: {line}')
                    answer = device.control(line)
                    try:
                        conn.sendall((answer + '\n').encode('ascii', 'replace'))
                    except OSError:                  # the sender did not wait for the answer
                        pass


def main():
    ap = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    sub = ap.add_subparsers(dest='device', required=True)
    b = sub.add_parser('balance')
    b.add_argument('--model', default='ES 120A')
    b.add_argument('--firmware', default='2.10')
    b.add_argument('--serial', default='B123456789')
    b.add_argument('--adjusted', default='2024-01-15 08:30', help='date of the last adjustment')
    r = sub.add_parser('rotary')
    r.add_argument('--firmware', default='1.04')
    for p, tty_no, ctl in ((b, 0, 7001), (r, 1, 7002)):
        p.add_argument('--tty', type=int, default=tty_no, help='n of /dev/ttyUSB<n>')
        p.add_argument('--ctl', type=int, default=ctl, help='control port on 127.0.0.1')
    s = sub.add_parser('send', help='send one control command and print the answer')
    s.add_argument('ctl', type=int)
    s.add_argument('words', nargs='+')
    args = ap.parse_args()

    if args.device == 'send':
        with socket.create_connection(('127.0.0.1', args.ctl)) as conn:
            conn.sendall((' '.join(args.words) + '\n').encode('ascii'))
            print(conn.makefile().readline().rstrip('\n'))
        return
    if args.device == 'balance':
        device = Balance(args.tty, args.model, args.firmware, args.serial,
                         datetime.datetime.strptime(args.adjusted, '%Y-%m-%d %H:%M'))
    else:
        device = Rotary(args.tty, args.firmware)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    try:
        serve(device, args.ctl)
    finally:
        if os.path.islink(device.link) and os.readlink(device.link) == device.pts:
            os.remove(device.link)


if __name__ == '__main__':
    main()
