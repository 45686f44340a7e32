using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class TransformTweenBehaviour : PlayableBehaviour
{
    // The position at the clip's start and the one at its end; the mixer moves between them.
    public Vector3 startPosition;
    public Vector3 endPosition;
}
