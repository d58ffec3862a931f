// The mods' jobs, through the mod assembly as ModAPI joins it to the game: game start, class replacement, frames, buttons.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using MoreEnemies2;
using TheForest.Utils;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test gets a fresh instance, so the constructor resets all static game and mod state. Test
/// parallelization is switched off for the assembly because every test shares that static state.
/// </summary>
public class ModTests
{
    readonly StringWriter printed = new();

    public ModTests()
    {
        // NewScene empties the live and pending-destroy lists, but Time.frameCount keeps counting
        // across tests; Press only depends on it relative to the current frame.
        Engine.NewScene();
        ModAPI.Loader.Load(typeof(MoreEnemiesMain).Assembly);
        // Redirecting Console.Out captures the stubs' prints and the ModAPI Log and Console lines
        // together in printed.
        Console.SetOut(printed);
        BoltNetwork.isClient = BoltNetwork.isRunning = Cheats.PermaDeath = MoreEnemiesMain.MoreEnemiesBool = false;
        GameSetup.GameType = default;
        TitleScreen.NewGame = null;
        MoreEnemiesMain.MaxActiveMutants = 25;
    }

    // One frame, after pressing the buttons; what the mods printed in it
    string Frame(float seconds = 0.1f, string mod = null, string button = null)
    {
        // Press marks the button for frameCount + 1, the frame Engine.Frame is about to begin, so
        // the button is down during exactly this call.
        if (mod != null)
            ModAPI.Input.Press(mod, button);
        // The buffer is cleared first so the returned text holds only this frame's output.
        printed.GetStringBuilder().Clear();
        Engine.Frame(seconds);
        return printed.ToString();
    }

    static mutantController StartGame()
    {
        // Game-start methods run before the controller exists. The controller then comes out of
        // AddComponent as whatever class ClassFor picks from the mod assembly.
        ModAPI.Loader.StartGame();
        new GameObject("TreeLodGrid").AddComponent<TreeLodGrid>();
        return new GameObject("mutantController").AddComponent<mutantController>();
    }

    [Fact]
    public void HordeButtonOnTheTitleScreenStartsACreativeNormalPermaDeathGame()
    {
        new GameObject("TitleScreen").AddComponent<TitleScreen>();
        // A frame with no button pressed must leave the title screen idle.
        Frame();
        Assert.Null(TitleScreen.NewGame);

        Assert.Contains("A new Creative game starts on Normal", Frame(mod: "horde_mode", button: "horde_mode"));
        Assert.Equal((GameSetup.GameTypes.Creative, GameSetup.DifficultyModes.Normal), TitleScreen.NewGame);
        Assert.True(Cheats.PermaDeath);
    }

    [Fact]
    public void MoreEnemiesButtonTogglesOnTheHostOnlyWithATwoSecondMessage()
    {
        StartGame();
        // Each frame lasts one second. The message shows in the pressing frame and the next one,
        // two seconds in all, and is gone on the third.
        Assert.Contains("More Enemies Activated", Frame(1, "MoreEnemies2", "ActivateSpawnKey"));
        Assert.True(MoreEnemiesMain.MoreEnemiesBool);
        Assert.Contains("More Enemies Activated", Frame(1));
        Assert.Equal("", Frame(1));

        Assert.Contains("More Enemies Disabled", Frame(mod: "MoreEnemies2", button: "ActivateSpawnKey"));
        Assert.False(MoreEnemiesMain.MoreEnemiesBool);

        BoltNetwork.isClient = true;
        // On a client the press is refused with a message and the flag stays off.
        Assert.Contains("You are not a Host", Frame(mod: "MoreEnemies2", button: "ActivateSpawnKey"));
        Assert.False(MoreEnemiesMain.MoreEnemiesBool);

        // A fresh scene with a second game start must still leave no GameObject named MoreEnemies.
        Engine.NewScene();
        StartGame();
        Assert.DoesNotContain(GameObject.FindObjectsOfType<GameObject>(), g => g.name == "MoreEnemies");
    }

    [Fact]
    public void ActiveMoreEnemiesOnTheHostSetsTheSpawnGroupsAndTheCap()
    {
        var controller = StartGame();
        (MoreEnemiesMain.enemy_armsy, MoreEnemiesMain.enemy_vags, MoreEnemiesMain.enemy_baby, MoreEnemiesMain.enemy_fat,
            MoreEnemiesMain.enemy_female, MoreEnemiesMain.enemy_female_skinny, MoreEnemiesMain.enemy_fireman, MoreEnemiesMain.enemy_pale,
            MoreEnemiesMain.enemy_skinny_pale, MoreEnemiesMain.enemy_male, MoreEnemiesMain.enemy_male_skinny) = (2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12);
        MoreEnemiesMain.MaxActiveMutants = 30;
        Frame(mod: "MoreEnemies2", button: "ActivateSpawnKey");

        var groups = controller.StartDay();
        Assert.Equal(30, controller.maxActiveMutants);
        var (creepy, pale, regular, skinnyPale, skinny) = (groups["creepy"], groups["pale"], groups["regular"], groups["skinny pale"], groups["skinny"]);
        // Creepy groups must get no skinny pale at all, even though enemy_skinny_pale is 10; only
        // the skinny pale group takes that 10.
        Assert.Equal((3, 2, 5, 0, 4), (creepy.amount_vags, creepy.amount_armsy, creepy.amount_fat, creepy.amount_skinny_pale, creepy.amount_baby));
        Assert.Equal((9, true), (pale.amount_pale, pale.leader));
        Assert.Equal((11, 6, 8, true), (regular.amount_male, regular.amount_female, regular.amount_fireman, regular.leader));
        Assert.Equal(10, skinnyPale.amount_skinny_pale);
        Assert.Equal((7, 12, true), (skinny.amount_female_skinny, skinny.amount_male_skinny, skinny.leader));
        // The game's own Update sets the cap to 12 every frame, so the mod must keep it at 30
        // across a frame.
        Frame();
        Assert.Equal(30, controller.maxActiveMutants);
    }

