// The scene registry: what the engine would load from scene files, built by code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        /// <summary>
        /// Builders keyed by scene name; calling one creates that scene's objects.
        /// </summary>
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void Register(string name, Action build)
        {
            // Indexer assignment, so registering a name twice keeps only the later builder.
            builders[name] = build;
        }

        public static bool Load(string name)
        {
            Action build;
            // An unknown name returns false before anything is unloaded, so the current scene
            // stays.
            if (!builders.TryGetValue(name, out build))
            {
                Console.WriteLine("scene " + name + " is not registered yet");
                return false;
            }
            EngineHost.UnloadScene();
            EngineHost.BeginLoad();
            // EndLoad sits in finally, so a builder that throws still ends the load before the
            // exception reaches the caller.
            try
            {
                build();
            }
            finally
            {
                EngineHost.EndLoad();
            }
            Console.WriteLine("scene " + name + " loaded");
            return true;
        }
    }
}
