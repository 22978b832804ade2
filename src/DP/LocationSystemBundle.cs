/*
 * Registers location and compass input providers: keyboard-override versions inside the Unity
 * Editor, and plain LocationInputProvider and CompassInputProvider instances with fixed
 * constructor arguments everywhere else.
 */
using Braravex.Engine;
using Braravex.Engine.Input;
using UnityEngine;

namespace Braravex.DP
{
    public class LocationSystemBundle : SystemBundle
    {
        public LocationSystemBundle()
        {
            if (Application.isEditor)
            {
                Add<LocationInputProvider, KeyboardOverrideLocationInputProvider>();
                Add<CompassInputProvider>(new KeyboardOverrideCompassInputProvider(5));
            }
            else
            {
                Add(new LocationInputProvider(5, 1, true));
                Add(new CompassInputProvider(5));   
            }
        }
    }
}
