// Stand-in for The Forest and its Bolt network: the members the mods call, and the few the host plays the game with.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BoltNetwork
{
    /// <summary>
    /// Settable fields here; in Bolt these are read-only and follow the session.
    /// </summary>
    public static bool isClient, isRunning;
}

public static class GameSetup
{
    public enum GameTypes { Standard, Creative }
    public enum DifficultyModes { Normal }

    public static GameTypes GameType;

    public static void SetGameType(GameTypes type) => GameType = type;
}

public class TitleScreen : MonoBehaviour
{
    // Host side: the type and difficulty of the new game, once one starts
    public static (GameSetup.GameTypes type, GameSetup.DifficultyModes difficulty)? NewGame;

    protected virtual void Update() { }

    public void OnNewGame(GameSetup.DifficultyModes difficulty)
    {
        NewGame = (GameSetup.GameType, difficulty);
        Console.WriteLine($"A new {GameSetup.GameType} game starts on {difficulty}");
    }
}

public class spawnMutants
{
    public int amount_male, amount_female, amount_fireman, amount_pale, amount_skinny_pale, amount_male_skinny,
        amount_female_skinny, amount_vags, amount_armsy, amount_fat, amount_baby;
    public bool leader;
}

public class mutantController : MonoBehaviour
{
    public int maxActiveMutants;

    // Host side: the game starts a day and hands back its spawn groups by kind
    public Dictionary<string, spawnMutants> StartDay()
    {
        setDayConditions();
        var groups = new Dictionary<string, spawnMutants>
        {
            ["creepy"] = new(), ["pale"] = new(), ["regular"] = new(), ["skinny pale"] = new(), ["skinny"] = new()
        };
        setupCreepySpawn(groups["creepy"]);
        setupPaleSpawn(groups["pale"]);
        setupRegularSpawn(groups["regular"]);
        setupSkinnyPaleSpawn(groups["skinny pale"]);
        setupSkinnySpawn(groups["skinny"]);
        return groups;
    }

    // The game's own cap and amounts; it holds its cap every frame
    protected virtual void setDayConditions() => maxActiveMutants = 12;

    protected virtual void Update() => maxActiveMutants = 12;

    protected virtual void setupCreepySpawn(spawnMutants spawn) => spawn?.amount_vags = spawn.amount_armsy = spawn.amount_fat = spawn.amount_skinny_pale = spawn.amount_baby = 1;

    protected virtual void setupPaleSpawn(spawnMutants spawn) => spawn?.amount_pale = 1;

    protected virtual void setupRegularSpawn(spawnMutants spawn) => spawn?.amount_male = spawn.amount_female = spawn.amount_fireman = 1;

    protected virtual void setupSkinnyPaleSpawn(spawnMutants spawn) => spawn?.amount_skinny_pale = 1;

    protected virtual void setupSkinnySpawn(spawnMutants spawn) => spawn?.amount_male_skinny = spawn.amount_female_skinny = 1;
}

public class LOD_Trees : MonoBehaviour
{
    public GameObject CurrentView;
    public bool DontSpawn;

    public void RefreshLODs()
    {
        if (enabled && !DontSpawn && !CurrentView)
            CurrentView = new GameObject("tree view");
    }

    // Host side: the game plants a standing tree, and a player cuts it down to a stump
    public static LOD_Trees Plant(Vector3 position)
    {
        var tree = new GameObject("tree").AddComponent<LOD_Trees>();
        tree.transform.position = position;
        tree.gameObject.AddComponent<CoopTreeId>();
        tree.RefreshLODs();
        return tree;
    }

    public void Cut()
    {
        enabled = false;
        Destroy(CurrentView);
        CurrentView = null;
        DontSpawn = true;
        var stump = new GameObject("stump").AddComponent<LOD_Stump>();
        stump.transform.SetParent(transform);
        stump.CurrentView = new GameObject("stump view");
    }
}

public class LOD_Stump : MonoBehaviour
{
    public GameObject CurrentView;

    public void DespawnCurrent() => Destroy(CurrentView);
}

public class TreeLodGrid : MonoBehaviour
{
    public readonly List<Vector3> Regrown = new();

    public void RegisterTreeRegrowth(Vector3 position) => Regrown.Add(position);
}

public class CoopTreeId : MonoBehaviour
{
    public bool Regrown;

    public void RegrowTree() => Regrown = true;
}

namespace TheForest.Utils
{
    public static class Cheats
    {
        public static bool PermaDeath;
    }
}

namespace TheForest.Mannequins
{
    // horde_mode names this namespace and uses nothing from it
    public static class Mannequin { }
}
