/*
 * Checks with xUnit that patching the DirtBlock mod registers one buildable with set names, PDA
 * placement and recipe. It also checks that building it and sending Start gives a configured
 * block. All assertions on messages read the Console text captured per test. One test rewrites the
 * bundle file on disk to force load failures, then restores it.
 */
using System;
using System.IO;
using DirtBlock;
using DirtBlock.Controllers;
using SMLHelper.V2.Assets;
using SMLHelper.V2.Crafting;
using UnityEngine;
using Xunit;

// One class: these tests share the working folder and Console, so they must not run in parallel.
public class DirtBlockTests
{
    /// <summary>
    /// Relative, so it resolves against the current working folder.
    /// </summary>
    private const string Bundle = "QMods/DirtBlock/Assets/dirtblock";
    private readonly StringWriter log = new StringWriter();

    public DirtBlockTests()
    {
        // xUnit builds a new instance for each test, so each test reads only its own output.
        Console.SetOut(log);
    }

    private static Buildable PatchAnew()
    {
        // Patched is static; without clearing, a second patch gets TechType 2 beside the old 1 and
        // Assert.Single fails.
        Buildable.Patched.Clear();
        MainPatcher.Patch();
        // Fails unless exactly one buildable was registered, and returns it.
        return Assert.Single(Buildable.Patched).Value;
    }

    [Fact]
    public void PatchRegistersTheDirtBlockWithItsRecipe()
    {
        Buildable block = PatchAnew();
        // Dropping empty entries removes the blank after the last newline, so the log must hold
        // exactly these two lines in this order.
        Assert.Equal(new[] { "DirtBlock: Beginning to patch DirtBlock", "DirtBlock: Finishing patching DirtBlock" }, log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        Assert.Same(block, Buildable.Patched[block.TechType]);
        // In the stub, with only None defined, the first patch after clearing gets 0 + 1 + 0 = 1.
        Assert.False(Enum.IsDefined(block.TechType));
        // Raw casts, because the stub enums name no such members.
        Assert.Equal(("DirtBlock", "Dirt Block", "A strangely cubical and low res dirt block.", (TechGroup)10, (TechCategory)18), (block.ClassID, block.FriendlyName, block.Description, block.GroupForPDA, block.CategoryForPDA));
        Ingredient ingredient = Assert.Single(block.Recipe.Ingredients);
        Assert.Equal(((TechType)16, 1, 1), (ingredient.techType, ingredient.amount, block.Recipe.craftAmount));
    }

    [Fact]
    public void BuildingGivesAConfiguredBlockAndStartFindsTheConstructable()
    {
        Buildable buildable = PatchAnew();
        GameObject block = buildable.GetGameObject();
        block.SendMessage("Start");

        Constructable constructable = block.GetComponent<Constructable>();
        // This order differs from the field declarations; each expected bool pairs with the field
        // at its position.
        Assert.Equal(new[] { true, true, false, false, false, false, true, true }, new[] { constructable.allowedOutside, constructable.allowedOnGround, constructable.allowedOnWall, constructable.allowedInSub, constructable.allowedInBase, constructable.allowedOnCeiling, constructable.rotationEnabled, constructable.allowedOnConstructables });
        GameObject model = block.FindChild("model");
        // Same, not Equal: the reference must be this block's own child.
        Assert.Same(model, constructable.model);
        Assert.Equal((buildable.TechType, buildable.TechType), (constructable.techType, block.GetComponent<TechTag>().type));
        Assert.Equal("DirtBlock", block.GetComponent<PrefabIdentifier>().ClassId);
        SkyApplier skyApplier = block.GetComponent<SkyApplier>();
        Assert.Equal(new[] { model.GetComponent<Renderer>() }, skyApplier.renderers);
        Assert.Equal((Skies.Auto, LargeWorldEntity.CellLevel.Near), (skyApplier.anchorSky, block.GetComponent<LargeWorldEntity>().cellLevel));
        Assert.DoesNotContain("ERROR", log.ToString());
    }

    [Fact]
    public void MissingBundleOrPrefabGivesNullAndAFailedLoadIsRetried()
    {
        // Kept so the finally block restores the bundle even when an assertion throws.
        string art = File.ReadAllText(Bundle);
        try
        {
            Buildable buildable = PatchAnew();
            File.Delete(Bundle);
            Assert.Null(buildable.GetGameObject());
            Assert.Contains("ERROR: DirtBlock: Cannot locate asset bundle", log.ToString());
            File.WriteAllText(Bundle, art);
            // Succeeds once the file is back, so the earlier failure was not kept.
            Assert.NotNull(buildable.GetGameObject());

            // One root named other; PatchAnew starts a fresh buildable so loading begins again.
            File.WriteAllText(Bundle, "other\n");
            Assert.Null(PatchAnew().GetGameObject());
            Assert.Contains("ERROR: DirtBlock: Prefab not found, DirtBlock", log.ToString());
        }
        finally
        {
            File.WriteAllText(Bundle, art);
        }
    }

    [Fact]
    public void ControllerWithoutConstructableLogsItsError()
    {
        // No Constructable here, so Start has none to find.
        GameObject bare = new GameObject();
        bare.AddComponent<DirtBlockController>();
        bare.SendMessage("Start");
        Assert.Contains("ERROR: Industrialization: MiningStationController: Parent constructable component not found", log.ToString());
    }
}