    [Fact]
    public void SpawnsKeepTheGamesOwnAmountsAndCapWhenOffOrOnAClient()
    {
        var controller = StartGame();
        MoreEnemiesMain.enemy_male = MoreEnemiesMain.MaxActiveMutants = 30;
        var off = controller.StartDay();
        Frame();
        // With the flag off, a day keeps the game's cap of 12, its single male and no leader, even
        // though enemy_male and the cap are set to 30.
        Assert.Equal((12, 1, false), (controller.maxActiveMutants, off["regular"].amount_male, off["regular"].leader));

        MoreEnemiesMain.MoreEnemiesBool = BoltNetwork.isClient = true;
        var client = controller.StartDay();
        // On a client the game's own values hold even with the flag on.
        Assert.Equal((12, 1, 1, false), (controller.maxActiveMutants, client["creepy"].amount_skinny_pale, client["regular"].amount_male, client["pale"].leader));
        Frame();
        Assert.Equal(12, controller.maxActiveMutants);
    }

    [Fact]
    public void ASpawnSetupThatThrowsIsLoggedAndNothingIsThrownOut()
    {
        var controller = StartGame();
        MoreEnemiesMain.MoreEnemiesBool = true;
        printed.GetStringBuilder().Clear();
        foreach (var setup in new[] { "setupCreepySpawn", "setupPaleSpawn", "setupRegularSpawn", "setupSkinnyPaleSpawn", "setupSkinnySpawn" })
            controller.GetType().GetMethod(setup, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, new object[] { null });
        Assert.Equal(5, printed.ToString().Split('\n').Count(l => l.StartsWith("[MoreEnemies2 log] Exception thrown")));
    }

    [Fact]
    public void RespawnRegrowsAShareOfTheCutTreesThroughCoopTreeIdInCoop()
    {
        StartGame();
        // Eight trees stand at x 0 to 7, and the first five are cut, leaving five stumps.
        var trees = Enumerable.Range(0, 8).Select(i => LOD_Trees.Plant(new Vector3(i, 0, 0))).ToArray();
        foreach (var tree in trees.Take(5))
            tree.Cut();

        // Of five cut trees, two regrow: trees 0 and 2. That leaves them and the uncut 5, 6 and 7
        // standing, with three stumps left and the grid recording the two positions.
        Assert.Contains("[TreeRespawn] Tree regrowth: 2/5", Frame(mod: "TreeRespawn", button: "respawn"));
        Assert.Equal(new[] { 0, 2, 5, 6, 7 }, Enumerable.Range(0, 8).Where(i => trees[i].enabled && trees[i].CurrentView));
        Assert.Equal(3, GameObject.FindObjectsOfType<LOD_Stump>().Length);
        Assert.Equal(new[] { trees[0].transform.position, trees[2].transform.position }, GameObject.FindObjectOfType<TreeLodGrid>().Regrown);
        // Each press regrows a share of the trees still cut: 5 becomes 3, then 1, then 0. With
        // nothing left to regrow, a press prints nothing.
        Assert.Contains("Tree regrowth: 2/3", Frame(mod: "TreeRespawn", button: "respawn"));
        Assert.Contains("Tree regrowth: 1/1", Frame(mod: "TreeRespawn", button: "respawn"));
        Assert.Equal("", Frame(mod: "TreeRespawn", button: "respawn"));
        Assert.Empty(GameObject.FindObjectsOfType<LOD_Stump>());
        // Outside coop, regrown trees lose DontSpawn and never go through CoopTreeId.
        Assert.All(trees.Take(5), t => Assert.True(!t.DontSpawn && !t.GetComponent<CoopTreeId>().Regrown));

        // With coop running, regrowth has to go through CoopTreeId.RegrowTree and still re-enable
        // the tree and clear DontSpawn.
        BoltNetwork.isRunning = true;
        trees[7].Cut();
        Frame(mod: "TreeRespawn", button: "respawn");
        Assert.True(trees[7].enabled && trees[7].GetComponent<CoopTreeId>().Regrown && !trees[7].DontSpawn);
    }
}
