using UnityEngine;

/// <summary>
/// One flag per tutorial topic; renaming a field drops its saved value in existing assets.
/// </summary>
[CreateAssetMenu(fileName = "TutorealData", menuName = "ScriptableObjects/TutorealData", order = 1)]
public class TutorealData : ScriptableObject
{
    public bool keisatu; // 警察についてのtutoreal
    public bool keikai; // 警戒状態についてのチュートリアル
    public bool slow; // スローモーション演出の解説
    public bool sokkou; // 即行の解説
    public bool nekogoe; // 猫の声の解説
    public bool battry; // バッテリーの解説
    public bool menu;  // メニューの解説
    public bool satuei; // カメラ機能の解説
    public bool point; // ポイント条件の解説
    public bool bgm; // BGM変更可能を促すメッセージを流す
    public bool rensha; // 連写パート
}
