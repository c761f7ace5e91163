#!/usr/bin/env python3
"""make_xact.py: writes silent placeholder XACT files for MonoGame's AudioEngine/WaveBank/SoundBank.

MonoGame has no XACT builder, so this writes the three files GarveNo.Audio.Init opens
(Atomhex_audioProject.xgs, myWaveBank.xwb, mySoundBank.xsb) in the layouts that
MonoGame 3.8.3's readers (Audio/Xact/AudioEngine.cs, WaveBank.cs, SoundBank.cs,
XactSound.cs, XactClip.cs) read. All numbers are little-endian.

  Run:  python3 make_xact.py [output folder]     (default: this script's own folder)

What is in them:
  .xgs  categories Global/Default/Music; cue-instance variables Volume (0..1, default 1)
        and Pitch (-1..1, default 0, as SoundEffectInstance.Pitch) with RPC curves on
        volume and pitch, plus Distance and OrientationAngle, which Cue.Apply3D needs.
  .xwb  wave bank "myWaveBank" with one wave: 0.1 s of silence, 16-bit mono PCM 22050 Hz.
  .xsb  85 cues (81 effects, 4 music), each a one-clip sound that plays that wave once;
        the music cues Theme0..2 loop it forever (loop count 255), escapistLogoAudio once.
"""
import math, os, struct, sys

EFFECTS = """atom_attach atom_born atom_hit atomic_force_born laser_fry bigatom_hit bigatom_killed
 bm_born bm_eat_gem bm_hit bm_killed bm_polinate pod_born pod_hit pod_killed bonus_born bump
 chaser_born chaser_hit chaser_killed chaser_steal chaser_zap debris_hit divider_born divider_grow
 divider_hit exploder_born exploder_pop2 exploder_pop extra_life freeze_born freeze_killed freeze_em
 game_over gem_pickup get_ready hex_born hex_hit hex_killed high_score hub_change hub_hit
 hub_create_gem laser laser_warn le_born le_hit le_killed menu_change menu_click molecular
 multiplier_pickup orbiter_born orbiter_hit plasma player_can_shoot player_freeze player_hit
 pu_collect quark_hit quark_killed quark_lose_petal shield_warning shot_born shot_wall
 spinaker_born spinaker_explode spinaker_hit subatomic pulledin rainbow shield shootchangesplit
 shootchangetrip shootchangefast extraplayerborn achieve achieveall gwbonus tricatch torpedo""".split()
LOOPING_MUSIC = ["Theme0", "Theme1", "Theme2"]
ONCE_MUSIC = ["escapistLogoAudio"]
assert len(EFFECTS) == 81 and len(set(EFFECTS)) == 81

BANK_NAME = b"myWaveBank"           # the .xsb names the wave bank by this 64-byte name
RATE, SAMPLES = 22050, 2205         # 0.1 s
WAVE = bytes(SAMPLES * 2)           # 16-bit mono silence
ZERO_DB = 180                       # XACT's volume byte for 0 dB (MonoGame: 1.004)
LOOP_FOREVER = 255

def p(fmt, *v):
    return struct.pack("<" + fmt, *v)

def names(strs):                    # null-terminated ASCII strings, back to back
    return b"".join(s.encode("ascii") + b"\0" for s in strs)

# ---------------------------------------------------------------- .xgs (global settings)
CATEGORIES = [("Global", 0xFFFF, 0), ("Default", 0, 0), ("Music", 0, 1)]  # (name, parent, 1=music)
# (name, flags, init, min, max); flags: 1 public, 4 cue instance (not global), 8 reserved
VARIABLES = [("Volume", 5, 1.0, 0.0, 1.0), ("Pitch", 5, 0.0, -1.0, 1.0),
             ("Distance", 12, 0.0, 0.0, 3.4e38), ("OrientationAngle", 12, 0.0, 0.0, 180.0)]
# RPC curves: (variable index, parameter 0 volume / 1 pitch, [(x, y)]); points are linear.
# MonoGame reads a volume curve's y as dB*100 and a pitch curve's y as pitch*1000, so
# Volume 0..1 maps to 2000*log10(v) (sampled every 0.02; 0 -> -96 dB) and Pitch is linear.
VOLUME_POINTS = [(0.0, -9600.0)] + [(i / 50, 2000 * math.log10(i / 50)) for i in range(1, 51)]
CURVES = [(0, 0, VOLUME_POINTS), (1, 1, [(-1.0, -1000.0), (1.0, 1000.0)])]
XGS_HEADER = 77

