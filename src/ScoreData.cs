/*
 * An editor-created asset of plain score counters and one float, with no logic; the values change
 * only when other code writes them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ScoreData", menuName = "ScriptableObjects/ScoreData", order = 3)]
public class ScoreData : ScriptableObject
{
    public int saidai;

    public int maisuu;

    public int tixyuusin;

    public int kixyori;

    public int nopan;

    public int taiho;

    public int satuei;

    public float clea;
}
