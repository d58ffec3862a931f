// Plays The Forest with ModAPI for the mod assembly, through the stand-ins in stubs/: one command a line, see README.
using System;
using System.Linq;
using MoreEnemies2;
using TheForest.Utils;
using UnityEngine;

// Load has to run before any AddComponent, because it sets GameObject.ClassFor. That is what makes
// TitleScreen and mutantController get created as their subclass in the mod assembly when the mod
// assembly has one.
ModAPI.Loader.Load(typeof(MoreEnemiesMain).Assembly);
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // The tree list is taken once, before the command runs. "trees" and "cut" therefore number
    // from what stood before this line, and "state" counts only trees that already existed when
    // the line began.
    var trees = GameObject.FindObjectsOfType<LOD_Trees>();
    try
    {
        switch (words.FirstOrDefault())
        {
            case "title":
                new GameObject("TitleScreen").AddComponent<TitleScreen>();
                break;
            case "start":
                ModAPI.Loader.StartGame();
                // Game-start methods run before the controller and grid exist. Typing "start"
                // twice adds a second controller and grid, and "day" and "state" only find the
                // first of each.
                new GameObject("mutantController").AddComponent<mutantController>();
                new GameObject("TreeLodGrid").AddComponent<TreeLodGrid>();
                break;
            case "press":
                // The arguments are the mod and then the button. The button is down only on the
                // next frame, so nothing reacts until a "frame" command follows.
                ModAPI.Input.Press(words[1], words[2]);
                break;
            case "frame":
                // With no argument the frame lasts half a second of Time.deltaTime, which matters
                // to anything timed in seconds.
                Engine.Frame(words.Length > 1 ? float.Parse(words[1]) : 0.5f);
                break;
            case "client":
                BoltNetwork.isClient = words[1] == "on";
                break;
            case "coop":
                BoltNetwork.isRunning = words[1] == "on";
                break;
            case "trees":
                // Cut trees stay in the scene, so trees.Length only grows and positions never
                // repeat: with 3 trees, "trees 2" plants at x 3 and x 4.
                for (var i = 0; i < int.Parse(words[1]); i++)
                    LOD_Trees.Plant(new Vector3(trees.Length + i, 0, 0));
                break;
            case "cut":
                // Only enabled trees are taken, in scene order. A tree that is already cut stays
                // in the list but is skipped, so "cut 2" twice cuts four different trees.
                foreach (var tree in trees.Where(t => t.enabled).Take(int.Parse(words[1])))
                    tree.Cut();
                break;
            case "day":
                var controller = GameObject.FindObjectOfType<mutantController>();
                // Each group prints every public field of spawnMutants by reflection with the
                // "amount_" prefix dropped, so the leader flag shows as "leader True" or "leader
                // False".
                foreach (var (kind, group) in controller.StartDay())
                    Console.WriteLine($"{kind}: " + string.Join(", ", typeof(spawnMutants).GetFields()
                        .Select(f => $"{f.Name.Replace("amount_", "")} {f.GetValue(group)}")));
                Console.WriteLine($"cap {controller.maxActiveMutants}");
                break;
            case "set":
                // A field name MoreEnemiesMain does not have makes GetField return null, and the
                // resulting exception lands in the catch below.
                typeof(MoreEnemiesMain).GetField(words[1]).SetValue(null, int.Parse(words[2]));
                break;
            case "state":
                Console.WriteLine($"new game: {TitleScreen.NewGame?.ToString() ?? "none"}, perma-death {Cheats.PermaDeath}");
                // A standing tree is an enabled tree whose CurrentView still exists under the
                // Object bool conversion.
                Console.WriteLine($"trees: {trees.Count(t => t.enabled && t.CurrentView)} standing, {trees.Count(t => !t.enabled)} cut, "
                    + $"{GameObject.FindObjectsOfType<LOD_Stump>().Length} stumps, {trees.Count(t => t.DontSpawn)} DontSpawn, "
                    + $"{GameObject.FindObjectOfType<TreeLodGrid>()?.Regrown.Count ?? 0} registered, "
                    + $"{GameObject.FindObjectsOfType<CoopTreeId>().Count(c => c.Regrown)} regrown through CoopTreeId");
                Console.WriteLine($"More Enemies: {(MoreEnemiesMain.MoreEnemiesBool ? "on" : "off")}");
                Console.WriteLine("scene: " + string.Join(", ", GameObject.FindObjectsOfType<GameObject>().Select(g => g.name).Distinct()));
                break;
            default:
                Console.WriteLine($"unknown command: {line}");
                break;
        }
    }
    catch (Exception e)
    {
        // A missing argument, an unparsable number or a "day" before "start" ends up here, and the
        // loop goes on to the next line.
        Console.WriteLine($"{line}: {e.Message}");
    }
}
