/*
 * Shows a live list of labelled values under an existing RectTransform. Register adds a text row
 * bound to a value callback, and each Tick rewrites every row from its callback. Destroy removes
 * the rows before the root. Rows keep their registration order, which is also the order in which
 * they are updated.
 */
using System;
using System.Collections.Generic;
using Braravex;
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.Engine.UI
{
    public class DataLoggerWidget : UIWidget
    {

        private List<Element> elements;
        public DataLoggerWidget(RectTransform rootInstance) : base(rootInstance)
        {
            elements = new List<Element>();
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        /// <summary>
        /// One row: an instance of the SimpleTextWidget prefab whose Text shows the label next to
        /// the callback's latest value.
        /// </summary>
        private class Element : UIWidget
        {
            public Element(string label, Func<object> func) : base(PREFAB_PATH)
            {
                this.label = label;
                txt = Root.FindComponent<Text>(null);
                this.func = func;
            }

            const string PREFAB_PATH = "SimpleTextWidget";
            private readonly string label;
            private readonly Text txt;
            private readonly Func<object> func;

            public void Tick()
            {
                // The callback runs on every tick, and a null result makes ToString throw.
                txt.text = label + ": " + func().ToString();
            }
        }

        public void Register(string label, Func<object> func)
        {
            var element = new Element(label, func);
            element.SetParent(Root,false);
            elements.Add(element);
        }

        public void Tick()
        {
            foreach (var element in elements)
            {
                element.Tick();
            }
        }

        public override void Destroy()
        {
            foreach (var element in elements)
            {
                element.Destroy();
            }

            base.Destroy();
           
        }
    }
}
