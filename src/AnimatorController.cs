/*
 * Drives an actor's animation each frame from its move type and the game state, and runs the
 * scripted dunk sequence. Awake subscribes StartDunk to the game manager's dunk-entry event. When
 * that event names this actor, StartDunk picks a dunk for the current skin, reads its timing
 * frames at 30 per second, sets up the path and switches the actor to the Dunk move type. During
 * play Update calls UpdateState, which moves the actor along that path, fires the highest-point
 * and basket events once each, and at the end releases the ball and returns the actor to Idle. In
 * the half-time state Update plays win or lose clips instead.
 */
using System.Collections;
using _Scripts.CsvDataUtil;
using UnityEngine;

public class AnimatorController : MonoBehaviour
{
    private Actor actor;
    /// <summary>
    /// Upper playback speed for run and sprint clips. The plain run clip scales from 0.5 up to this
    /// value as the actor nears sprint speed.
    /// </summary>
    private float runAnimSpeed = 1.3f;
    /// <summary>
    /// Disabled for the whole dunk and re-enabled on the frame the dunk ends.
    /// </summary>
    private SphereCollider spCollider;


    public Animator animator;
    private void Awake()
    {
        actor = gameObject.GetComponent<Actor>();
        animator = gameObject.GetComponentInChildren<Animator>();
        // The handler receives the dunking actor, so StartDunk compares it with its own actor
        // before doing anything.
        GameManager.Instance.OnEnterDunkAction += StartDunk;
        spCollider = GetComponent<SphereCollider>();

    }
    void OnGUI()
    {
    }
    /// <summary>
    /// The speed is set on the whole animator before Play, so it applies to whichever clip is
    /// playing. UpdateState calls this every frame, so the last call in a frame sets the speed.
    /// </summary>
    public void PlayAnimation(string animName, float _AnimationSpeed = 1.0f)
    {
        if (animator != null)
        {
            animator.speed = _AnimationSpeed;
            animator.Play(animName);

        }
    }

