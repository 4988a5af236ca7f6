#!/usr/bin/env python3
"""Runs each job of the built Launcher.exe and GameStart.exe as a user does, on the X display in
DISPLAY, and reads what shows on screen: Mono names each control's X window after its text.
Run from the repository after the build, as the README says."""
import os, shutil, signal, subprocess, tempfile, time

CLIENT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "client")
TITLE = "NOVA REALM — Season 6"
folders = []


def windows():
    ids = subprocess.run(["xdotool", "search", "--name", "."],
                         capture_output=True, text=True).stdout.split()
    return [(w, subprocess.run(["xdotool", "getwindowname", w], capture_output=True,
                               text=True).stdout.rstrip("\n")) for w in ids]


def wait_for(name, count=1, seconds=30):
    end = time.time() + seconds
    while time.time() < end:
        found = [w for w, n in windows() if n == name]
        if len(found) >= count:
            return found[0]
        time.sleep(0.3)
    raise AssertionError("%d window(s) named %r not shown" % (count, name))


def start(exe, *beside):
    """Copies exe and the files beside it into a new folder and starts it there, as a user does."""
    folder = tempfile.mkdtemp()
    folders.append(folder)
    for name in (exe,) + beside:
        shutil.copy(os.path.join(CLIENT, name), folder)
    subprocess.Popen(["mono", os.path.join(folder, exe)], cwd="/")
    return folder


def processes(folder, exe):
    """Ids of the live processes running exe from folder."""
    path = os.path.join(folder, exe).encode()
    pids = []
    for pid in filter(str.isdigit, os.listdir("/proc")):
        try:
            if path in open("/proc/%s/cmdline" % pid, "rb").read().split(b"\0"):
                pids.append(int(pid))
        except OSError:
            pass
    return pids


def click(window):
    subprocess.run(["xdotool", "mousemove", "--window", window, "20", "20", "click", "1"],
                   check=True)


def test_launcher_opens_ready_in_client_folder():
    start("Launcher.exe", "GameStart.exe")
    wait_for(TITLE)
    wait_for("Готов к запуску. Автообновление пока не подключено.")


def test_launcher_alone_asks_for_client_folder():
    start("Launcher.exe")
    wait_for("Поместите Launcher.exe в папку клиента рядом с GameStart.exe.")


def test_play_starts_gamestart_once_until_reenabled():
    folder = start("Launcher.exe", "GameStart.exe")
    play = wait_for("ИГРАТЬ")
    click(play)
    clicked = time.time()
    wait_for("Команда запуска отправлена. Дождитесь окна игры.")
    wait_for("Game startup")
    first = processes(folder, "GameStart.exe")
    assert len(first) == 1, first
    assert os.readlink("/proc/%d/cwd" % first[0]) == folder
    click(play)
    time.sleep(1)
    assert processes(folder, "GameStart.exe") == first, "started while disabled"
    time.sleep(max(0, clicked + 9 - time.time()))
    click(play)
    wait_for("Game startup", count=2)


def test_play_without_gamestart_shows_info_box():
    start("Launcher.exe")
    click(wait_for("ИГРАТЬ"))
    wait_for(TITLE, count=2)


def test_gamestart_without_premium_shows_error_box():
    start("GameStart.exe")
    wait_for("Game startup")


def end_started():
    for folder in folders:
        for pid in processes(folder, "Launcher.exe") + processes(folder, "GameStart.exe"):
            os.kill(pid, signal.SIGKILL)
        shutil.rmtree(folder)
    del folders[:]
    end = time.time() + 10
    while windows() and time.time() < end:
        time.sleep(0.2)


passed = failed = 0
for name, test in [(n, f) for n, f in list(globals().items()) if n.startswith("test_")]:
    try:
        test()
        passed += 1
        print("PASS", name)
    except Exception as error:
        failed += 1
        print("FAIL", name, "-", error)
    finally:
        end_started()
print("%d passed, %d failed" % (passed, failed))
raise SystemExit(1 if failed else 0)
