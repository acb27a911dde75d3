/*
 * Declares eight unlock categories, with None as the zero default.
 */
using UnityEngine;

public enum E_UnlockType
{
    None,
    Steal,
    Bump,
    Score,
    Win,
    Exp,
    Rank,
    Money,
}
