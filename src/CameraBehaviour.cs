/*
 * Maintains a set of camera states, each of which computes the transform the main camera should
 * take, and lets game code switch between them by name. Start builds every state from a named
 * child object and enters Ready. Each switch deactivates the old state, records slow or forced
 * change flags, and activates the new state with an optional Actor. Third-person and dunk states
 * follow an actor. The dunk state replays a four-keyframe path around the actor's head and changes
 * the time scale per segment. The shop-scene state spins on its own until the player drags it.
 */
using System.Collections.Generic;
using _Scripts.CsvDataUtil;
using UnityEngine;

public class CameraBehaviour : MonoBehaviour
{
    /// <summary>
    /// Filled only in Start, so SwitchState and OnDragScene must not run before Start or the
    /// dictionary lookup throws KeyNotFoundException.
    /// </summary>
    private Dictionary<E_State, CameraState> States = new Dictionary<E_State, CameraState>();
    
    /// <summary>
    /// Set from the isSlow argument on every switch; isForceChange is always left as its opposite.
    /// </summary>
    public bool isSlowChange;
    public bool isForceChange;
    /// <summary>
    /// Read by CameraStateShopScene each frame; while true its automatic rotation pauses so drag
    /// input alone turns the view.
    /// </summary>
    public bool isPressInScene;

    /// <summary>
    /// Null until Start's first switch, and GetDesiredCameraTransform returns null in that window.
    /// </summary>
    public CameraState State { get; private set; }
    
    private void Awake()
    {
    }

    private void Start()
    {
        // Each state constructor looks up its own named children under the transform passed here,
        // so a renamed child object breaks construction with a NullReferenceException.
        States.Add(E_State.ThirdPerson, new CameraState3RD(transform.Find("3RDCamera")));
        States.Add(E_State.Dunk, new CameraStateDunk(transform.Find("DunkCamera")));
        States.Add(E_State.Ready, new CameraStateReady(transform.Find("ReadyCamera")));
        States.Add(E_State.Shop, new CameraStateShop(transform.Find("ShopCamera")));
        States.Add(E_State.End, new CameraStateEnd(transform.Find("EndCamera")));
        States.Add(E_State.ShopScene, new CameraStateShopScene(transform.Find("ShopSceneCamera")));

        // Initial switch is not slow, so isForceChange starts true; Ready needs no actor.
        SwitchState(E_State.Ready,null);
    }

    public void StartDunk(Actor actor)
    {
        // The dunk state reads dunkId, teamType and the transform from the actor, so a null actor
        // fails in Activate.
        SwitchState(E_State.Dunk, actor);
    }

    private void EndDunk(Actor actor)
    {
        // Returns to third person following the first entry of GameManager.Instance.actorList.
        SwitchState(E_State.ThirdPerson, GameManager.Instance.actorList[0]);
    }

    public Transform GetDesiredCameraTransform()
    {
        if (State != null)
        {
            return State.GetDesiredCameraTransform();
        }
        else
        {
            return null;
        }
    }

    public void Switch3RD()
    {
        // Follows actorList[0], so the list must hold at least one actor.
        SwitchState(E_State.ThirdPerson, GameManager.Instance.actorList[0]);
    }

    public void SwitchReadyNow()
    {
        // Fast switch (isForceChange true), unlike SwitchReady below, which passes isSlow true.
        SwitchState(E_State.Ready, null);
    }
    
    public void SwitchReady()
    {
        SwitchState(E_State.Ready, null, true);
    }

    public void SwitchShop()
    {
        SwitchState(E_State.Shop, null, true);
    }

    public void SwitchShopScene()
    {
        SwitchState(E_State.ShopScene, null, true);
    }

    public void SwitchEnd()
    {
        SwitchState(E_State.End, null);
    }

    /// <summary>
    /// Forwards drag input to the shop-scene state whether or not it is active; its Activate later
    /// resets the pose.
    /// </summary>
    public void OnDragScene(Vector2 delta)
    {
        (States[E_State.ShopScene] as CameraStateShopScene).onDrag(delta);
    }

    /// <summary>
    /// The old state is deactivated before the new one activates. The dunk state's Deactivate
    /// resets the field of view to 90 and its Activate sets a new one, so the reverse order would
    /// undo the new value. Switching to the current state runs Deactivate then Activate on the same
    /// object, restarting it.
    /// </summary>
    private void SwitchState(E_State InState, Actor actor, bool isSlow = false)
    {
        if (State != null)
        {
            State.Deactivate();
        }

        isSlowChange = isSlow;
        if (!isSlow)
        {
            isForceChange = true;
        }
        else
        {
            isForceChange = false;
        }
        State = States[InState];
        State.Activate(actor);
    }
    
