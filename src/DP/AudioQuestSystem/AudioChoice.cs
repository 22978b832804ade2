/*
 * Describes one answer button on an audio node and picks which node comes next, drawing a random
 * number against a success probability.
 */
using System;
using Braravex.Unity.Engine.Audio;
using UnityEngine;
using Braravex.Unity.Engine.Localization;

namespace Braravex.DP.AudioQuestSystem
{
    public class AudioChoice
    {
        public AudioChoice()
        { 
            
        }

        public string button_text { get; set; }

        public int target_success { get; set; }

        public int target_failure { get; set; }

        public double probability { get; set; }

        public string ButtonText { get { return new LocalizationKey(button_text).GetTranslation(); } }

        /// <summary>
        /// UnityEngine.Random.value lies in 0..1, so with probability 0.7 a draw of 0.5 gives
        /// target_success and a draw of 0.8 gives target_failure; any probability of 1 or more
        /// always gives success.
        /// </summary>
        public int ChooseAndGetTarget()
        {
            float rand = UnityEngine.Random.value;

            return rand <= probability ? target_success : target_failure;
        }

        public override string ToString()
        {
            return string.Format("[AudioChoice: button_text={0}, target_success={1}, target_failure={2}, probability={3}]", button_text, target_success, target_failure, probability);
        }

    }
}
