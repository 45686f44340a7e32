// Part of the stand-in for UnityEngine (Unity can't be had here): one type of each namespace that the
// project's scripts import, so that each namespace exists; the parts of the stand-in that the
// scripts call fill them in.
namespace UnityEngine.SceneManagement { public static partial class SceneManager { } }
namespace UnityEngine.Playables { public partial class PlayableAsset { } }
namespace UnityEngine.Timeline { public partial class TrackAsset { } }
namespace UnityEngine.Audio { public partial class AudioMixer { } }
namespace UnityEngine.Events { public partial class UnityEvent { } }
namespace UnityEngine.AI { public partial class NavMeshAgent { } }