    private enum E_State
    {
        Ready,
        ThirdPerson,
        Dunk,
        Shop,
        End,
        ShopScene
    }
}

/// <summary>
/// GetDesiredCameraTransform on each state is queried through CameraBehaviour; Activate and
/// Deactivate are optional hooks with empty defaults.
/// </summary>
public abstract class CameraState
{
    public abstract Transform GetDesiredCameraTransform();

    public virtual void Activate(Actor actor)
    {
        
    }

    public virtual void Deactivate()
    {
        
    }
}

/// <summary>
/// Places the camera at the actor's position plus the world position of the 3RDPos child, looking
/// at the actor plus the 3RDDir child. For example, actor (2,0,5) with 3RDPos (0,3,-6) puts the
/// camera at (2,3,-1).
/// </summary>
public class CameraState3RD : CameraState
{
    private Transform DefaultPos;
    private Transform DefaultLookat;
    
    private Transform posTs;
    
    private Transform lookAtTs;

    private Transform OffsetTransform;

    private Transform actorTs;
    
    private GameObject Offset3RD;
    private GameObject OffsetPos;
    private GameObject OffsetLookat;
    
    /// <summary>
    /// Creates three new GameObjects under ts. OffsetTransform is the result handed out; DefaultPos
    /// and DefaultLookat are scratch points recomputed each query.
    /// </summary>
    public CameraState3RD(Transform ts)
    {
        posTs = ts.Find("3RDPos");
        lookAtTs = ts.Find("3RDDir");
        Offset3RD = new GameObject("CameraOffset3rd");
        OffsetPos = new GameObject("CameraPos3rd");
        OffsetLookat = new GameObject("CameraDir3rd");
        OffsetTransform = Offset3RD.transform;
        OffsetTransform.parent = ts.transform;

        DefaultPos = OffsetPos.transform;
        DefaultLookat = OffsetLookat.transform;
        DefaultPos.parent = ts.transform;
        DefaultLookat.parent = ts.transform;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
    }

    /// <summary>
    /// actorTs is assigned only in Activate, so this must not be called before the state has been
    /// activated.
    /// </summary>
    public override Transform GetDesiredCameraTransform()
    {
        DefaultPos.transform.position = actorTs.transform.position + posTs.transform.position;
        DefaultLookat.transform.position = actorTs.transform.position + lookAtTs.transform.position;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        return OffsetTransform;
    }

    public override void Activate(Actor actor)
    {
        base.Activate(actor);
        actorTs = actor.transform;
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }
}

/// <summary>
/// Animates the camera along four keyframes stored in the actor's local axes, offset from the
/// actor's head bone and loaded per dunk from CSV data in Activate.
/// </summary>
public class CameraStateDunk : CameraState
{
    private Transform DefaultPos;
    private Transform DefaultLookat;
    
    private Transform posTs;
    
    private Transform lookAtTs;

    private Transform OffsetTransform;

    private Transform actorTs;
    
    private GameObject Offset3RD;
    private GameObject OffsetPos;
    private GameObject OffsetLookat;

    private Vector3 pos0;
    private Vector3 rot;
    private Vector3[] framePos;
    private Vector3[] frameRot;
    private float[] frameTime;
    private float preTime;
    private Vector3 prePos;
    private Vector3 preRot;
    private float ratio;
    private bool isSpeed1Set;
    private bool isSpeed2Set;
    private bool isFirst;
    private bool isEnd;
    private bool isStep;
    private E_TeamType teamType;
    private float currentTime;
    private Transform headTs;
    private int dunkId;
    
    /// <summary>
    /// Only the keyframe arrays are sized here; their contents and timings are filled in Activate.
    /// </summary>
    public CameraStateDunk(Transform ts)
    {
        posTs = ts.Find("Pos0");
        lookAtTs = ts.Find("Dir0");
        Offset3RD = new GameObject("CameraOffsetDunk");
        OffsetPos = new GameObject("CameraPosDunk");
        OffsetLookat = new GameObject("CameraDirDunk");
        OffsetTransform = Offset3RD.transform;
        OffsetTransform.parent = ts.transform;

        DefaultPos = OffsetPos.transform;
        DefaultLookat = OffsetLookat.transform;
        DefaultPos.parent = ts.transform;
        DefaultLookat.parent = ts.transform;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        framePos = new Vector3[4];
        frameRot = new Vector3[4];
        frameTime = new float[4];
    }

