/*
 * Saves the isKinematic flag of each Rigidbody that GetComponentsInChildren returns at
 * construction. Disable makes them all kinematic, and Enable puts each back to its saved flag.
 * Bodies added later are not tracked.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
    public class RigidbodyDisabler
    {
        Dictionary<Rigidbody, bool> kinematicSettings;

        public RigidbodyDisabler(GameObject gameObject) {
            Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>();
            kinematicSettings = new Dictionary<Rigidbody, bool>();
            foreach (Rigidbody body in rigidbodies) {
                kinematicSettings.Add(body, body.isKinematic);
            }
        }

        public void Disable() {
            foreach (KeyValuePair<Rigidbody, bool> pair in kinematicSettings) {
                pair.Key.isKinematic = true;
            }
        }

        public void Enable() {
            foreach (KeyValuePair<Rigidbody, bool> pair in kinematicSettings) {
                Rigidbody body = pair.Key;
                // Before the flag returns, each body is put to sleep and its velocity and drag are
                // set to zero; drag is not restored from any saved value.
                body.Sleep();
                body.velocity = Vector3.zero;
                body.drag = 0;
                body.isKinematic = pair.Value;
            }
        }
    }
}
