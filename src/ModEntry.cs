/*
 * Lets the user set, as percentages, how likely shrines are to be scattered on the starting map
 * and on other generated maps, and applies those chances during map generation. Constructing the
 * mod loads the saved values into static fields of the settings class, then patches the shrine
 * scatter step. The settings window reads and writes those same statics each time it draws, and
 * the patch reads them whenever a map is generated, so a changed slider applies to the next
 * generated map.
 */
using System;
using HarmonyLib;
using JetBrains.Annotations;
using RimWorld;
using Verse;
using UnityEngine;

namespace ConfigurableShrineChance
{
    public static class HarmonyPatches
    {
        private static readonly Type PatchType = typeof(HarmonyPatches);

        public static void PatchAll()
        {
            Harmony harmony = new("rimworld.cybenex.configurableshrinechance");

            harmony.Patch(AccessTools.Method(typeof(GenStep_ScatterShrines), "ShouldSkipMap"),
                new HarmonyMethod(PatchType, nameof(GenStepScatterShrines_ShouldSkipMap_Prefix)));
        }

        /// <summary>
        /// Replaces the original check entirely: returning false skips the original method, so
        /// __result alone decides. Rand.Chance(p) is true with probability p, so the map is skipped
        /// with probability 1 - p; an additional-map chance of 0.25 skips 75% of maps.
        /// </summary>
        public static bool GenStepScatterShrines_ShouldSkipMap_Prefix(ref bool __result, Map map)
        {
            __result = !Rand.Chance(map.IsStartingMap
                ? ShrineModSettings.StartingMapChance
                : ShrineModSettings.AdditionalMapChance);
            return false;
        }
    }

    [UsedImplicitly]
    public class ShrineChanceMod : Mod
    {
        private ShrineModSettings _settings;

        public ShrineChanceMod(ModContentPack content) : base(content)
        {
            // GetSettings loads the saved values through ExposeData into the static fields the
            // patch reads.
            _settings = GetSettings<ShrineModSettings>();
            HarmonyPatches.PatchAll();
        }

        public override string SettingsCategory() => "ConfigurableShrineChance_ModName".Translate();

        public override void DoSettingsWindowContents(Rect inRect)
        {
            base.DoSettingsWindowContents(inRect);
            var listing_Standard = new Listing_Standard();
            listing_Standard.Begin(inRect);
            // The stored chance is a 0–1 fraction, shown here as a percent, so 0.25 displays as
            // 25.
            listing_Standard.Label("ConfigurableShrineChance_StartingMap".Translate((100 *
                                                                                     ShrineModSettings
                                                                                         .StartingMapChance)),
                -1, "ConfigurableShrineChance_StartingMapDesc".Translate());
            // The slider works in 0–100 and its result is scaled back to 0–1, so dragging to 40
            // stores 0.4.
            ShrineModSettings.StartingMapChance = 0.01f *
                                                  listing_Standard.Slider(
                                                      100 * ShrineModSettings.StartingMapChance, 0, 100);
            listing_Standard.Gap(26f);
            listing_Standard.Label("ConfigurableShrineChance_AdditionalMap".Translate((100 *
                ShrineModSettings
                    .AdditionalMapChance)), -1, "ConfigurableShrineChance_AdditionalMapDesc".Translate());
            ShrineModSettings.AdditionalMapChance = 0.01f *
                                                    listing_Standard.Slider(
                                                        100 * ShrineModSettings.AdditionalMapChance, 0, 100);
            listing_Standard.Gap(26f);
            if (listing_Standard.ButtonTextLabeled("ConfigurableShrineChance_ResetLabel".Translate(),
                "ConfigurableShrineChance_Reset".Translate(), TextAnchor.UpperLeft, null, "ConfigurableShrineChance_ResetDesc".Translate()))
            {
                ShrineModSettings.Reset();
            }

            listing_Standard.End();
        }
    }

    public class ShrineModSettings : ModSettings
    {
        /// <summary>
        /// Static so the patch and the window reach them without an instance; these initial values
        /// must match those in Reset.
        /// </summary>
        public static float StartingMapChance = 1f;
        public static float AdditionalMapChance = 0.25f;

        public override void ExposeData()
        {
            // The same call saves or loads depending on the scribe mode; the keys must stay
            // unchanged or existing saved values will not be found.
            Scribe_Values.Look(ref StartingMapChance, "StartingMapChance");
            Scribe_Values.Look(ref AdditionalMapChance, "AdditionalMapChance");
        }

        public static void Reset()
        {
            StartingMapChance = 1f;
            AdditionalMapChance = 0.25f;
        }
    }
}