    /// <summary>
    /// Seconds since the dunk began. UpdateState advances it by scaled delta time and compares it
    /// with highPointTime, basketPointTime and dunkLen.
    /// </summary>
    private float dunkTime;
    private Vector3 stPos;
    private Vector3 endPos;
    /// <summary>
    /// A 1-based dunk id. Lookups in AnimationPos use dunkId - 1, while the clip name and the dunk
    /// table use dunkId itself.
    /// </summary>
    private int dunkId = 0;
    private float dunkLen;
    private void StartDunk(Actor actor)
    {
        if (actor == this.actor)
        {
            GameCamera.Instance.StopShake();
            GameManager.Instance.SetSkinInDunk(false);
            // The collider stays off until UpdateState ends the dunk. Setting MoveType to Dunk
            // makes UpdateState take its Dunk branch from the next frame.
            spCollider.enabled = false;
            this.actor.MoveType = E_MoveType.Dunk;
            actor.HideAllFx();
            dunkTime = 0;
            // These one-shot flags are cleared so that each dunk fires its highest-point and
            // basket events exactly once.
            isHightest = false;
            isBasketStart = false;
            int skinId = GetSkinId();
            // Random.Range with int bounds excludes the maximum, so rd is a valid index into
            // dunkAct. An empty dunkAct gives 0, and indexing it then throws.
            int rd = Random.Range(0, CsvUtils.GetRole(skinId).dunkAct.Length);
            dunkId = CsvUtils.GetRole(skinId).dunkAct[rd];
            // In test mode the random pick is replaced by the dunk id stored on GameManager.
            if (GameManager.Instance.isTest == true)
            {
                dunkId = GameManager.Instance.dunkId;
            }
            AnimationPos.Instance.InitDunk(dunkId);
            if (GameManager.Instance.isTest == true)
            {
                AnimationPos.Instance.TestAction(dunkId-1);
            }
            actor.dunkId = dunkId;
            actor.basketId = CsvUtils.GetDunk(dunkId).basketActID;
            // Frame counts are turned into seconds at 30 frames per second. For example, a
            // touchFrame[0] of 45 gives a highPointTime of 1.5 s, and a dunkActFrame of 90 gives a
            // dunkLen of 3 s.
            this.highPointTime = CsvUtils.GetDunk(dunkId).touchFrame[0] / 30f;
            basketPointTime = CsvUtils.GetDunk(dunkId).basketActFrame / 30f;
            this.dunkLen = CsvUtils.GetDunk(dunkId).dunkActFrame / 30f;
            // Height is dropped so the direction to the basket is measured from a point on the
            // ground plane.
            stPos = transform.position;
            stPos.y = 0;
            Vector3 playerToBasketDir = Vector3.zero;
            Vector3 targetPos;
            // Player-team actors dunk toward defPlayerPos and all others toward defEnemyPos. The
            // target stops HelpUtil.radius short of that point, on the line from the start.
            if (actor.teamType == E_TeamType.Player)
            {
                playerToBasketDir = (HelpUtil.defPlayerPos - stPos).normalized;
                targetPos = HelpUtil.defPlayerPos - HelpUtil.radius * playerToBasketDir;
            }
            else
            {
                playerToBasketDir = (HelpUtil.defEnemyPos - stPos).normalized;
                targetPos = HelpUtil.defEnemyPos - HelpUtil.radius * playerToBasketDir;
            }

            // The path is fitted between the flattened start and the target, and it is given the
            // time of the high point.
            AnimationPos.Instance.SetScaleAndDir(dunkId - 1, highPointTime, stPos, targetPos);

            this.actor.transform.rotation = Quaternion.LookRotation(playerToBasketDir);
            GameCamera.Instance.CameraBehaviour.StartDunk(this.actor);
            // Test mode slows time to 0.1. Otherwise the dunk's first lens speed sets the time
            // scale. dunkTime uses scaled delta time, so all dunk timings stretch with it.
            if(GameManager.Instance.isTest==true)
            {
                Time.timeScale = 0.1f;
            }
            else
            {
                Time.timeScale = CsvUtils.GetDunk(dunkId).dunkLensSpeed[0];
            }
        }

    }
    private float highPointTime;
    private float basketPointTime;
    /// <summary>
    /// The id is padded to two digits, so 7 becomes the Dunk prefix followed by "07".
    /// </summary>
    string getDunkName(int id)
    {
        return MyAnimationName.Dunk + id.ToString("00");
    }
    private bool isHightest;
    private bool isBasketStart;
    private Vector3 nowPos;
    void UpdateState()
    {
        switch (actor.MoveType)
        {
            case E_MoveType.Bump:
                PlayAnimation(MyAnimationName.Hit, 1);
                break;
            case E_MoveType.Fly:
                PlayAnimation(MyAnimationName.Run, 0.5f);
                actor.HideAllFx();
                break;
            case E_MoveType.Dunk:
                {
                    PlayAnimation(getDunkName(dunkId), 1);
                    // The position is sampled before dunkTime advances, so the first dunk frame
                    // uses time 0.
                    nowPos = AnimationPos.Instance.GetDunkPos(dunkId-1, dunkTime);
                    transform.position = nowPos;
                    nowPos.y = 0;
                    dunkTime += Time.deltaTime;
                    // A strict comparison plus the flag means the event fires on the first frame
                    // past the mark and never again in this dunk.
                    if (isHightest == false && dunkTime > highPointTime)
                    {
                        isHightest = true;
                        GameManager.Instance.OnHighestAction(actor);
                    }
                    if (isBasketStart == false && dunkTime > basketPointTime)
                    {
                        isBasketStart = true;
                        // Starts the basket animation for the chosen basket id in the equipped
                        // scene, flagged by whether the dunker is on the player team.
                        BgManager.Instance.PlayAnim(actor.basketId, LocalDataManager.GetInventoryId(E_InventoryType.Scene), actor.teamType == E_TeamType.Player);
                    }
                    // The 0.01 s slack ends the dunk slightly early. With a dunkLen of 3.0, the
                    // end runs once dunkTime passes 2.99.
                    if (dunkTime > dunkLen - 0.01f)
                    {
                        stPos = transform.position;

                        // The ball is released downward before the exit event is raised, and
                        // MoveType returns to Idle so the default branch resumes next frame.
                        Ball.Instance.ResetDunk(actor.teamType);
                        spCollider.enabled = true;
                        GameManager.Instance.OnExitDunkAction(actor);
                        dunkTime = 0;
                        actor.MoveType = E_MoveType.Idle;
                        // A coroutine can only start on an active object, so the look reset is
                        // skipped when the actor is inactive.
                        if(actor.gameObject.activeSelf)
                        StartCoroutine(InitActorLook());
                        actor.ShowShadow();
                    }
                    else
                    {
                        actor.HideAllFx();
                        actor.HideShadow();
                    }

                }
                break;
            default:
                {
                    // Picks a state from the speed thresholds in the role attributes. Sprint needs
                    // more than sprint speed and not holding the ball. Run needs more than idle
                    // speed. Anything else is idle or hold.
                    bool isCatcher = Ball.Instance.IsBallCatcher(actor);
                    float actorSpeed = actor.bumpController.speed;
                    bool isRun = actorSpeed > actor.roleAttri.m_IdleSpeed;
                    bool isSprinting = (actorSpeed > actor.roleAttri.m_SprintSpeed) && !isCatcher;
                    E_MoveType state = E_MoveType.Idle;
                    if (isSprinting)
                    {
                        PlayAnimation(MyAnimationName.Sprint, runAnimSpeed);
                        state = E_MoveType.Sprinting;
                        actor.SetLineFx();
                        actor.SetRunFx();
                    }
                    else
                    {
                        if (isRun == false)
                        {
                            if (isCatcher)
                            {
                                state = E_MoveType.Hold;
                                if (isLeft())
                                {
                                    PlayAnimation(MyAnimationName.IdleWithBallL, 1);
                                }
                                else
                                {
                                    PlayAnimation(MyAnimationName.IdleWithBallR, 1);
                                }
                            }
                            else
                            {
                                state = E_MoveType.Idle;
                                PlayAnimation(MyAnimationName.Idle, 1);
                            }
                            actor.HideAllFx();
                        }
                        else
                        {
                            if (isCatcher)
                            {
                                if (isLeft())
                                {
                                    PlayAnimation(MyAnimationName.RunWithBallL, runAnimSpeed);
                                }
                                else
                                {
                                    PlayAnimation(MyAnimationName.RunWithBallR, runAnimSpeed);
                                }
                            }
                            else
                            {
                                // Scales the run clip with speed. With a sprint speed of 20 and a
                                // speed of 10, the ratio is 0.5, and the clip plays at Lerp(0.5,
                                // 1.3, 0.5) = 0.9.
                                float sprintRatio = Mathf.InverseLerp(0, actor.roleAttri.m_SprintSpeed, actorSpeed);
                                float actorRunAnimaSpeed = Mathf.Lerp(0.5f, runAnimSpeed, sprintRatio);
                                PlayAnimation(MyAnimationName.Run, actorRunAnimaSpeed);
                            }
                            state = isCatcher ? E_MoveType.Hold : E_MoveType.Runing;
                            if (state == E_MoveType.Hold)
                            {
                                actor.SetLineFx();
                            }
                            else
                            {
                                actor.HideLineFx();
                            }
                            actor.SetRunFx();
                        }
                    }
                    // Only this branch writes MoveType, so Bump, Fly and Dunk persist until
                    // something else changes them.
                    actor.MoveType = state;
                    break;
                }
        }

    }

