/*
 * Runs four Tickers, at 100 ms and 1 ms, each with and without multiple callbacks, at a forced 30
 * fps for about one second of unscaled time, and counts each ticker's OnTick callbacks. Start
 * creates the tickers and a dictionary from each ticker to its callback count. It then starts a
 * coroutine that sets isEvaluating after the first end of frame and clears it after the delay.
 * Update feeds unscaled frame time in milliseconds only while that flag is set. Evaluate then logs
 * each ticker's internal tick count, its callback count and an expected value.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

namespace Braravex.Engine.Testing
{
    /// <summary>
    /// A MonoBehaviour to test and comapre Ticker's behaviour concerning DoMultipleCallbacksOnOverflow.
    /// Different tickers are compared, their actual counting and the number of mutliple callbacks send is logged.
    /// </summary>
    public class TickerTestMB : MonoBehaviour
    {
        private Ticker tickerOverflow100ms;
        private Ticker tickerNoOverflow100ms;
        private Ticker tickerOverflow1ms;
        private Ticker tickerNoOverflow1ms;
        private float startTime;
        private Dictionary<Ticker, int> tickers;
        private bool isEvaluating;

        private void Start()
        {
            // vSync must be off, or Unity ignores targetFrameRate; the 30 fps value is also the
            // cap that Evaluate uses for tickers without multiple callbacks.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 30;
            // Taken here, before the coroutine enables ticking after the first end of frame, so
            // the measured duration runs slightly longer than the ticking window.
            startTime = Time.unscaledTime;

            tickerOverflow100ms = new Ticker(100d, true, "tickerOverflow100ms");
            tickerNoOverflow100ms = new Ticker(100d, false, "tickerNoOverflow100ms");
            tickerOverflow1ms = new Ticker(1d, true, "tickerOverflow1ms");
            tickerNoOverflow1ms = new Ticker(1d, false, "tickerNoOverflow1ms");

            tickers = new Dictionary<Ticker, int>
            {
                { tickerOverflow100ms, 0 },
                { tickerNoOverflow100ms, 0 },
                { tickerOverflow1ms, 0 },
                { tickerNoOverflow1ms, 0 }
            };

            foreach (var tickerEntry in tickers.Keys)
            {
                tickerEntry.OnTick += (Ticker ticker) => { HandleTickerCallback(ticker); };
            }

            StartCoroutine(ExecuteDelayedCo(1f, Evaluate));
        }

        private void Update()
        {
            if (!isEvaluating)
            {
                return;
            }

            // Callbacks write counts back into the dictionary while this loop runs, so the loop
            // walks a copied array of the keys instead of the live collection.
            foreach (var ticker in tickers.Keys.ToArray())
            {
                ticker.Update(Time.unscaledDeltaTime * 1000);
            }
        }

        private void Evaluate()
        {
            StringBuilder messageBuilder = new StringBuilder();
            float endTime = Time.unscaledTime;
            float duration = endTime - startTime;
            float durationInMs = duration * 1000;

            messageBuilder.AppendLine("TickerTestMB Results:");
            messageBuilder.Append("Duration: ");
            messageBuilder.AppendLine(durationInMs.ToString());

            foreach (var pair in tickers)
            {
                // With about 1000 ms measured, the 100 ms tickers expect 10 ticks and the 1 ms
                // tickers expect 1000.
                int ticksInFrames = Mathf.RoundToInt(durationInMs / (float)pair.Key.TickRateMs);
                // Without multiple callbacks a Ticker fires at most once per Update, so about 30
                // frames in one second cap the 1 ms case at min(1000, 30) = 30.
                int expectedTicks = pair.Key.DoMultipleCallbacksOnOverflow ? ticksInFrames : Mathf.Min(ticksInFrames, Application.targetFrameRate);

                messageBuilder.Append(pair.Key.Name);
                messageBuilder.Append(": ElapsedTicksInternal=");
                messageBuilder.Append(pair.Key.ElapsedTicks.ToString());
                messageBuilder.Append(", ElapsedTicksFromCallbacks=");
                messageBuilder.Append(pair.Value.ToString());
                messageBuilder.Append(" (Expected=");
                messageBuilder.Append(expectedTicks.ToString());
                messageBuilder.Append(")");
                messageBuilder.AppendLine();
            }

            Debug.Log(messageBuilder.ToString());
        }

        private void HandleTickerCallback(Ticker ticker)
        {
            tickers[ticker] = tickers[ticker] + 1; 
        }

        private IEnumerator ExecuteDelayedCo(float delay, Action onComplete)
        {
            // Ticking starts only after the current frame has finished, so Start's own frame is
            // excluded from the counts.
            yield return new WaitForEndOfFrame();

            isEvaluating = true;
            
            yield return new WaitForSeconds(delay);

            isEvaluating = false;

            // Runs after isEvaluating is cleared, so no further Update adds ticks while the
            // results are read.
            onComplete();
        }
    }
}
