/*
 * Polls Unity input on every Tick and raises OnBack on the single frame the Escape key goes down,
 * which Unity also reports for the Android back button; with no subscribers nothing fires.
 */
using System;
using Braravex.Engine;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Braravex
{
    public class AndroidButtonEventDispatcher : ISystem, ITickable, ITickableSystem
    {
        public event Action OnBack;

        public AndroidButtonEventDispatcher ()
        {
        }

        public void Tick()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (OnBack != null)
                {
                    OnBack();
                }
            }
        }

        public void Initialize()
        {
        }

        public void Reset()
        {
        }
    }
}
