/*
 * Declares team sides, with None as the zero default.
 */
using UnityEngine;
public enum E_TeamType
{
    None,
    Player,
    Enmey
}
