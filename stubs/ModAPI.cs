// Stand-in for ModAPI, the mod loader of The Forest: buttons, log and console, and the host's part of loading the mods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ModAPI.Attributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExecuteOnGameStart : Attribute { }
}

namespace ModAPI
{
    public static class Input
    {
        static readonly Dictionary<string, int> pressedFor = new();

        public static bool GetButtonDown(string button, string mod) =>
            pressedFor.TryGetValue(mod + "/" + button, out var frame) && frame == Time.frameCount;

        // Host side: the player presses a mod's button, down for the next frame only
        public static void Press(string mod, string button) => pressedFor[mod + "/" + button] = Time.frameCount + 1;
    }

    public static class Log
    {
        public static void Write(string text, string mod) => System.Console.WriteLine($"[{mod} log] {text}");
    }

    public static class Console
    {
        public static void Write(string text, string mod) => System.Console.WriteLine($"[{mod}] {text}");
    }

    // Host side: loads the mod assembly, where the game creates one of its classes creates the mod's subclass of it
    // instead, and at game start calls every [ExecuteOnGameStart] method
    public static class Loader
    {
        static Assembly mods;

        public static void Load(Assembly assembly)
        {
            mods = assembly;
            GameObject.ClassFor = type => assembly.GetTypes().FirstOrDefault(t => t.BaseType == type) ?? type;
        }

        public static void StartGame()
        {
            foreach (var method in mods.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                if (method.IsDefined(typeof(Attributes.ExecuteOnGameStart)))
                    method.Invoke(null, null);
        }
    }
}