    /// <summary>
    /// currentTime grows by scaled deltaTime, so the Time.timeScale changes below also slow or
    /// speed the path itself.
    /// </summary>
    public override Transform GetDesiredCameraTransform()
    {
        currentTime += Time.deltaTime;
        // First query after Activate snaps to keyframe 0 instead of interpolating.
        if (isFirst)
        {
            isFirst = false;
            pos0 = framePos[0];
            // Converts the actor-local offset to world space: x along the actor's right, y along
            // up, z along forward.
            pos0 = pos0.x * actorTs.right + pos0.y * actorTs.up + pos0.z * actorTs.forward;
            rot = frameRot[0];
            posTs.transform.position = pos0 + headTs.transform.position;
            posTs.transform.rotation = actorTs.transform.rotation * Quaternion.Euler(rot);
            // The look target sits one unit along posTs.forward, so the keyframe rotation decides
            // the view direction.
            lookAtTs.transform.position = posTs.transform.position + posTs.transform.forward;
        }
        else
        {
            preTime = 0;
            prePos = Vector3.zero;
            preRot = Vector3.zero;
            isStep = false;
            // Finds the segment whose end time lies after currentTime. Segment 0 never matches
            // because frameTime[0] is 0 and preTime starts at 0, so real segments run from key
            // 0→1, 1→2 and 2→3.
            for (int i = 0; i < 4; i++)
            {
                if (currentTime > preTime && currentTime < frameTime[i])
                {
                    isStep = true;
                    // In test mode the time-scale changes are skipped and the path plays at the
                    // current scale.
                    if (!GameManager.Instance.isTest)
                    {
                        // Entering segment 2 and segment 3 each switches time scale once per dunk;
                        // isSpeed1Set and isSpeed2Set are reset only in Activate.
                        if (i == 2 && !isSpeed1Set)
                        {
                            isSpeed1Set = true;
                            Time.timeScale = CsvUtils.GetDunk(dunkId).dunkLensSpeed[1];
                        }

                        if (i == 3 && !isSpeed2Set)
                        {
                            isSpeed2Set = true;
                            Time.timeScale = CsvUtils.GetDunk(dunkId).dunkLensSpeed[2];
                        }
                    }
                    // Linear progress through segment i. For frameTime [0,0.5,1.0,2.0] and
                    // currentTime 0.75, i is 2, preTime 0.5 and ratio 0.5, giving a pose halfway
                    // between keys 1 and 2.
                    ratio = (currentTime - preTime) / (frameTime[i] - preTime);
                    pos0 = prePos + ratio * (framePos[i] - prePos);
                    pos0 = pos0.x * actorTs.right + pos0.y * actorTs.up + pos0.z * actorTs.forward;
                    rot = preRot + ratio * (frameRot[i] - preRot);
                    posTs.transform.position = pos0 + headTs.transform.position;
                    posTs.transform.rotation = actorTs.transform.rotation * Quaternion.Euler(rot);
                    lookAtTs.transform.position = posTs.transform.position + posTs.transform.forward;
                    break;
                }
                preTime = frameTime[i];
                prePos = framePos[i];
                preRot = frameRot[i];
            }

            // After the loop, preTime holds frameTime[3]. Once time passes it, the pose snaps once
            // to key 3, and posTs is not updated again, so the camera holds that world pose even
            // if the actor moves. At a time exactly equal to a key time, no branch runs and the
            // previous pose stays.
            if (currentTime > preTime && !isEnd && !isStep)
            {
                isEnd = true;
                pos0 = framePos[3];
                pos0 = pos0.x * actorTs.right + pos0.y * actorTs.up + pos0.z * actorTs.forward;
                rot = frameRot[3];
                posTs.transform.position = pos0 + headTs.transform.position;
                posTs.transform.rotation = actorTs.transform.rotation * Quaternion.Euler(rot);
                lookAtTs.transform.position = posTs.transform.position + posTs.transform.forward;
            }
        }
        
        // Copies the computed point and target into the scratch transforms and orients
        // OffsetTransform from them.
        DefaultPos.transform.position = posTs.transform.position;
        DefaultLookat.transform.position = lookAtTs.transform.position;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        return OffsetTransform;
    }

