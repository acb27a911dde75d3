/*
 * Abstract base for states that hold an actor and return a Vector2 direction.
 */
using UnityEngine;

namespace _Scripts.FSM
{
    public abstract class FSMState
    {
        protected Actor actor;

        public abstract Vector2 GetDirection();
    }
}
