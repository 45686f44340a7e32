/*
 * An editor-created asset that holds settings values as plain public fields and has no logic of
 * its own. Any code holding a reference to the same asset instance reads and writes the same
 * values.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "OptionData", menuName = "ScriptableObjects/OptionData", order = 2)]
public class OptionData : ScriptableObject
{
    public float camera;

    // 光の強さ
    public float light;

    public bool kakutoku;    // 獲得
    public bool post;
    public bool frame;
    public bool keisan;
    public bool xziku;
    public bool yziku;
    public bool tutorial;    // チュートリアル
    public bool key;         // キー

    // 音量（BGM、BGV、SE、Voice）
    public float bgm;
    public float bgv;
    public float se;
    public float voice;

    public bool ihuku;
    public bool sitagi;  // 下着
    public bool jk;      // JK
    public bool js;      // JS

    public int chara;      // キャラクター指定
    public int gasitu;     // 画質設定
    public int kaizoudo;   // 解像度

    /// <summary>
    /// Nothing in this class applies these values; they take effect only where other code reads
    /// them.
    /// </summary>
    public bool full;      // フルスクリーン
    public float haikei;
    public bool buturimune;
    public bool buturihuku;
}
