/*
 * Drives an actor's movement each frame, and hit reactions take priority over steering. A hit
 * timer first runs out a Fly or Bump reaction. Outside the GAME state or during a dunk, speed
 * drops to zero. Otherwise the direction comes from the stick for the player, or from one of two
 * FSM states for the Ai, chosen by whether the actor is the ball catcher. Speed rises toward
 * maxSpeed while steering and falls while not. Above the role's sprint speed, touching an opponent
 * calls Strike, which starts timed hits on both actors.
 */
using System.Collections.Generic;
using _Scripts.FSM;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;

/// <summary>
/// Moves an actor: the player's by the move stick, an Ai's by its state. Speed builds up while
/// moving, so a long run sprints; a sprinting actor that reaches an opponent strikes it.
/// </summary>
public class BumpController : MonoBehaviour
{
    public float speed;
    /// <summary>
    /// Speeds are in units per second: from rest, acceleration 25 reaches 35 in 1.4 s, and
    /// deceleration 80 stops from 35 in about 0.44 s.
    /// </summary>
    private float maxSpeed = 35;
    private float acceleration = 25;
    private float deceleration = 80;
    /// <summary>
    /// The strike range is measured on the ground plane only.
    /// </summary>
    private float bumpDistance = 6;
    private float hitTime;
    private Vector3 flyDir;
    private bool isMoved;
    private Actor actor;
    private Dictionary<StateID, FSMState> states = new Dictionary<StateID, FSMState>();

    void Awake()
    {
        actor = GetComponent<Actor>();
        states.Add(StateID.AttackShot, new AttackShot(actor));
        states.Add(StateID.AttackPatrol, new AttackPatrol(actor));
    }

    void Update()
    {
        // AnimatorController leaves Fly and Bump alone, so their end is timed here.
        if (hitTime > 0)
        {
            // While a hit lasts there is no steering; a flung actor slides along flyDir at 30
            // units/s. When the timer crosses zero the actor returns to Idle, and the return skips
            // the rest of this frame.
            hitTime -= Time.deltaTime;
            if (actor.MoveType == E_MoveType.Fly)
            {
                Move(flyDir * 30);
            }
            if (hitTime <= 0)
            {
                actor.MoveType = E_MoveType.Idle;
            }
            return;
        }
        if (GameManager.Instance.State != GameManager.E_State.GAME || actor.MoveType == E_MoveType.Dunk)
        {
            // Speed is reset, so the actor starts again from rest when play resumes.
            speed = 0;
            return;
        }
        bool isCatcher = Ball.Instance.IsBallCatcher(actor);
        Vector2 dir = GetDirection(isCatcher);
        if (dir.magnitude > 0.1f)
        {
            // The stick's x maps to world x and its y to world z.
            transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.y));
            speed = Mathf.Min(speed + acceleration * Time.deltaTime, maxSpeed);
        }
        else
        {
            speed = Mathf.Max(speed - deceleration * Time.deltaTime, 0);
        }
        Move(transform.forward * speed);
        // A strike needs speed above the role's sprint speed and an actor that is not the catcher.
        // Only the first opponent within range that is neither flying nor dunking is struck, one
        // per frame.
        if (speed > actor.roleAttri.m_SprintSpeed && !isCatcher)
        {
            foreach (Actor other in GameManager.Instance.actorList)
            {
                Vector3 d = other.transform.position - transform.position;
                d.y = 0;
                if (other.teamType != actor.teamType && other.MoveType != E_MoveType.Fly && other.MoveType != E_MoveType.Dunk && d.magnitude < bumpDistance)
                {
                    Strike(other, d.normalized);
                    break;
                }
            }
        }
    }

    Vector2 GetDirection(bool isCatcher)
    {
        if (actor.actorType == E_ActorType.MyPlayer)
        {
            Vector2 dir = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            // The first stick push past the 0.1 dead zone starts hiding the game menu's hand, and
            // only once.
            if (!isMoved && dir.magnitude > 0.1f)
            {
                isMoved = true;
                (ShellManager.Instance.menuMap[E_MenuType.GameMenu] as GameMenu).StartHideHand();
            }
            return dir;
        }
        ModeStateManager mode = GameManager.Instance.modeManager;
        // In the tutorial's first step the opponent stands still.
        if (mode.type == E_ModeStateType.Tutorial && mode.tutorNum == 0)
        {
            return Vector2.zero;
        }
        // An Ai that is the catcher follows AttackShot; otherwise it follows AttackPatrol.
        return states[isCatcher ? StateID.AttackShot : StateID.AttackPatrol].GetDirection();
    }

    void Strike(Actor other, Vector3 dir)
    {
        // The victim drops the ball and is flung along dir, pointing from striker to victim, for
        // 0.5 s. The striker takes a 0.3 s Bump with zero direction, and only Fly moves during a
        // hit.
        Ball.Instance.DropBall(other);
        other.bumpController.Hit(E_MoveType.Fly, dir);
        Hit(E_MoveType.Bump, Vector3.zero);
        GameCamera.Instance.Shake();
        if (LocalDataManager.isVibrating())
        {
            Handheld.Vibrate();
        }
        AudioManager.Instance.PlaySound(SoundIds.Game_bump);
    }

    public void Hit(E_MoveType type, Vector3 dir)
    {
        actor.MoveType = type;
        hitTime = type == E_MoveType.Fly ? 0.5f : 0.3f;
        speed = 0;
        flyDir = dir;
    }

    void Move(Vector3 velocity)
    {
        // Keeps the actor on the court: y is pinned to 0, and x and z are clamped to ±sizeX and
        // ±sizeY.
        Vector3 pos = transform.position + velocity * Time.deltaTime;
        pos.x = Mathf.Clamp(pos.x, -HelpUtil.sizeX, HelpUtil.sizeX);
        pos.y = 0;
        pos.z = Mathf.Clamp(pos.z, -HelpUtil.sizeY, HelpUtil.sizeY);
        transform.position = pos;
    }
}
