/*
 * Keeps a rolling log of at most maxLines lines and renders it through a PolderUITextAnimator:
 * earlier lines are set at once and the newest one is passed to AddText. Update must be called
 * each frame to drive that text animator.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.Unity.Engine.Animation
{
    public class PolderUITextConsoleAnimator
    {
        private readonly PolderUITextAnimator uiTextAnimator;
        private readonly Text target;
        private readonly int maxLines;
        private Queue<string> consoleLog;

        public PolderUITextConsoleAnimator(Text target, int maxLines)
        {
            if (maxLines < 1) {
                throw new IndexOutOfRangeException("maxLines must be equal to or greater than 1.");
            }
            this.maxLines = maxLines;
            uiTextAnimator = new PolderUITextAnimator(target, null, null);
            consoleLog = new Queue<string>();
        }

        public void Update()
        {
            uiTextAnimator.Update();
        }

        public void Print(string text)
        {
            // Once the log is full the oldest line drops out. With maxLines 3 and log a,b,c,
            // printing d removes a, sets b and c each followed by a line break, and adds d, which
            // leaves the log as b,c,d.
            if (consoleLog.Count > maxLines - 1) {
                consoleLog.Dequeue();
            }

            StringBuilder updateText = new StringBuilder();
            foreach (string s in consoleLog) {
                updateText.Append(s);
                updateText.AppendLine();
            }

            string textToSet = updateText.ToString();
            uiTextAnimator.SetText(textToSet, false);
            uiTextAnimator.AddText(text, true, true);

            // Enqueued only after rendering, so the new line is not also part of the prefix built
            // above.
            consoleLog.Enqueue(text);
        }

        public void PrintBlankLine()
        {
            Print(string.Empty);
        }

        public void Clear()
        {
            consoleLog.Clear();
            uiTextAnimator.SetText(string.Empty, false);
        }

        public virtual void Stop()
        {
            uiTextAnimator.Stop();
        }
    }
}
