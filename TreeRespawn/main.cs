using ModAPI.Attributes;
using UniLinq;
using TheForest.Utils;
using UnityEngine;

namespace TreeRespawn
{
    /// <summary>
    /// Created once at game start on its own object; polls the respawn button each frame.
    /// </summary>
    internal class main : MonoBehaviour
    {
        [ExecuteOnGameStart]
        static void AddMeToScene()
        {
            var ourGameObject = new GameObject("_respawntrees_");
            ourGameObject.AddComponent<main>();
        }

        void Update()
        {
            if (ModAPI.Input.GetButtonDown("respawn", "TreeRespawn"))
            {
                RegrowTrees();
            }
        }

        public void RegrowTrees()
        {
            var allLodTrees = FindObjectsOfType<LOD_Trees>();
            // Cut means disabled with no view.
            var destroyedTrees = allLodTrees.Where(t => !t.enabled && t.CurrentView == null).ToList();

            if (destroyedTrees != null && destroyedTrees.Count > 0)
            {
                var lodGrid = FindObjectOfType<TreeLodGrid>();

                // Define number of regrowth steps, here one step per 10 trees but at least 2
                var treesCount = destroyedTrees.Count;
                // Integer division: 5 trees give 2 steps, 25 give 4.
                var steps = treesCount / 10 + 2;
                
                // Calculates amount of trees to regrow per step, but at least 1
                var space = Mathf.Max((float)treesCount / steps, 1f);

                var counter = 0;

                // Regrows about steps trees per press: 5 give space 2.5, indices 0 and 2, so 2/5;
                // later presses take the rest. Space of at least 1 keeps indices distinct.
                for (var d = 0f; d < treesCount; d += space)
                {
                    var destroyedTree = destroyedTrees[(int)d];

                    // Network trees carry the coop component, so regrow them through it while a Bolt session runs
                    if (BoltNetwork.isRunning)
                    {
                        var cTree = destroyedTree.GetComponent<CoopTreeId>();
                        if (cTree)
                        {
                            cTree.RegrowTree();
                        }
                    }

                    // Allow the tree to spawn again
                    destroyedTree.DontSpawn = false;
                    destroyedTree.enabled = true;

                    // Show the tree again
                    destroyedTree.RefreshLODs();
                    if (lodGrid)
                    {
                        lodGrid.RegisterTreeRegrowth(destroyedTree.transform.position);
                    }

                    // Find and destroy child objects of the tree, like the destroyed stump
                    foreach (Transform child in destroyedTree.transform)
                    {
                        var lodChild = child.GetComponent<LOD_Stump>();
                        if (lodChild)
                        {
                            lodChild.DespawnCurrent();
                            lodChild.CurrentView = null;
                        }
                        // Destroy is deferred, so enumerating the transform is unaffected; every
                        // child goes, not only stumps.
                        Destroy(child.gameObject);
                    }
                    counter++;
                }

                ModAPI.Console.Write($"Tree regrowth: {counter}/{treesCount}", "TreeRespawn");
            }
        }
    }
}
