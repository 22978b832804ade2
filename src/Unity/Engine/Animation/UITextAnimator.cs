/*
 * Typewriter effect for a UI Text. Characters wait in a queue capped at maxCharCount. Each Update
 * that passes the interval moves one character into displayString and the Text and reports it
 * through onDisplayStringUpdated; onAnimationStopped fires when the queue runs dry. AddText and
 * SetText can both skip the queue to show text at once, and the three protected hooks are virtual
 * for subclasses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.Unity.Engine.Animation
{
    public class UITextAnimator
    {
        private readonly Text textContainer;
        private readonly float updateInterval;
        private readonly float updateIntervalAfterPunctuation;
        private readonly int maxCharCount;
        private readonly Action<string> onDisplayStringUpdated;
        private readonly Action onAnimationStopped;

        private string displayString;
        
        private float timer;

        private Queue<char> charBuffer;
        private char lastPrintedChar;

        public UITextAnimator(Text textContainer, float updateInterval, float updateIntervalAfterPunctuation, 
                              int maxCharCount, Action<string> onDisplayStringUpdated, Action onAnimationStopped)
        {
            this.textContainer = textContainer;
            this.textContainer.text = string.Empty;
            this.onDisplayStringUpdated = onDisplayStringUpdated;
            this.onAnimationStopped = onAnimationStopped;
            this.updateInterval = updateInterval;
            this.updateIntervalAfterPunctuation = updateIntervalAfterPunctuation;
            this.maxCharCount = maxCharCount;
            displayString = string.Empty;
            // Here maxCharCount is only the initial queue capacity, and the limit itself is
            // enforced in Enqueue. A negative value throws from the Queue constructor.
            charBuffer = new Queue<char>(maxCharCount);
        }

        private bool BufferIsEmpty
        {
            get {
                return charBuffer.Count == 0;
            }
        }

        private char NextChar
        {
            get {
                return charBuffer.Peek();
            }
        }

        public void AddText(string text, bool clearCurrentBuffer = false, bool animate = true)
        {
            // Counted before any clearing, so OnAnimationStarted fires only when nothing was
            // pending before this call.
            int charBufferCount = charBuffer.Count;
            if (clearCurrentBuffer) {
                charBuffer.Clear();
            }

            if (animate) {
                if (charBufferCount == 0) {
                    OnAnimationStarted();
                }
                Enqueue(text.ToCharArray());
            } else {
                // Appends directly while any queued characters stay queued, so those print after
                // this text.
                displayString += text;
                textContainer.text = displayString;
                OnDisplayStringUpdated(displayString);
            }
        }

        public void SetText(string text, bool animate = true)
        {
            // Reset to a letter so that printing the first character of the new text subtracts the
            // normal interval, not the after-punctuation one.
            lastPrintedChar = 'A';

            if (animate) {
                // The Text keeps showing its old content until the first new character prints.
                displayString = string.Empty;
                charBuffer.Clear();
                Enqueue(text.ToCharArray());
                OnAnimationStarted();
            }  else {
                // Pending characters of the old text are dropped, which ends its animation.
                if (!BufferIsEmpty) {
                    Stop();
                }
                displayString = text;
                textContainer.text = displayString;
                OnDisplayStringUpdated(displayString);
            }
        }

        public void Stop()
        {
            // Already printed text stays, and onAnimationStopped fires even when nothing was
            // pending.
            charBuffer.Clear();
            OnAnimationStopped();
        }

        public void Update()
        {
            // An idle animator does not advance the timer, but any remainder left from the last
            // character carries into the next animation.
            if (BufferIsEmpty) {
                return;
            }

            timer += LorriDex.Engine.CustomTime.DeltaTime;
            if (timer > updateInterval) {
                // lastPrintedChar is the character before the one about to print. With interval
                // 0.05 and 0.3 after punctuation, the tick after a period subtracts 0.3 from about
                // 0.06, leaving roughly -0.24, and prints the next character; the one after that
                // then waits about 0.29 seconds.
                if (char.IsPunctuation(lastPrintedChar)) {
                    timer -= updateIntervalAfterPunctuation;
                } else {
                    timer -= updateInterval;
                }
                // Only one character prints per Update, however large the frame's delta time.
                Next();
                if (BufferIsEmpty) {
                    OnAnimationStopped();
                }
            }
        }

        protected virtual void OnAnimationStopped()
        {
            if (onAnimationStopped != null) {
                onAnimationStopped();
            }
        }

        protected virtual void OnAnimationStarted()
        {
        }

        protected virtual void OnDisplayStringUpdated(string displayString)
        {
            if (onDisplayStringUpdated != null) {
                onDisplayStringUpdated(displayString);
            }
        }

        private void Enqueue(char[] chars)
        {
            for (int i = 0; i < chars.Length; i++) {
                // Characters beyond the cap are dropped, not deferred: with maxCharCount 5 and 3
                // pending, only the first 2 characters of a new string are queued.
                if (charBuffer.Count >= maxCharCount) {
                    return;
                }
                charBuffer.Enqueue(chars[i]);
            }
        }

        private void Next()
        {
            char charToPrint = charBuffer.Dequeue();
            lastPrintedChar = charToPrint;
            displayString += charToPrint;
            textContainer.text = displayString;
            OnDisplayStringUpdated(displayString);
        }

		public override string ToString ()
		{
			return string.Format ("[UITextAnimator: text={0}, updateInterval={1}, maxCharCount={2}, onDisplayStringUpdated={3}, displayString={4}]", textContainer, updateInterval, maxCharCount, onDisplayStringUpdated, displayString);
		}
    }
}
