/*
 * Registers a buildable dirt block and then applies every Harmony patch in this assembly.
 * MainPatcher.Patch constructs the Buildable and hands it to its base Patch. GetGameObject loads
 * an asset bundle from disk once, clones its prefab and adds the components needed to place,
 * render, save and identify the block. A missing bundle or prefab yields null, while errors during
 * setup are only logged.
 */
namespace DirtBlock
{
    using System;
    using System.Reflection;
    using global::DirtBlock.Controllers;
    using Harmony;
    using SMLHelper.V2.Assets;
    using SMLHelper.V2.Crafting;
    using UnityEngine;

    class DirtBlock : Buildable
    {
        private const string NameID = "DirtBlock";
#pragma warning disable IDE0052 // Remove unread private members
        private AssetBundle assetBundle = null;
#pragma warning restore IDE0052 // Remove unread private members
        public override TechGroup GroupForPDA { get; } = (TechGroup)10;
        public override TechCategory CategoryForPDA { get; } = (TechCategory)18;

        public override String AssetsFolder { get; } = "DirtBlock/Assets";

        private GameObject _Prefab = null;

        public CraftTree.Type TreeTypeID { get; private set; }

        /// <summary>
        /// Passes the internal ID, display name and description to the base class; the two handlers
        /// only log the start and end of patching.
        /// </summary>
        internal DirtBlock() : base(DirtBlock.NameID, "Dirt Block", "A strangely cubical and low res dirt block.")
        {
            OnStartedPatching += () =>
            {
                Console.WriteLine("DirtBlock: Beginning to patch DirtBlock");
            };
            OnFinishedPatching += () =>
            {
                Console.WriteLine("DirtBlock: Finishing patching DirtBlock");
            };
        }

        /// <summary>
        /// One crafted block costs a single unit of one ingredient type.
        /// </summary>
        protected override TechData GetBlueprintRecipe()
        {
            return new TechData
            {
                craftAmount = 1,
                Ingredients = new System.Collections.Generic.List<Ingredient>()
                {
                        new Ingredient((TechType)16, 1)
                }
            };
        }

        /// <summary>
        /// The bundle is cached in the field after the first successful load, but the prefab is
        /// fetched from it again on every call. Returns false and leaves _Prefab unchanged when the
        /// bundle or the "dirtblock" asset is missing. The path is relative to the process working
        /// directory.
        /// </summary>
        private bool GetPrefabs()
        {
            string bundlePath = "./QMods/DirtBlock/Assets/dirtblock";
            if (this.assetBundle == null)
            {
                this.assetBundle = AssetBundle.LoadFromFile(bundlePath);
            }
            if (this.assetBundle == null)
            {
                Console.WriteLine("ERROR: DirtBlock: Cannot locate asset bundle");
                return false;
            }
            GameObject prefab = this.assetBundle.LoadAsset<GameObject>("dirtblock");
            if (prefab != null)
            {
                _Prefab = prefab;
                return true; 
            }
            else
            {
                Console.WriteLine("ERROR: DirtBlock: Prefab not found, DirtBlock");
                return false;
            }
        }

        public override GameObject GetGameObject()
        {
            GameObject gameObject = null;

            // Without a prefab there is nothing to clone, so null is returned before any component
            // is added.
            if (!GetPrefabs()) return null;

            try
            {
                Console.WriteLine("YOLO pre");
                gameObject = UnityEngine.Object.Instantiate<GameObject>(_Prefab);

                Console.WriteLine("YOLO post");
                Shader shader = Shader.Find("MarmosetUBER");

                Renderer[] rendData = gameObject.GetComponentsInChildren<Renderer>();
                // SkyApplier receives every renderer in the clone's hierarchy, including those on
                // child objects.
                SkyApplier skyApplier = gameObject.AddComponent<SkyApplier>();
                skyApplier.renderers = rendData;
                skyApplier.anchorSky = Skies.Auto;

                // Placement is allowed on the ground, outside and on other constructables, with
                // rotation, but not on walls or ceilings or inside bases or subs; the model is the
                // child named "model".
                Constructable constructable = gameObject.AddComponent<Constructable>();
                constructable.allowedOnWall = false;
                constructable.allowedOnGround = true;
                constructable.allowedInSub = false;
                constructable.allowedInBase = false;
                constructable.allowedOnCeiling = false;
                constructable.allowedOutside = true;
                constructable.model = gameObject.FindChild("model");
                constructable.techType = TechType;
                constructable.rotationEnabled = true;
                constructable.allowedOnConstructables = true;

                LargeWorldEntity largeWorldEntity = gameObject.AddComponent<LargeWorldEntity>();
                largeWorldEntity.cellLevel = LargeWorldEntity.CellLevel.Near;

                // ClassId and TechTag link the clone to the IDs this Buildable registered,
                // matching the Constructable's techType.
                PrefabIdentifier prefabIdentifier = gameObject.AddComponent<PrefabIdentifier>();
                prefabIdentifier.ClassId = ClassID;

                TechTag techTag = gameObject.AddComponent<TechTag>();
                techTag.type = TechType;

                // Its Start looks up the Constructable added above, so both must be on the same
                // object.
                DirtBlockController controller = gameObject.AddComponent<DirtBlockController>();
                if (controller == null)
                {
                    Console.WriteLine("YOLO - failed to add controller");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return gameObject;
        }

    }


    public static class MainPatcher
    {
        public static void Patch()
        {
            DirtBlock patcher = new DirtBlock();
            patcher.Patch();

            // Harmony patches are applied only after the block has been registered.
            HarmonyInstance harmony = HarmonyInstance.Create("com.calbemex.subnautica.dirtblock.mod");
            harmony.PatchAll(Assembly.GetExecutingAssembly());
        }
    }
}
