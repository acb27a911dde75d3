/*
 * Declares six mode states, with Game as the zero default.
 */
using UnityEngine;

public enum E_ModeStateType
{
    Game,
    Time,
    Playoff,
    Tournament,
    Tutorial,
    Five
}
