/*
 * Picks one event at random, weighted by the probability at the same index, and sends it once when
 * the state is entered, then finishes. The weights need not sum to one, because each is taken
 * relative to their total.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Selects one event from a list of events based on their individual probabilities and sends that event.")]
    public class SelectMultiSendEvent : FsmStateAction
    {
        [CompoundArray("Events", "Event", "Probability")]
        public FsmEvent[] events;

        public FsmFloat[] probabilities;

        public override void Reset()
        {
            events = new FsmEvent[1];
            probabilities = new FsmFloat[1];
        }

        public override void OnEnter()
        {
            if (events.Length == 0 || probabilities.Length == 0)
            {
                return;
            }

            float totalProbability = 0f;
            foreach (FsmFloat probability in probabilities)
            {
                totalProbability += probability.Value;
            }

            // With weights 1 and 3 the total is 4. A roll of 2.5 passes the first cumulative sum
            // of 1 and stops at 4, so events[1] is sent. Because the test is <=, a roll landing
            // exactly on a boundary goes to the earlier event.
            float randomValue = UnityEngine.Random.Range(0f, totalProbability);
            float cumulativeProbability = 0f;

            // The loop reads probabilities by the events index, so the two arrays are expected to
            // have the same length.
            for (int i = 0; i < events.Length; i++)
            {
                cumulativeProbability += probabilities[i].Value;
                if (randomValue <= cumulativeProbability)
                {
                    Fsm.Event(events[i]);
                    break;
                }
            }

            Finish();
        }
    }
}
