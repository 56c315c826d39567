// Stand-in for RimWorld's start. Arguments: [mod folder] [config folder] [number of maps].
using System.Reflection;
using System.Xml.Linq;
using RimWorld;
using Verse;

var root = args.Length > 0 ? args[0] : ".";
Mod.ConfigFolder = args.Length > 1 ? args[1] : Path.Combine(root, "Config");
var mapCount = args.Length > 2 ? int.Parse(args[2]) : 4;
Console.WriteLine($"Loading {XElement.Load(Path.Combine(root, "About/About.xml")).Element("name")?.Value}");
foreach (var file in Directory.GetFiles(Path.Combine(root, "Languages/English/Keyed"), "*.xml"))
    foreach (var entry in XElement.Load(file).Elements())
        Translator.Keyed[entry.Name.LocalName] = entry.Value;

foreach (var type in Directory.GetFiles(Path.Combine(root, "Assemblies"), "*.dll")
             .SelectMany(dll => Assembly.LoadFrom(Path.GetFullPath(dll)).GetTypes())
             .Where(type => type.IsSubclassOf(typeof(Mod))))
{
    var mod = (Mod)Activator.CreateInstance(type, new ModContentPack(root));
    Console.WriteLine($"== {mod.SettingsCategory()} ==");
    // One pass over the window with an empty Rect, then an immediate save, where RimWorld saves
    // when its settings dialog closes.
    mod.DoSettingsWindowContents(default);
    mod.WriteSettings();
    Console.WriteLine();
}

for (var i = 0; i < mapCount; i++)
{
    var map = new Map { IsStartingMap = i == 0 };
    new GenStep_ScatterShrines().Generate(map);
    Console.WriteLine($"{(map.IsStartingMap ? "Starting map" : $"Map {i}")}: {map.Shrines} shrines");
}
