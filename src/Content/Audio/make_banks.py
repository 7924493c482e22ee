#!/usr/bin/env python3
"""Writes the placeholder XACT banks the game opens at run time: AudioProject.xgs, Sound Bank.xsb
and five wave banks. Every cue the code plays is a sound over a short silent 16-bit wave (the songs loop),
and Volume and LevelProgress are declared as public cue-instance variables. The layout is the one
MonoGame's AudioEngine, SoundBank and WaveBank read. Run it from this folder."""
import struct

RATE = 22050

# wave bank file -> (bank name, [(cue, seconds of silence)])
BANKS = [
    ("Wave Bank.xwb", "Wave Bank", [("ChangeSelection", 0.1), ("Select", 0.1), ("Back", 0.1),
                                    ("hiHat", 0.1), ("Bell", 0.1), ("GameTrack2Trim", 1.0)]),
    ("NewGuitarBack.xwb", "NewGuitarBack", [("newGuitarBack", 1.0)]),
    ("HipHop2.xwb", "HipHop2", [("HipHop2", 1.0)]),
    ("Acustic1.xwb", "Acustic1", [("Acustic1", 1.0)]),
    ("Acustic2.xwb", "Acustic2", [("Acustic2", 1.0)]),
]
MUSIC = {"GameTrack2Trim", "newGuitarBack", "HipHop2", "Acustic1", "Acustic2"}
CATEGORIES = ["Global", "Default", "Music"]
CUE_VARIABLES = [("Volume", 100.0, 0.0, 100.0), ("LevelProgress", 0.0, 0.0, 100.0)]
UNITY_VOLUME = 0xB4  # 0 dB


def name64(name):
    return name.encode("ascii").ljust(64, b"\0")


def wave_bank(bank_name, waves):
    data = b"".join(b"\0" * (int(RATE * seconds) * 2) for _, seconds in waves)
    # PCM, 1 channel, RATE, block align 2, 16 bits
    wave_format = 0 | (1 << 2) | (RATE << 5) | (2 << 23) | (1 << 31)
    header_size = 4 + 4 + 4 + 5 * 8
    bank_data = struct.pack("<ii", 0, len(waves)) + name64(bank_name) + struct.pack("<iiiii", 24, 0, 4, 0, 0)
    metadata, offset = b"", 0
    for _, seconds in waves:
        length = int(RATE * seconds) * 2
        metadata += struct.pack("<iIiiii", 0, wave_format & 0xFFFFFFFF, offset, length, 0, 0)
        offset += length
    bank_offset = header_size
    metadata_offset = bank_offset + len(bank_data)
    play_offset = metadata_offset + len(metadata)
    segments = [(bank_offset, len(bank_data)), (metadata_offset, len(metadata)), (0, 0), (0, 0), (play_offset, len(data))]
    header = b"WBND" + struct.pack("<ii", 46, 44) + b"".join(struct.pack("<ii", o, l) for o, l in segments)
    return header + bank_data + metadata + data


def settings():
    header_size = 4 + 2 + 2 + 2 + 4 + 4 + 1 + 7 * 2 + 11 * 4
    cats = b"".join(struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0, UNITY_VOLUME, 0x02) for _ in CATEGORIES)
    # flags: public (0x1), cue instance (0x4)
    variables = b"".join(struct.pack("<Bfff", 0x05, init, low, high) for _, init, low, high in CUE_VARIABLES)
    cat_names = b"".join(n.encode("ascii") + b"\0" for n in CATEGORIES)
    var_names = b"".join(v[0].encode("ascii") + b"\0" for v in CUE_VARIABLES)
    cats_offset = header_size
    vars_offset = cats_offset + len(cats)
    cat_names_offset = vars_offset + len(variables)
    var_names_offset = cat_names_offset + len(cat_names)
    header = struct.pack("<IHHHIIB", 0x46534758, 0, 42, 0, 0, 0, 1)
    header += struct.pack("<HHHHHHH", len(CATEGORIES), len(CUE_VARIABLES), 0, 0, 0, 0, 0)
    header += struct.pack("<IIIIIIIIIII", cats_offset, vars_offset, 0, 0, 0, 0, cat_names_offset, var_names_offset, 0, 0, 0)
    return header + cats + variables + cat_names + var_names


def sound(cue, bank, track, clip_offset):
    """A simple sound plays its wave once; a music sound is one clip whose wave loops for ever."""
    category = CATEGORIES.index("Music" if cue in MUSIC else "Default")
    if cue not in MUSIC:
        return struct.pack("<BHBhBHHB", 0, category, UNITY_VOLUME, 0, 0, 0, track, bank), b""
    record = struct.pack("<BHBhBHB", 0x01, category, UNITY_VOLUME, 0, 0, 0, 1)
    record += struct.pack("<BIHH", UNITY_VOLUME, clip_offset, 0, 0)
    # one play-wave event (id 1) at time 0, loop count 255 = for ever
    clip = struct.pack("<BIHBBHBBHH", 1, 1, 0, 0, 0, track, bank, 255, 0, 0)
    return record, clip


def sound_bank():
    cues = [(cue, bank, track) for bank, (_, _, waves) in enumerate(BANKS) for track, (cue, _) in enumerate(waves)]
    header_size = 4 + 2 + 2 + 2 + 4 + 4 + 1 + 2 + 2 + 2 + 2 + 1 + 2 + 2 + 2 + 10 * 4
    bank_names = b"".join(name64(bank_name) for _, bank_name, _ in BANKS)
    cue_names = b"".join(cue.encode("ascii") + b"\0" for cue, _, _ in cues)
    bank_names_offset = header_size
    cue_names_offset = bank_names_offset + len(bank_names)
    simple_offset = cue_names_offset + len(cue_names)
    sounds_offset = simple_offset + 5 * len(cues)
    sounds_size = sum(len(sound(cue, bank, track, 0)[0]) for cue, bank, track in cues)
    simple, sounds, clips = b"", b"", b""
    for cue, bank, track in cues:
        simple += struct.pack("<BI", 0, sounds_offset + len(sounds))
        record, clip = sound(cue, bank, track, sounds_offset + sounds_size + len(clips))
        sounds += record
        clips += clip
    header = struct.pack("<IHHHIIB", 0x4B424453, 0, 43, 0, 0, 0, 1)
    header += struct.pack("<HHHHBHHH", len(cues), 0, 0, len(cues), len(BANKS), len(cues), len(cue_names), 0)
    header += struct.pack("<IIIIIIIIII", simple_offset, 0, cue_names_offset, 0, 0, 0, bank_names_offset, 0, 0, sounds_offset)
    return header + bank_names + cue_names + simple + sounds + clips


if __name__ == "__main__":
    with open("AudioProject.xgs", "wb") as f:
        f.write(settings())
    with open("Sound Bank.xsb", "wb") as f:
        f.write(sound_bank())
    for file_name, bank_name, waves in BANKS:
        with open(file_name, "wb") as f:
            f.write(wave_bank(bank_name, waves))
