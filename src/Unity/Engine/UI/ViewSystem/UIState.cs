/*
 * Pairs a name with the set of panels shown while the UI is in that state, and the set drops
 * duplicate panels. States have no equality override, so two states with the same name are still
 * distinct to the state machine.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Braravex.Unity.Engine.UI.ViewSystem
{
    public class UIState
    {
        private readonly string name;
        private readonly HashSet<UIPanel> panels;

        public UIState(string name, UIPanel panelToShow) : this(name, new[] { panelToShow })
        {
        }

        public UIState(string name) : this(name, new UIPanel[0])
        {
        }

        public UIState(string name, params UIPanel[] panelsToShow)
        {
            this.name = name;
            panels = new HashSet<UIPanel>(panelsToShow);
        }

        public string Name
        {
            get { return name; }
        }

        public HashSet<UIPanel> Panels
        {
            get { return panels; }
        }

        public override string ToString()
        {
            return Name;
        }

    }
}
