/*
 * Declares two actor kinds and, at top level, three inventory categories.
 */
using UnityEngine;

public enum E_ActorType
{
    Ai,
    MyPlayer,
}



    public enum E_InventoryType
    {
        Role,
        Scene,
        Ball,
    }
