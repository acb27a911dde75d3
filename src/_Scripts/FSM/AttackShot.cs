/*
 * Moves the actor toward a mid-shot position derived from the actor and the ball, just as the
 * patrol state does.
 */
using UnityEngine;

namespace _Scripts.FSM {
    public class AttackShot : FSMState {
        private Vector3 targetShot;
        private Vector3 targetDir;
        private Vector2 otherAi;
        
        public AttackShot(Actor actor) {
            this.actor = actor;
        }

        public override Vector2 GetDirection() {
            // The target is recalculated each time a direction is requested.
            targetShot = FSMUtils.GetMidShotPos(actor, Ball.Instance);

            return FSMUtils.ActorMoveTowardsTarget(actor, targetShot);
        }
    }
}
