/*
 * Declares a struct pairing a score with an id, and four quality levels from Worst to High.
 */
using UnityEngine;

public struct RankNode
{
    public int score;
    public int id;
}
 public enum Quality
{
    Worst,
    Low,
    Medium,
    High,
}
