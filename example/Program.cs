// The host's part: loads each mod by its QMods/*/mod.json as the game's loader does, then prints and builds what it registered.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using SMLHelper.V2.Assets;
using UnityEngine;

Directory.SetCurrentDirectory(AppContext.BaseDirectory);
foreach (string manifest in Directory.GetDirectories("QMods").Select(d => Path.Combine(d, "mod.json")).Where(File.Exists))
{
    JsonElement mod = JsonDocument.Parse(File.ReadAllText(manifest)).RootElement;
    string entry = mod.GetProperty("EntryMethod").GetString();
    // EntryMethod is split at its last dot, so DirtBlock.MainPatcher.Patch gives type
    // DirtBlock.MainPatcher and method Patch, which must be public, static and parameterless.
    Assembly.Load(Path.GetFileNameWithoutExtension(mod.GetProperty("AssemblyName").GetString()))
        .GetType(entry.Remove(entry.LastIndexOf('.'))).GetMethod(entry.Split('.').Last()).Invoke(null, null);
}

foreach (Buildable buildable in Buildable.Patched.Values)
{
    Console.WriteLine($"TechType {(int)buildable.TechType}: {buildable.ClassID}, {buildable.FriendlyName}: {buildable.Description}");
    Console.WriteLine($"  PDA group {buildable.GroupForPDA}, category {buildable.CategoryForPDA}; makes {buildable.Recipe.craftAmount} from:");
    buildable.Recipe.Ingredients.ForEach(i => Console.WriteLine($"  TechType {i.techType} x{i.amount}"));
    GameObject built = buildable.GetGameObject();
    // GetGameObject gives null when its asset cannot be loaded; the null checks then skip Start
    // and list nothing.
    built?.SendMessage("Start");
    foreach (Component component in built?.GetComponentsInChildren<Component>() ?? new Component[0])
    {
        Console.WriteLine($"  built {component.gameObject.name}: {component.GetType().Name}");
    }
}
