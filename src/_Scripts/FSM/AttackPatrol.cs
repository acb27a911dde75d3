/*
 * Steers the actor toward a shot position worked out from the actor and the ball.
 */
using UnityEngine;

namespace _Scripts.FSM {
    public class AttackPatrol : FSMState {
        private Vector3 targetShot;

        public AttackPatrol(Actor actor) {
            this.actor = actor;
        }

        public override Vector2 GetDirection() {
            // The target is recomputed on every call, so it keeps up with the ball.
            targetShot = FSMUtils.GetMidShotPos(actor, Ball.Instance);

            return FSMUtils.ActorMoveTowardsTarget(actor, targetShot);
        }
    }
}
