// Replacement for SMLHelper V2: registers a buildable with a new TechType and its recipe.
namespace SMLHelper.V2.Assets
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SMLHelper.V2.Crafting;
    using UnityEngine;

    public abstract class Buildable
    {
        // Every patched buildable by its TechType: what the game's builder menu offers.
        public static readonly Dictionary<TechType, Buildable> Patched = new Dictionary<TechType, Buildable>();

        public string ClassID { get; }
        public string FriendlyName { get; }
        public string Description { get; }
        public TechType TechType { get; private set; }
        public TechData Recipe { get; private set; }
        public virtual TechGroup GroupForPDA { get; }
        public virtual TechCategory CategoryForPDA { get; }
        public virtual string AssetsFolder { get; }

        public event Action OnStartedPatching, OnFinishedPatching;

        protected Buildable(string classId, string friendlyName, string description) => (ClassID, FriendlyName, Description) = (classId, friendlyName, description);

        protected abstract TechData GetBlueprintRecipe();

        public abstract GameObject GetGameObject();

        public void Patch()
        {
            OnStartedPatching?.Invoke();
            // Follows the enum's highest value plus the count already patched (only None: first
            // gives 1, second 2), unlike SMLHelper, which assigns values through its TechType
            // handler.
            TechType = (TechType)(Enum.GetValues<TechType>().Cast<int>().Max() + 1 + Patched.Count);
            Recipe = GetBlueprintRecipe();
            Patched.Add(TechType, this);
            OnFinishedPatching?.Invoke();
        }
    }
}

namespace SMLHelper.V2.Crafting
{
    using System.Collections.Generic;

    public class TechData
    {
        public int craftAmount;
        public List<Ingredient> Ingredients;
    }

    public class Ingredient
    {
        public TechType techType;
        public int amount;

        public Ingredient(TechType techType, int amount) => (this.techType, this.amount) = (techType, amount);
    }
}
