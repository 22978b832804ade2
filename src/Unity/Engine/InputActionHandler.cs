using System;
using System.Collections.Generic;
using UnityEngine;

namespace Braravex.Unity.Engine
{
    /// <summary>
    /// Runs actions when their keys go down; the owner must call Update each frame.
    /// </summary>
    public class InputActionHandler
    {
        private readonly Dictionary<KeyCode, Action> actions = new Dictionary<KeyCode, Action>();

        public void AddAction(KeyCode key, Action action)
        {
            Action existing;
            actions.TryGetValue(key, out existing);
            actions[key] = existing + action;
        }

        public void Update()
        {
            foreach (var pair in actions)
            {
                if (Input.GetKeyDown(pair.Key)) pair.Value();
            }
        }
    }
}
