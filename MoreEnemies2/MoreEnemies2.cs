/*
 * Runs a host-only switch that raises mutant spawns. MoreEnemiesMain is added to the scene at game
 * start when the game is not a Bolt client. It listens for a ModAPI key, flips a shared static
 * flag and shows a short on-screen message. MoreEnemiesMutantController overrides mutantController
 * hooks. When the flag is on and the game is not a client, each hook lets the base method run
 * first and then overwrites the mutant cap or the spawn group amounts with the static fields. In
 * every other case, and after any logged exception, the plain base method runs.
 */
namespace MoreEnemies2
{
    using ModAPI;
    using ModAPI.Attributes;
    using System;
    using UnityEngine;
    
    public class MoreEnemiesMain : MonoBehaviour
    {
        /// <summary>
        /// Shared switch that every MoreEnemiesMutantController override reads. The key handler in
        /// Update changes it only when the game is not a Bolt client.
        /// </summary>
        public static bool MoreEnemiesBool= false;
        /// <summary>
        /// Name given to the GameObject that carries this component.
        /// </summary>
        private static string GOName = "MoreEnemies";
        /// <summary>
        /// These per-type counts are copied as-is into matching spawnMutants fields while the
        /// switch is on. They start at 0, so while nothing else assigns them, those groups get zero
        /// of each type.
        /// </summary>
        public static int enemy_armsy = 0;
        public static int enemy_vags = 0;
        public static int enemy_baby = 0;
        public static int enemy_fat = 0;
        public static int enemy_female = 0;
        public static int enemy_female_skinny = 0;
        public static int enemy_fireman = 0;
        public static int enemy_pale = 0;
        public static int enemy_skinny_pale = 0;
        public static int enemy_male = 0;
        public static int enemy_male_skinny = 0;
        /// <summary>
        /// Written into maxActiveMutants after each base setDayConditions and Update call while the
        /// switch is on.
        /// </summary>
        public static int MaxActiveMutants = 25;
        /// <summary>
        /// Built lazily inside OnGUI, because Unity's GUI.skin is only usable during OnGUI.
        /// </summary>
        protected GUIStyle labelStyle;
        protected bool MenuVisible = false;
        private string showMessage = "";
        /// <summary>
        /// Seconds the message stays up. It counts down in Update and is reset to 2 when it runs
        /// out.
        /// </summary>
        private float disTime = 2f;
        

        [ExecuteOnGameStart]
        private static void PutThisOnScene()
        {
            // Clients never get this component, so on a client there is no key handling and no
            // message.
            if(!BoltNetwork.isClient)
            {
                new GameObject(MoreEnemiesMain.GOName).AddComponent<MoreEnemiesMain>();
            }
        }

        private void OnGUI()
        {

            if (MenuVisible)
            {
                if (labelStyle == null)
                {
                    labelStyle = new GUIStyle(GUI.skin.label);
                    labelStyle.fontSize = 20;
                }

                // The label's left edge sits at the horizontal centre, 50 pixels from the top, in
                // a 200 by 50 box.
                GUI.Label(new Rect(Screen.width / 2, 50, 200, 50), showMessage, labelStyle);
            }
        }

        private void Update()
        {
            if (MenuVisible)
            {
                // The countdown is frame-rate independent. At 60 fps it subtracts about 0.0167 per
                // frame and hides the message after about 120 frames.
                disTime -= Time.deltaTime;
                if (disTime <= 0)
                {
                    MenuVisible = false;
                    // Resetting here gives the next message the full 2 seconds.
                    disTime = 2f;
                }
            }

            // The first argument is the key binding id and the second is the mod id used by
            // ModAPI.
            if (ModAPI.Input.GetButtonDown("ActivateSpawnKey", "MoreEnemies2"))
            {
                bool host = false;
                
                if (!BoltNetwork.isClient)
                {
                    MoreEnemiesMain.MoreEnemiesBool = !MoreEnemiesMain.MoreEnemiesBool;
                    host = true;
                }

                // The branches are picked from the flag value after the toggle. For example, a
                // host pressing with the flag false sets it true and sees the activated text;
                // pressing again sets it false and sees the disabled text. The not-host text only
                // shows when the flag stayed false and no toggle happened.
                if (MoreEnemiesMain.MoreEnemiesBool)
                {
                    showMessage = "More Enemies Activated";
                }
                else if (!host)
                {
                    showMessage = "You are not a Host";
                }
                else
                {
                    showMessage = "More Enemies Disabled";
                }

                // A second press while a message is showing swaps the text but does not reset
                // disTime. The new text only stays for whatever time is left.
                MenuVisible = true;

            }
        }
    }

