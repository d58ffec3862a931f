/*
 * Adds a mod-bound hotkey to the title screen that starts a new creative game on normal difficulty
 * with permadeath on.
 */
using UnityEngine;
using TheForest.Utils;
using ModAPI.Attributes;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using TheForest.Mannequins;


namespace horde_mode
{
    internal class OverwriteTitleScreen : TitleScreen
    {
        protected override void Update()
        {
            // The base update runs first on every frame, so the stock title-screen behaviour stays
            // alongside the hotkey check.
            base.Update();
            if (ModAPI.Input.GetButtonDown("horde_mode", "horde_mode"))
            {
                GameSetup.SetGameType(GameSetup.GameTypes.Creative);
                OnNewGame(GameSetup.DifficultyModes.Normal);
                Cheats.PermaDeath = true;
            }
        }
    }
}
