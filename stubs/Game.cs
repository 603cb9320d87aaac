// Stand-in for the game's own classes, in the global namespace as the game has them.
using UnityEngine;

/// <summary>
/// Only None is defined here, while the game's TechType names every item, so patched values here
/// start at 1.
/// </summary>
public enum TechType { None }

public enum TechGroup { }

public enum TechCategory { }

public enum Skies { Auto }

public class CraftTree
{
    public enum Type { }
}

public class SkyApplier : MonoBehaviour
{
    public Renderer[] renderers;
    public Skies anchorSky;
}

public class Constructable : MonoBehaviour
{
    public bool allowedOnWall, allowedOnGround, allowedInSub, allowedInBase, allowedOnCeiling, allowedOutside, rotationEnabled, allowedOnConstructables;
    public GameObject model;
    public TechType techType;
}

public class LargeWorldEntity : MonoBehaviour
{
    public enum CellLevel { Near }

    public CellLevel cellLevel;
}

public class PrefabIdentifier : MonoBehaviour
{
    public string ClassId;
}

public class TechTag : MonoBehaviour
{
    public TechType type;
}

public static class GameObjectExtensions
{
    public static GameObject FindChild(this GameObject gameObject, string name) => gameObject.children.Find(c => c.name == name);
}
