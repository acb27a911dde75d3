/*
 * Declares ten movement states, with None as the zero default.
 */
using UnityEngine;

public enum E_MoveType
{
  None, Idle,Fly,Bump,Hold,Runing,Sprinting,Dunk,Win,Lose
}
