// Part of the stand-in for PlayMaker (a Unity plug-in), which can't be had here.
namespace HutongGames.PlayMaker
{
    // GUIElement, Logic, ScriptControl, Convert, GameObject and UI hold PlayMaker's values (5, 8, 12, 18, 28, 55); the rest are in no known order.
    public enum ActionCategory
    {
        Animation = 0, Audio, Debug, Effects, GUI,
        GUIElement = 5, Input, Lights,
        Logic = 8, Math, Physics, Renderer,
        ScriptControl = 12, StateMachine, Time, Transform, Vector3, Camera,
        Convert = 18, Character, Color, Level, Material, Network, Rect, String, Variable, Array,
        GameObject = 28, Device, Movie, Navigation, Quaternion, GUILayout, Physics2D, Trigonometry, Vector2, Tween,
        UnityObject, Scene, SceneManagement, AI, Animator, Application, Graphics, RenderSettings, System, Vector,
        GameLogic, Events, Mesh, Particles, Sprite, Video, Canvas,
        UI = 55, Timeline, Enum, Logging, Tweening
    }

    public enum UIHint
    {
        None, TextArea, Behaviour, Script, Method, Coroutine, Animation, Tag, Layer, Description, Variable,
        ScriptComponent, Comment, NamedColor, NamedTexture, FsmName, FsmEvent, FsmFloat, FsmInt, FsmBool,
        FsmString, FsmVector3, FsmGameObject, FsmColor, FsmRect, FsmMaterial, FsmTexture, FsmQuaternion,
        FsmObject, FsmVector2, FsmEnum, FsmArray, AnimatorFloat, AnimatorBool, AnimatorInt, AnimatorTrigger,
        SortingLayer, TagMenu
    }

    public enum VariableType
    {
        Unknown = -1, Float, Int, Bool, GameObject, String, Vector2, Vector3, Color, Rect, Material, Texture,
        Quaternion, Object, Array, Enum
    }

    public enum TriggerType { OnTriggerEnter, OnTriggerStay, OnTriggerExit }
}
