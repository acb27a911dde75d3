using UnityEngine;

namespace _Scripts.FSM
{
    public static class FSMUtils
    {
        /// <summary>
        /// The carrier heads for a spot on the centre line just past its dunk line; anyone else
        /// heads for the ball.
        /// </summary>
        public static Vector3 GetMidShotPos(Actor actor, Ball ball)
        {
            if (ball.IsBallCatcher(actor))
            {
                float z = HelpUtil.AimY + 5;
                return new Vector3(0, 0, actor.teamType == E_TeamType.Player ? z : -z);
            }
            return ball.transform.position;
        }

        /// <summary>
        /// The xz direction (x, z) to the target, zero once the actor is there.
        /// </summary>
        public static Vector2 ActorMoveTowardsTarget(Actor actor, Vector3 target)
        {
            Vector2 dir = new Vector2(target.x - actor.transform.position.x, target.z - actor.transform.position.z);
            if (dir.magnitude < 1)
            {
                return Vector2.zero;
            }
            return dir.normalized;
        }
    }
}
