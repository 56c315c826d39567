// Stand-in for RimWorld and Unity: only what src/ModEntry.cs and the host start (Host.cs) call.
using System.Globalization;
using System.Xml.Linq;

namespace Verse
{
    public record ModContentPack(string RootDir);

    public abstract class Mod
    {
        public static string ConfigFolder = "Config";
        private ModSettings _modSettings;

        protected Mod(ModContentPack content) { }

        private string SettingsFile => Path.Combine(ConfigFolder, $"Mod_{GetType().Name}.xml");

        /// <summary>
        /// Here each call makes and loads a fresh settings object, while RimWorld keeps the first
        /// instance and returns it on later calls.
        /// </summary>
        public T GetSettings<T>() where T : ModSettings, new()
        {
            _modSettings = new T();
            if (File.Exists(SettingsFile)) Scribe(false, XElement.Load(SettingsFile));
            return (T)_modSettings;
        }

        public void WriteSettings()
        {
            Directory.CreateDirectory(ConfigFolder);
            Scribe(true, new XElement("SettingsBlock")).Save(SettingsFile);
        }

        private XElement Scribe(bool saving, XElement node)
        {
            Scribe_Values.Saving = saving;
            Scribe_Values.Node = node;
            _modSettings.ExposeData();
            return node;
        }

        public virtual string SettingsCategory() => "";

        public virtual void DoSettingsWindowContents(UnityEngine.Rect inRect) { }
    }

    public class ModSettings
    {
        public virtual void ExposeData() { }
    }

    public static class Scribe_Values
    {
        internal static bool Saving;
        internal static XElement Node;

        /// <summary>
        /// Here a label missing on load leaves the value untouched, whereas RimWorld's Look sets it
        /// to the default value.
        /// </summary>
        public static void Look<T>(ref T value, string label)
        {
            if (Saving) Node.Add(new XElement(label, Convert.ToString(value, CultureInfo.InvariantCulture)));
            else if (Node.Element(label) is { } saved)
                value = (T)Convert.ChangeType(saved.Value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public static class Translator
    {
        public static readonly Dictionary<string, string> Keyed = new();

        /// <summary>
        /// Here a key with no Keyed entry throws KeyNotFoundException, while RimWorld's Translate
        /// does not throw for a missing key.
        /// </summary>
        public static string Translate(this string key, object arg = null) => string.Format(Keyed[key], arg);
    }

    // The settings window on the console: sliders and buttons read a line each.
    public class Listing_Standard
    {
        public void Begin(UnityEngine.Rect rect) { }

        public void End() { }

        public void Label(string label, float maxHeight, string tooltip) => Console.WriteLine($"{label}  ({tooltip})");

        public void Gap(float height) => Console.WriteLine();

        public float Slider(float value, float min, float max)
        {
            Console.Write($"[{min}-{max}] {value}: ");
            return float.TryParse(Console.ReadLine(), out var typed) ? Math.Clamp(typed, min, max) : value;
        }

        public bool ButtonTextLabeled(string label, string buttonLabel, UnityEngine.TextAnchor anchor,
            string highlightTag, string tooltip)
        {
            Console.Write($"{label} ({tooltip}) [{buttonLabel}? y/N]: ");
            return Console.ReadLine()?.Trim().ToLowerInvariant() == "y";
        }
    }

    public class Map
    {
        public bool IsStartingMap { get; set; }
        public int Shrines;
    }

    public static class Rand
    {
        internal static readonly Random Random = new();

        public static bool Chance(float p) => Random.NextDouble() < p;
    }
}

namespace UnityEngine
{
    public struct Rect;

    public enum TextAnchor
    {
        UpperLeft
    }
}

namespace RimWorld
{
    public class GenStep_ScatterShrines
    {
        public virtual bool ShouldSkipMap(Verse.Map map) => false;

        public void Generate(Verse.Map map)
        {
            if (!ShouldSkipMap(map)) map.Shrines += 1 + Verse.Rand.Random.Next(3);
        }
    }
}