def make_xgs():
    cats = b"".join(p("BHHBHBB", 255, 0, 0, 0, parent, ZERO_DB, 2 | music)  # no instance limit, public
                    for _, parent, music in CATEGORIES)
    variables = b"".join(p("Bfff", f, i, lo, hi) for _, f, i, lo, hi in VARIABLES)
    curve_offsets, curves = [], b""
    cats_off = XGS_HEADER
    vars_off = cats_off + len(cats)
    rpc_off = vars_off + len(variables)
    for var, param, pts in CURVES:
        curve_offsets.append(rpc_off + len(curves))   # sounds refer to a curve by its file offset
        curves += p("HBH", var, len(pts), param) + b"".join(p("ffB", x, y, 0) for x, y in pts)
    cat_names_off = rpc_off + len(curves)
    cat_names = names(c[0] for c in CATEGORIES)
    var_names_off = cat_names_off + len(cat_names)
    header = (b"XGSF" + p("HHHIIB", 46, 42, 0, 0, 0, 1)
              + p("HHHHHHH", len(CATEGORIES), len(VARIABLES), 0, 0, len(CURVES), 0, 0)
              + p("IIIIII", cats_off, vars_off, 0, 0, 0, 0)
              + p("IIIII", cat_names_off, var_names_off, rpc_off, 0, 0))
    assert len(header) == XGS_HEADER
    return header + cats + variables + curves + cat_names + names(v[0] for v in VARIABLES), curve_offsets

# ---------------------------------------------------------------- .xwb (wave bank)
def make_xwb():
    bank_data = p("II", 0, 1) + BANK_NAME.ljust(64, b"\0") + p("IIIIQ", 24, 0, 4, 0, 0)
    fmt = 0 | (1 << 2) | (RATE << 5) | (2 << 23) | (1 << 31)   # PCM, mono, rate, block align 2, 16-bit
    entry = p("IIIIII", SAMPLES << 4, fmt, 0, len(WAVE), 0, 0)  # duration, format, offset, length, loop
    data_off = 52 + len(bank_data) + len(entry)
    segments = [(52, len(bank_data)), (52 + len(bank_data), len(entry)), (0, 0), (0, 0),
                (data_off, len(WAVE))]     # bank data, entry metadata, seek tables, names, wave data
    header = b"WBND" + p("II", 46, 44) + b"".join(p("II", o, n) for o, n in segments)
    return header + bank_data + entry + WAVE

# ---------------------------------------------------------------- .xsb (sound bank)
XSB_HEADER = 74

def sound(category, loop_count, curve_offsets, at):
    """A complex sound (flags: 1 complex, 2 has RPC curves) with one clip of one Play Wave event."""
    rpc = p("HB", 3 + 4 * len(curve_offsets), len(curve_offsets)) + b"".join(p("I", o) for o in curve_offsets)
    head_len = 1 + 2 + 1 + 2 + 1 + 2 + 1 + len(rpc)
    clip_len = 9
    event_off = at + head_len + clip_len
    event = p("B", 1) + p("IH", 1, 0) + p("BBHBBHH", 0, 0, 0, 0, loop_count, 0, 0)  # type 1 at 0 ms: track 0, bank 0
    total = head_len + clip_len + len(event)
    head = p("BHBhBHB", 0x03, category, ZERO_DB, 0, 0, total, 1) + rpc
    clip = p("BIHH", ZERO_DB, event_off, 0, 0)
    return head + clip + event

def make_xsb(curve_offsets):
    cues = [(n, 1, 0) for n in EFFECTS] + [(n, 2, LOOP_FOREVER) for n in LOOPING_MUSIC] \
           + [(n, 2, 0) for n in ONCE_MUSIC]                      # (name, category, loop count)
    kinds = sorted({(c, l) for _, c, l in cues})
    cue_names = names(n for n, _, _ in cues)
    bank_names_off = XSB_HEADER
    cue_names_off = bank_names_off + 64
    cues_off = cue_names_off + len(cue_names)
    sounds_off = cues_off + 5 * len(cues)
    sounds, sound_at = b"", {}
    for kind in kinds:                                             # one sound per kind, shared by cues
        sound_at[kind] = sounds_off + len(sounds)
        sounds += sound(kind[0], kind[1], curve_offsets, sound_at[kind])
    simple_cues = b"".join(p("BI", 0, sound_at[(c, l)]) for _, c, l in cues)
    header = (b"SDBK" + p("HHHIIB", 46, 43, 0, 0, 0, 1)
              + p("HHHH", len(cues), 0, 0, len(cues)) + p("B", 1)    # simple, complex, ?, total; banks
              + p("HHH", len(kinds), len(cue_names), 0)               # sounds, cue name table length
              + p("IIII", cues_off, 0, cue_names_off, 0)            # simple cues, complex cues, names, ?
              + p("IIIIII", 0, 0, bank_names_off, 0, 0, sounds_off))  # variations, ?, bank names, hashes, sounds
    assert len(header) == XSB_HEADER
    return header + BANK_NAME.ljust(64, b"\0") + cue_names + simple_cues + sounds

def main():
    out = sys.argv[1] if len(sys.argv) > 1 else os.path.dirname(os.path.abspath(__file__))
    xgs, curve_offsets = make_xgs()
    for name, data in [("Atomhex_audioProject.xgs", xgs), ("myWaveBank.xwb", make_xwb()),
                       ("mySoundBank.xsb", make_xsb(curve_offsets))]:
        with open(os.path.join(out, name), "wb") as f:
            f.write(data)
        print("wrote", os.path.join(out, name), len(data), "bytes")

if __name__ == "__main__":
    main()
