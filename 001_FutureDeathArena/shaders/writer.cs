// Writes ../data/shaders/<name>.mgfxo from <name>.glsl: a MonoGame 3.8.3 effect (MGFX v10, OpenGL)
// with one pixel shader, its parameters in one constant buffer (one vec4 each), and the Texture
// parameter for sampler ps_s0. Run from this folder: dotnet run writer.cs
using System.IO;

Write("WHITE_HIT_FLASH");
Write("MULTI_COLOR_REPLACE",
	("ColorTarget0", 1, 3, 3, 0f), ("ColorTarget1", 1, 3, 3, 0f), ("ColorTarget2", 1, 3, 3, 0f), ("ColorTarget3", 1, 3, 3, 0f),
	("ColorReplace0", 1, 3, 3, 0f), ("ColorReplace1", 1, 3, 3, 0f), ("ColorReplace2", 1, 3, 3, 0f), ("ColorReplace3", 1, 3, 3, 0f),
	("ColorReplaceAlpha", 0, 3, 1, 1f), ("ColorLength", 0, 2, 1, 0f));

// Each parameter: name, class (0 scalar, 1 vector), type (2 Int32, 3 Single), columns, default.
static void Write(string name, params (string name, byte cls, byte type, byte columns, float value)[] parameters)
{
	MemoryStream body = new MemoryStream();
	BinaryWriter w = new BinaryWriter(body);
	int n = parameters.Length;
	w.Write(n > 0 ? 1 : 0);
	if (n > 0)
	{
		w.Write("ps_uniforms_vec4");
		w.Write((short)(16 * n));
		w.Write(n);
		for (int i = 0; i < n; i++)
		{
			w.Write(i);
			w.Write((ushort)(16 * i));
		}
	}
	byte[] glsl = File.ReadAllBytes(name + ".glsl");
	w.Write(1);
	w.Write(false);
	w.Write(glsl.Length);
	w.Write(glsl);
	w.Write((byte)1);
	w.Write(new byte[] { 0, 0, 0, 0 });
	w.Write("ps_s0");
	w.Write((byte)n);
	w.Write((byte)(n > 0 ? 1 : 0));
	if (n > 0)
	{
		w.Write((byte)0);
	}
	w.Write((byte)0);
	w.Write(n + 1);
	foreach (var p in parameters)
	{
		w.Write(new byte[] { p.cls, p.type });
		w.Write(p.name);
		w.Write("");
		w.Write(0);
		w.Write(new byte[] { 1, p.columns });
		w.Write(0);
		w.Write(0);
		for (int i = 0; i < p.columns; i++)
		{
			w.Write(p.value);
		}
	}
	w.Write(new byte[] { 3, 7 });
	w.Write("Texture");
	w.Write("");
	w.Write(0);
	w.Write(new byte[] { 0, 0 });
	w.Write(0);
	w.Write(0);
	w.Write(1);
	w.Write("Technique1");
	w.Write(0);
	w.Write(1);
	w.Write("Pass1");
	w.Write(0);
	w.Write(-1);
	w.Write(0);
	w.Write(new byte[] { 0, 0, 0 });
	w.Flush();
	byte[] data = body.ToArray();
	// The key is MonoGame's modified FNV hash of the body; the device caches effects by it.
	int key = unchecked((int)2166136261);
	foreach (byte b in data)
	{
		key = (key ^ b) * 16777619;
	}
	key += key << 13;
	key ^= key >> 7;
	key += key << 3;
	key ^= key >> 17;
	key += key << 5;
	using BinaryWriter file = new BinaryWriter(File.Create("../data/shaders/" + name + ".mgfxo"));
	file.Write("MGFX"u8);
	file.Write(new byte[] { 10, 0 });
	file.Write(key);
	file.Write(data);
	file.Write("MGFX"u8);
}
