using UnityEngine;
using UnityEngine.Playables;

public class TransformTweenMixerBehaviour : PlayableBehaviour
{
    /// <summary>
    /// Averages the position of all clips by their weights and moves the bound Transform there.
    /// </summary>
    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        Transform trackBinding = playerData as Transform;

        if (trackBinding == null)
        {
            return;
        }

        int inputCount = playable.GetInputCount();
        float totalWeight = 0f;
        Vector3 accumulatedPosition = Vector3.zero;

        for (int i = 0; i < inputCount; i++)
        {
            float weight = playable.GetInputWeight(i);

            ScriptPlayable<TransformTweenBehaviour> inputPlayable = (ScriptPlayable<TransformTweenBehaviour>)playable.GetInput(i);
            TransformTweenBehaviour input = inputPlayable.GetBehaviour();

            // Clip progress is time over duration, from the start position to the end position.
            Vector3 clipPosition = Vector3.Lerp(input.startPosition, input.endPosition, (float)(inputPlayable.GetTime() / inputPlayable.GetDuration()));
            accumulatedPosition += clipPosition * weight;
            totalWeight += weight;
        }

        // Only while some clip plays; between clips the Transform stays where the last one left it.
        if (totalWeight > 0f)
        {
            trackBinding.position = accumulatedPosition / totalWeight;
        }
    }
}