    class MoreEnemiesMutantController : mutantController
    {
        protected override void setDayConditions()
        {
            try
            {
                if (!BoltNetwork.isClient)
                {
                    if (MoreEnemiesMain.MoreEnemiesBool)
                    {
                        // Base runs before the cap is written so the cap is not replaced by the
                        // base method's own value.
                        base.setDayConditions();
                        this.maxActiveMutants = MoreEnemiesMain.MaxActiveMutants;

                    }
                    else
                    {
                        base.setDayConditions();
                    }
                }
                else
                {
                    base.setDayConditions();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, then base runs again so the game's own setup still
                // happens. If the exception came from the first base call, that base call runs a
                // second time.
                ModAPI.Log.Write("Exception thrown: " + ex.ToString(), "MoreEnemies2");
                base.setDayConditions();
            }
        }

        protected override void Update()
        {
            try
            {
                if (!BoltNetwork.isClient)
                {
                    if (MoreEnemiesMain.MoreEnemiesBool)
                    {
                        base.Update();
                        // Written after base.Update on every frame while on, so any value base
                        // assigns to maxActiveMutants during that frame is replaced.
                        this.maxActiveMutants = MoreEnemiesMain.MaxActiveMutants;
                    }
                    else
                    {
                        base.Update();
                    }
                }
                else
                {
                    base.Update();
                }
            }
            catch (Exception ex)
            {
                ModAPI.Log.Write("Exception thrown: " + ex.ToString(), "MoreEnemies2");
                base.Update();
            }
        }

        protected override void setupCreepySpawn(spawnMutants spawn)
        {
            try
            {
                if (!BoltNetwork.isClient)
                {
                    if (MoreEnemiesMain.MoreEnemiesBool)
                    {
                        // Base first, then the creepy group's amounts are overwritten. Any type
                        // not listed here keeps the value base gave it.
                        base.setupCreepySpawn(spawn);
                        spawn.amount_vags = MoreEnemiesMain.enemy_vags;
                        spawn.amount_armsy = MoreEnemiesMain.enemy_armsy;
                        spawn.amount_fat = MoreEnemiesMain.enemy_fat;
                        // The skinny pale count in the creepy group is always forced to 0 here
                        // rather than taken from a field.
                        spawn.amount_skinny_pale = 0;
                        spawn.amount_baby = MoreEnemiesMain.enemy_baby;
                    }
                    else
                    {
                        base.setupCreepySpawn(spawn);
                    }
                }
                else
                {
                    base.setupCreepySpawn(spawn);
                }
            }
            catch (Exception ex)
            {
                ModAPI.Log.Write("Exception thrown: " + ex.ToString(), "MoreEnemies2");
                base.setupCreepySpawn(spawn);
            }
        }

        protected override void setupPaleSpawn(spawnMutants spawn)
        {
            try
            {
                if (!BoltNetwork.isClient)
                {
                    if (MoreEnemiesMain.MoreEnemiesBool)
                    {
                        base.setupPaleSpawn(spawn);
                        spawn.amount_pale = MoreEnemiesMain.enemy_pale;
                        // Pale, regular and skinny groups are all given a leader while on. Creepy
                        // and skinny pale groups are not.
                        spawn.leader = true;
                    }
                    else
                    {
                        base.setupPaleSpawn(spawn);
                    }
                }
                else
                {
                    base.setupPaleSpawn(spawn);
                }
            }
            catch (Exception ex)
            {
                ModAPI.Log.Write("Exception thrown: " + ex.ToString(), "MoreEnemies2");
                base.setupPaleSpawn(spawn);
            }
        }

        protected override void setupRegularSpawn(spawnMutants spawn)
        {
            try
            {
                if (!BoltNetwork.isClient)
                {
                    if (MoreEnemiesMain.MoreEnemiesBool)
                    {
                        base.setupRegularSpawn(spawn);
                        // Only male, female and fireman amounts are replaced; the rest of the
                        // regular group keeps base values.
                        spawn.amount_male = MoreEnemiesMain.enemy_male;
                        spawn.amount_female = MoreEnemiesMain.enemy_female;
                        spawn.amount_fireman = MoreEnemiesMain.enemy_fireman;
                        spawn.leader = true;
                    }
                    else
                    {
                        base.setupRegularSpawn(spawn);
                    }
                }
                else
                {
                    base.setupRegularSpawn(spawn);
                }
            }
            catch (Exception ex)
            {
                ModAPI.Log.Write("Exception thrown: " + ex.ToString(), "MoreEnemies2");
                base.setupRegularSpawn(spawn);
            }
        }

        protected override void setupSkinnyPaleSpawn(spawnMutants spawn)
        {
            try
            {
                if (!BoltNetwork.isClient)
                {
                    if (MoreEnemiesMain.MoreEnemiesBool)
                    {
                        base.setupSkinnyPaleSpawn(spawn);
                        // Only the skinny pale amount changes in this group; leader is left as
                        // base set it.
                        spawn.amount_skinny_pale = MoreEnemiesMain.enemy_skinny_pale;
                    }
                    else
                    {
                        base.setupSkinnyPaleSpawn(spawn);
                    }
                }
                else
                {
                    base.setupSkinnyPaleSpawn(spawn);
                }
            }
            catch (Exception ex)
            {
                ModAPI.Log.Write("Exception thrown: " + ex.ToString(), "MoreEnemies2");
                base.setupSkinnyPaleSpawn(spawn);
            }
        }

        protected override void setupSkinnySpawn(spawnMutants spawn)
        {
            try
            {
                if (!BoltNetwork.isClient)
                {
                    if (MoreEnemiesMain.MoreEnemiesBool)
                    {
                        base.setupSkinnySpawn(spawn);
                        // Both skinny amounts come from the static fields, so with their starting
                        // value of 0 this group spawns no skinny mutants of either kind.
                        spawn.amount_female_skinny = MoreEnemiesMain.enemy_female_skinny;
                        spawn.amount_male_skinny = MoreEnemiesMain.enemy_male_skinny;
                        spawn.leader = true;
                    }
                    else
                    {
                        base.setupSkinnySpawn(spawn);
                    }
                }
                else
                {
                    base.setupSkinnySpawn(spawn);
                }
            }
            catch (Exception ex)
            {
                ModAPI.Log.Write("Exception thrown: " + ex.ToString(), "MoreEnemies2");
                base.setupSkinnySpawn(spawn);
            }
        }
    }
}
