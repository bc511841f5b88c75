// Stand-in for the XACT audio tool (no served tool builds XACT projects): writes a global settings
// file (.xgs) with the one category "Default" and the cue variables Apply3D sets, a wave bank
// "Wave Bank.xwb" holding one short silent wave, and a sound bank "Sound Bank.xsb" with one simple
// cue per name, each playing that silent wave. The layout is the one MonoGame's AudioEngine,
// WaveBank and SoundBank read.
// Usage: XactTool <cue list file, one name a line> <output folder> [settings name]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

static class Program
{
    const string WaveBankName = "Wave Bank";
    const byte ZeroDecibels = 180; // XACT's volume byte for 0 dB

    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("Usage: XactTool <cues.txt> <output folder> [settings name]");
            return 1;
        }
        string[] cues = File.ReadAllLines(args[0]).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        string outDir = args[1];
        string settingsName = args.Length > 2 ? args[2] : "SniperGame_Audio";
        Directory.CreateDirectory(outDir);
        WriteIfChanged(Path.Combine(outDir, settingsName + ".xgs"), GlobalSettings());
        WriteIfChanged(Path.Combine(outDir, WaveBankName + ".xwb"), WaveBank());
        WriteIfChanged(Path.Combine(outDir, "Sound Bank.xsb"), SoundBank(cues));
        Console.WriteLine("XactTool: " + cues.Length + " cues written to " + outDir);
        return 0;
    }

    static void WriteIfChanged(string path, byte[] data)
    {
        if (File.Exists(path) && File.ReadAllBytes(path).AsSpan().SequenceEqual(data))
            return;
        File.WriteAllBytes(path, data);
    }

    static byte[] GlobalSettings()
    {
        string[] categories = { "Default" };
        // Cue-instance variables (flag 4), public (flag 1): Apply3D sets these two.
        var variables = new[]
        {
            (Name: "Distance", Flags: (byte)5, Init: 0f, Min: 0f, Max: float.MaxValue),
            (Name: "OrientationAngle", Flags: (byte)5, Init: 0f, Min: -180f, Max: 180f),
        };
        const int headerSize = 77;
        int categoriesOffset = headerSize;
        int variablesOffset = categoriesOffset + categories.Length * 10;
        int categoryNamesOffset = variablesOffset + variables.Length * 13;
        int variableNamesOffset = categoryNamesOffset + categories.Sum(c => c.Length + 1);

        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        WriteHeader(w, "XGSF", 42);
        w.Write((ushort)categories.Length);
        w.Write((ushort)variables.Length);
        w.Write((ushort)0);
        w.Write((ushort)0);
        w.Write((ushort)0);   // RPC curves
        w.Write((ushort)0);   // DSP presets
        w.Write((ushort)0);   // DSP parameters
        w.Write((uint)categoriesOffset);
        w.Write((uint)variablesOffset);
        w.Write(0u);
        w.Write(0u);
        w.Write(0u);
        w.Write(0u);
        w.Write((uint)categoryNamesOffset);
        w.Write((uint)variableNamesOffset);
        w.Write(0u);          // RPC curves
        w.Write(0u);
        w.Write(0u);          // DSP parameters
        foreach (string c in categories)
        {
            w.Write((byte)255);    // no instance limit
            w.Write((ushort)0);    // fade in (ms)
            w.Write((ushort)0);    // fade out (ms)
            w.Write((byte)0);      // instance behaviour
            w.Write((ushort)0xFFFF); // no parent
            w.Write(ZeroDecibels);
            w.Write((byte)2);      // public
        }
        foreach (var v in variables)
        {
            w.Write(v.Flags);
            w.Write(v.Init);
            w.Write(v.Min);
            w.Write(v.Max);
        }
        foreach (string c in categories)
            WriteZeroTerminated(w, c);
        foreach (var v in variables)
            WriteZeroTerminated(w, v.Name);
        w.Flush();
        return ms.ToArray();
    }

    static byte[] WaveBank()
    {
        const int rate = 22050;
        byte[] wave = new byte[rate / 10 * 2]; // 0.1 s of 16-bit mono silence
        // PCM (0), 1 channel, rate, block align 2, 16-bit.
        int format = (1 << 2) | (rate << 5) | (2 << 23) | (1 << 31);
        const int headerSize = 4 + 4 + 4 + 5 * 8;
        const int bankDataSize = 4 + 4 + 64 + 4 + 4 + 4 + 4 + 8;
        const int entrySize = 24;
        int entriesOffset = headerSize + bankDataSize;
        int dataOffset = entriesOffset + entrySize;

        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        w.Write(Encoding.ASCII.GetBytes("WBND"));
        w.Write(46);            // content version
        w.Write(44);            // header version
        w.Write(headerSize); w.Write(bankDataSize);       // bank data
        w.Write(entriesOffset); w.Write(entrySize);       // entry metadata
        w.Write(0); w.Write(0);                           // seek tables
        w.Write(0); w.Write(0);                           // entry names
        w.Write(dataOffset); w.Write(wave.Length);        // wave data
        w.Write(0);             // flags: in memory
        w.Write(1);             // entry count
        w.Write(Fixed(WaveBankName, 64));
        w.Write(entrySize);
        w.Write(64);            // entry name size
        w.Write(4);             // alignment
        w.Write(0);             // compact format
        w.Write(0L);            // build time
        w.Write(0);             // flags and duration
        w.Write(format);
        w.Write(0);             // offset in wave data
        w.Write(wave.Length);
        w.Write(0);             // loop start
        w.Write(0);             // loop length
        w.Write(wave);
        w.Flush();
        return ms.ToArray();
    }

    static byte[] SoundBank(string[] cues)
    {
        byte[] names = Encoding.UTF8.GetBytes(string.Join("\0", cues) + "\0");
        const int headerSize = 74;
        const int soundSize = 12;
        int waveBankNamesOffset = headerSize;
        int cueNamesOffset = waveBankNamesOffset + 64;
        int simpleCuesOffset = cueNamesOffset + names.Length;
        int soundsOffset = simpleCuesOffset + cues.Length * 5;

        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        WriteHeader(w, "SDBK", 43);
        w.Write((ushort)cues.Length); // simple cues
        w.Write((ushort)0);    // complex cues
        w.Write((ushort)0);
        w.Write((ushort)0);
        w.Write((byte)1);      // wave banks
        w.Write((ushort)cues.Length); // sounds
        w.Write((ushort)names.Length);
        w.Write((ushort)0);
        w.Write((uint)simpleCuesOffset);
        w.Write(0u);           // complex cues
        w.Write((uint)cueNamesOffset);
        w.Write(0u);
        w.Write(0u);
        w.Write(0u);
        w.Write((uint)waveBankNamesOffset);
        w.Write(0u);
        w.Write(0u);
        w.Write(0u);
        w.Write(Fixed(WaveBankName, 64));
        w.Write(names);
        for (int i = 0; i < cues.Length; i++)
        {
            w.Write((byte)0);  // flags
            w.Write((uint)(soundsOffset + i * soundSize));
        }
        for (int i = 0; i < cues.Length; i++)
        {
            w.Write((byte)0);        // simple sound, no RPC, no reverb
            w.Write((ushort)0);      // category "Default"
            w.Write(ZeroDecibels);   // volume
            w.Write((short)0);       // pitch
            w.Write((byte)0);        // priority
            w.Write((ushort)soundSize);
            w.Write((ushort)0);      // track: the silent wave
            w.Write((byte)0);        // wave bank
        }
        w.Flush();
        return ms.ToArray();
    }

    static void WriteHeader(BinaryWriter w, string magic, ushort formatVersion)
    {
        w.Write(Encoding.ASCII.GetBytes(magic));
        w.Write((ushort)46);     // tool version
        w.Write(formatVersion);
        w.Write((ushort)0);      // crc
        w.Write(0u);             // last modified
        w.Write(0u);
        w.Write((byte)1);        // platform
    }

    static void WriteZeroTerminated(BinaryWriter w, string s)
    {
        w.Write(Encoding.ASCII.GetBytes(s));
        w.Write((byte)0);
    }

    static byte[] Fixed(string s, int length)
    {
        byte[] b = new byte[length];
        Encoding.ASCII.GetBytes(s).CopyTo(b, 0);
        return b;
    }
}