    public override void Activate(Actor actor)
    {
        base.Activate(actor);
        dunkId = actor.dunkId;
        actorTs = actor.transform;
        teamType = actor.teamType;
        headTs = HelpUtil.FindHideChildGameObject(actorTs, "Bip001 Head");
        // The camera table lookup uses the ball position. For the Enmey team, x and z are negated
        // first, mirroring the position through the vertical axis at the origin.
        Vector3 dunkPos = Ball.Instance.transform.position;
        if (teamType == E_TeamType.Enmey)
        {
            dunkPos.z = -dunkPos.z;
            dunkPos.x = -dunkPos.x;
        }
        var dl = CsvUtils.GetDunkCamera(dunkPos);
        // The looked-up entry also supplies the field of view for the whole dunk; Deactivate sets
        // it back to 90.
        GameCamera.Instance.MainCamera.fieldOfView = dl.field;
        // Resets the per-dunk flags and clock so each activation replays the path from the start.
        isFirst = true;
        isEnd = false;
        isSpeed1Set = false;
        isSpeed2Set = false;
        currentTime = 0;
        for (int i = 0; i < 4; i++)
        {
            if (i == 0)
            {
                frameTime[i] = 0;
            }
            else
            {
                // Key times come from frame counts at 30 frames per second, so a group value of 45
                // gives 1.5 seconds; key 0 is fixed at time 0 and index 0 of the group is not
                // read.
                frameTime[i] = CsvUtils.GetDunk(dunkId).dunkLensFrameGroup[i] / 30.0f;    
            }
            
            Vector3 pos;
            switch (i)
            {
                case 0:
                    pos = new Vector3(dl.frame1Num[0],dl.frame1Num[1],dl.frame1Num[2]);
                    frameRot[i] = new Vector3(dl.frame1Num[3],dl.frame1Num[4],dl.frame1Num[5]);
                    break;
                case 1:
                    pos = new Vector3(dl.frame2Num[0],dl.frame2Num[1],dl.frame2Num[2]);
                    frameRot[i] = new Vector3(dl.frame2Num[3],dl.frame2Num[4],dl.frame2Num[5]);
                    break;
                case 2:
                    pos = new Vector3(dl.frame3Num[0],dl.frame3Num[1],dl.frame3Num[2]);
                    frameRot[i] = new Vector3(dl.frame3Num[3],dl.frame3Num[4],dl.frame3Num[5]);
                    break;
                default:
                    pos = new Vector3(dl.frame4Num[0],dl.frame4Num[1],dl.frame4Num[2]);
                    frameRot[i] = new Vector3(dl.frame4Num[3],dl.frame4Num[4],dl.frame4Num[5]);
                    break;
            }

            // Table offsets are multiplied by 3 before use, so a stored 1.0 becomes 3 world units
            // along the actor axis.
            pos = pos * 3;
            framePos[i] = pos;
        }
    }

    public override void Deactivate()
    {
        // Sets a fixed 90 rather than restoring the value that was in place before Activate.
        GameCamera.Instance.MainCamera.fieldOfView = 90;
        base.Deactivate();
    }
}

/// <summary>
/// Fixed view: each query places OffsetTransform at the EndPos child and aims it at EndDir, so
/// moving those children moves the camera.
/// </summary>
public class CameraStateEnd : CameraState
{
    private Transform DefaultPos;
    private Transform DefaultLookat;

    private Transform OffsetTransform;
    
    private GameObject OffsetShop;
    private GameObject OffsetPos;
    private GameObject OffsetLookat;

    public CameraStateEnd(Transform ts)
    {
        OffsetShop = new GameObject("CameraOffsetEnd");
        OffsetShop.transform.parent = ts;
        OffsetPos = ts.Find("EndPos").gameObject;
        OffsetLookat = ts.Find("EndDir").gameObject;
        OffsetTransform = OffsetShop.transform;

        DefaultPos = OffsetPos.transform;
        DefaultLookat = OffsetLookat.transform;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
    }

    public override Transform GetDesiredCameraTransform()
    {
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        return OffsetTransform;
    }
}

/// <summary>
/// Copies the world positions of the ReadyPos and ReadyDir children each query; no actor is used,
/// so Ready works with a null actor.
/// </summary>
public class CameraStateReady : CameraState
{
    private Transform DefaultPos;
    private Transform DefaultLookat;
    
    private Transform posTs;
    
    private Transform lookAtTs;

    private Transform OffsetTransform;

    private Transform actorTs;
    
    private GameObject Offset3RD;
    private GameObject OffsetPos;
    private GameObject OffsetLookat;
    
    public CameraStateReady(Transform ts)
    {
        posTs = ts.Find("ReadyPos");
        lookAtTs = ts.Find("ReadyDir");
        Offset3RD = new GameObject("CameraOffsetReady");
        OffsetPos = new GameObject("CameraPosReady");
        OffsetLookat = new GameObject("CameraDirReady");
        OffsetTransform = Offset3RD.transform;
        OffsetTransform.parent = ts.transform;

        DefaultPos = OffsetPos.transform;
        DefaultLookat = OffsetLookat.transform;
        DefaultPos.parent = ts.transform;
        DefaultLookat.parent = ts.transform;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
    }