    /// <summary>
    /// Waits 0.1 s of scaled time, then turns the actor toward the camera while keeping only the
    /// yaw.
    /// </summary>
    IEnumerator InitActorLook()
    {
        yield return new WaitForSeconds(0.1f);
        actor.transform.LookAt(GameCamera.Instance.CameraTransform);
        actor.transform.rotation =Quaternion.Euler(0,actor.transform.rotation.eulerAngles.y,0);
    }

    /// <summary>
    /// A value of -1 means no cheer clip is chosen. One is picked on first use in half time and
    /// cleared when play resumes, so each half time may choose a new one.
    /// </summary>
    private int showNum = -1;
    string getShowName()
    {
        if (showNum == -1)
        {
            int rd = Random.Range(0, CsvUtils.GetRole(GetSkinId()).cheerAct.Length);
            showNum = CsvUtils.GetRole(GetSkinId()).cheerAct[rd];
        }
        // The cheer number is padded to two digits, so 3 becomes the Win prefix followed by "03".
        return MyAnimationName.Win + showNum.ToString("00");
    }
    void Update()
    {
        if (GameManager.Instance.State == GameManager.E_State.GAME)
        {
            UpdateState();
            if (showNum != -1)
                showNum = -1;
        }
        else if (GameManager.Instance.State == GameManager.E_State.Half)
        {
            // In half time Fly and Dunk are left running. Every other state becomes Win or Lose
            // depending on whether the actor's team matches lastWinTeamType.
            var state = actor.MoveType;
            switch (state)
            {
                case E_MoveType.Fly:
                    break;
                case E_MoveType.Dunk:
                    break;
                default:
                    {   if (actor.teamType == GameManager.Instance.lastWinTeamType)
                        {
                            state = E_MoveType.Win;
                            PlayAnimation(getShowName(), 1);
                        }
                        else
                        {
                            state = E_MoveType.Lose;
                            PlayAnimation(MyAnimationName.Lose, 1);
                        }
                        actor.HideAllFx();
                        break;
                    }
            }
            actor.MoveType = state;
        }
    }
    private float leftTime;
    private bool leftFlag;
    /// <summary>
    /// The side is recomputed at most every 0.5 s, and the yaw quadrants alternate. For 0–89 the
    /// ball goes right, for 90–179 left, for 180–269 right and for 270–359 left. A yaw of 135, for
    /// example, gives left.
    /// </summary>
    bool isLeft()
    {
        if (leftTime < Time.time)
        {
            leftTime = Time.time + 0.5f;
            // The cast truncates the angle, so 89.9 becomes 89 and still counts as the first
            // quadrant.
            int z = (int)actor.transform.localEulerAngles.y;
            z = (z % 360 + 360) % 360;//这样就可以将大于360的角度变为0 - 360
            if (z < 90)
            {
                leftFlag = false;
            }
            else if (z < 180)
            {
                leftFlag = true;
            }
            else if (z < 270)
            {
                leftFlag = false;
            }
            else
            {
                leftFlag = true;
            }
        }
        return leftFlag;
    }
    /// <summary>
    /// The skin id comes from GameManager, chosen by whether this actor is on the player team.
    /// </summary>
    public int GetSkinId()
    {
        if (actor.teamType == E_TeamType.Player)
        {
            return GameManager.Instance.skinIdPlayer;
        }
        else
        {
            return GameManager.Instance.skinIdEnemy;
        }
    }
}
