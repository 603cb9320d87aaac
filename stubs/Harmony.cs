// Harmony 1's HarmonyInstance as a thin class that hands on to Lib.Harmony 2 (HarmonyLib).
namespace Harmony
{
    using System.Reflection;

    public class HarmonyInstance
    {
        private readonly HarmonyLib.Harmony harmony;

        private HarmonyInstance(string id) => harmony = new HarmonyLib.Harmony(id);

        public static HarmonyInstance Create(string id) => new HarmonyInstance(id);

        public void PatchAll(Assembly assembly) => harmony.PatchAll(assembly);
    }
}
