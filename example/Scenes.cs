// The host's part: starts a scene by its command-line name, as Unity would load it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Scenes
    {
        // command-line name -> (Unity scene name, registers its assets and builder)
        public static readonly Dictionary<string, (string Scene, Action Setup)> All = new Dictionary<string, (string, Action)>
        {
            { "solitaire", (SolitaireScene.SceneName, SolitaireScene.Setup) },
            { "kanban", (KanbanScene.SceneName, KanbanScene.Setup) },
            { "inventory", (InventoryScene.SceneName, InventoryScene.Setup) },
            { "kids", (KidsScene.SceneName, KidsScene.Setup) },
            { "dino", (DinoScene.SceneName, DinoScene.Setup) },
        };

        // Clears the engine, registers the scene and loads it; returns false for an unknown name.
        public static bool Start(string name)
        {
            if (!All.TryGetValue(name, out var scene))
            {
                return false;
            }
            Engine.Reset();
            // A request sent in a frame has its answer by the next, so runs don't depend on the network's timing.
            Engine.AfterUpdate -= UnityWebRequest.WaitAll;
            Engine.AfterUpdate += UnityWebRequest.WaitAll;
            scene.Setup();
            SceneManager.LoadScene(scene.Scene);
            Engine.Frame();
            return true;
        }
    }
}