    public override Transform GetDesiredCameraTransform()
    {
        DefaultPos.transform.position = posTs.transform.position;
        DefaultLookat.transform.position = lookAtTs.transform.position;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        return OffsetTransform;
    }
}

/// <summary>
/// Same fixed-point scheme as the end state, using the ShopPos and ShopDir children of the shop
/// camera object.
/// </summary>
public class CameraStateShop : CameraState
{
    private Transform DefaultPos;
    private Transform DefaultLookat;

    private Transform OffsetTransform;
    
    private GameObject OffsetShop;
    private GameObject OffsetPos;
    private GameObject OffsetLookat;

    public CameraStateShop(Transform ts)
    {
        OffsetShop = new GameObject("CameraOffsetShop");
        OffsetShop.transform.parent = ts;
        OffsetPos = ts.Find("ShopPos").gameObject;
        OffsetLookat = ts.Find("ShopDir").gameObject;
        OffsetTransform = OffsetShop.transform;

        DefaultPos = OffsetPos.transform;
        DefaultLookat = OffsetLookat.transform;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
    }

    public override Transform GetDesiredCameraTransform()
    {
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        return OffsetTransform;
    }
}

/// <summary>
/// Uses the ShopPos and ShopDir children of its own camera object and rotates ShopPos directly. The
/// look target is kept one unit ahead of ShopPos, so the rotation alone sets the view.
/// </summary>
public class CameraStateShopScene : CameraState
{
    private Transform DefaultPos;
    private Transform DefaultLookat;

    private Transform OffsetTransform;
    
    private GameObject OffsetShop;
    private GameObject OffsetPos;
    private GameObject OffsetLookat;

    private Vector3 rot;

    private float speed = 10;
    private float dragSpeedX = 10;
    private float dragSpeedY = 5;

    private float limitX = 15;

    public CameraStateShopScene(Transform ts)
    {
        OffsetShop = new GameObject("CameraOffsetShopScene");
        OffsetShop.transform.parent = ts;
        OffsetPos = ts.Find("ShopPos").gameObject;
        OffsetLookat = ts.Find("ShopDir").gameObject;
        OffsetTransform = OffsetShop.transform;

        DefaultPos = OffsetPos.transform;
        DefaultLookat = OffsetLookat.transform;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
    }

    public override Transform GetDesiredCameraTransform()
    {
        // When no press is active, yaw turns at speed degrees per second of scaled time, 10 by
        // default, and the look target is rebuilt from the new forward.
        if (!GameCamera.Instance.CameraBehaviour.isPressInScene)
        {
            rot = DefaultPos.eulerAngles;
            rot.y += Time.deltaTime * speed;
            DefaultPos.eulerAngles = rot;
            DefaultLookat.position = DefaultPos.position + DefaultPos.forward;
        }
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        return OffsetTransform;
    }

    /// <summary>
    /// Drag deltas are scaled by deltaTime. Horizontal drag turns yaw; vertical drag tilts pitch
    /// the opposite way.
    /// </summary>
    public void onDrag(Vector2 delta)
    {
        rot = DefaultPos.eulerAngles;
        rot.y += Time.deltaTime * delta.x * dragSpeedX;
        rot.x -= Time.deltaTime * delta.y * dragSpeedY;
        
        // eulerAngles reports pitch in [0,360), so values of 270 and up are shifted to negatives
        // (350 becomes -10) before clamping.
        if (rot.x >= 270)
        {
            rot.x -= 360; 
        }

        // Pitch is clamped to ±limitX. For example, pitch 10, delta.y -200, deltaTime 0.02 and
        // dragSpeedY 5 gives 30, which is clamped to 15.
        if (rot.x > limitX)
        {
            rot.x = limitX;
        }
        
        if (rot.x < -limitX)
        {
            rot.x = -limitX;
        }
        
        DefaultPos.eulerAngles = rot;
        DefaultLookat.position = DefaultPos.position + DefaultPos.forward;
    }

    /// <summary>
    /// Every activation resets to the fixed pose at (0,13,25) with yaw 180, discarding earlier
    /// drags; the actor is ignored.
    /// </summary>
    public override void Activate(Actor actor)
    {
        base.Activate(actor);
        DefaultPos.position = new Vector3(0,13,25);
        DefaultPos.eulerAngles = new Vector3(0,180,0);
        DefaultLookat.position = DefaultPos.position + DefaultPos.forward;
    }
}
