/*
 * Owns the single ball: who holds it, its physics while loose, and the trigger that starts a dunk.
 * Collisions assign a holder, and each change of holder updates the team and plays a team sound.
 * Update parents the ball to the holder's ball bone as a kinematic body, or hands it back to
 * physics when nobody holds it. Once the holder carries the ball into the attacking zone,
 * UpdateDunk raises the dunk-entry event, and isDunk then blocks pickups and repeat triggers until
 * Reset. StartBlink, UpdateBlink and StopBlink pulse a material value for the tutorial.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public static Ball Instance;
    private Rigidbody cacheRigidbody;
    public E_TeamType teamType;
    GameObject fxObj;
    TrailRenderer[] trail;
    private int m_ballId = 0;
    private float lSpeed = 8f;
    bool isBlink;
    Renderer rd;
    float bLight;
    float initLight;
    private Actor catcher;
    Vector3 parentDir = Vector3.zero;
    public bool isDunk;
    public Actor Catcher
    {
        get { return catcher; }
        set
        {
            // Only a real change runs the body, so reassigning the same holder replays no sound.
            if (catcher != value)
            {
                catcher = value;

                teamType = Catcher != null ? Catcher.teamType : E_TeamType.None;
                if (teamType == E_TeamType.Player)
                {
                    AudioManager.Instance.PlaySound(SoundIds.Game_cheer);
                }
                else if (teamType == E_TeamType.Enmey)
                {
                    AudioManager.Instance.PlaySound(SoundIds.Game_humming);
                }
                if (Catcher != null && Catcher.actorType == E_ActorType.MyPlayer)
                {
                    GameManager.Instance.fxManager.HideFire();
                }
            }
        }
    }

    void Awake()
    {
        Instance = this;
        cacheRigidbody = gameObject.GetComponent<Rigidbody>();
    }

    public void UpdateBlink()
    {
        if (isBlink)
        {
            // The value falls by 8 per second from 5 and wraps back to 5 below 1, giving a pulse
            // about every 0.5 s.
            bLight -= Time.deltaTime * lSpeed;
            if (bLight < 1)
            {
                bLight = 5;
            }
            rd.material.SetFloat("_Light", bLight);
        }
    }

    public void StopBlink()
    {
        if (isBlink)
        {
            isBlink = false;
            rd.material.SetFloat("_Light", initLight);
        }
    }

    public void StartBlink()
    {
        // Blinks only for ball id 1. The starting value is saved so StopBlink can restore it.
        if (!isBlink && m_ballId == 1)
        {
            isBlink = true;
            rd = GetComponentInChildren<MeshRenderer>();
            bLight = 5;
            initLight = rd.material.GetFloat("_Light");
        }
    }

    public void Init(int ballId)
    {
        m_ballId = ballId;
        // The effect and trails exist only when effects are enabled. HideTrail and SetTrail check
        // the same flag before using them.
        if (QualityManager.isShowFx())
        {
            fxObj = Instantiate(Resources.Load(_Scripts.CsvDataUtil.CsvUtils.GetBallFxName(ballId))) as GameObject;
            fxObj.transform.parent = transform;
            fxObj.transform.localPosition = Vector3.zero;
            fxObj.transform.localScale = Vector3.one;
            trail = fxObj.GetComponentsInChildren<TrailRenderer>();
        }
        _Scripts.UI._UIBase.ShellManager.Instance.ballLightScene.SetActive(true);
        gameObject.layer = HelpUtil.ballLayer;
        NGUITools.SetChildLayerOnlyMeshRender(transform, HelpUtil.ballLayer);
    }

    public void DropBall(Actor _Player)
    {
        // Only the current holder can drop the ball. It is lifted 15 units and pushed 5 forward
        // before physics takes over.
        if (Catcher != null && _Player == catcher)
        {
            Catcher = null;
            if (transform.parent != null)
            {
                parentDir = _Player.transform.forward;
                transform.parent = null;
                transform.position = transform.position + 15 * Vector3.up + parentDir * 5;
                cacheRigidbody.isKinematic = false;
                cacheRigidbody.velocity = Vector3.zero;
                cacheRigidbody.angularVelocity = Vector3.zero;
            }
        }
    }

    void OnCollisionEnter(Collision _Collision)
    {
        if (isDunk) return;

        var player = _Collision.transform.GetComponent<Actor>();
        if (player && Catcher == null)
        {
            // Actors that are bumped or flying cannot catch the ball.
            if (player.MoveType == E_MoveType.Bump || player.MoveType == E_MoveType.Fly)
            {
                return;
            }
            Catcher = player;
            player.MoveType = E_MoveType.Hold;
        }
    }

    void UpdateSize()
    {
        // Out of bounds means past the court limits on x or z, or below -10 on y. A held ball is
        // taken from its holder. A loose ball is moved 20 units toward the origin and given a
        // velocity of 20 in that direction.
        if (transform.position.x > HelpUtil.sizeX || transform.position.x < -HelpUtil.sizeX || transform.position.z > HelpUtil.sizeY || transform.position.z < -HelpUtil.sizeY || transform.position.y < -10f)
        {
            if (Catcher)
            {
                var tempActor = Catcher;
                Catcher = null;
                tempActor.MoveType = E_MoveType.Idle;
            }
            else
            {
                var dir = -transform.position.normalized;
                transform.position += dir * 20;
                cacheRigidbody.velocity = dir * 20;
            }
        }
    }

    void UpdateDunk()
    {
        if (Catcher == null || isDunk)
            return;
        // The dunk zone is |x| < AimX. The player team triggers it beyond +AimY on z, and the
        // other team beyond -AimY.
        if (transform.position.x > -HelpUtil.AimX)
            if (transform.position.x < HelpUtil.AimX)
            {
                if (transform.position.z > HelpUtil.AimY && Catcher.teamType == E_TeamType.Player)
                {
                    isDunk = true;
                    GameManager.Instance.OnEnterDunkAction(Catcher);
                }
                if (transform.position.z < -HelpUtil.AimY && Catcher.teamType == E_TeamType.Enmey)
                {
                    isDunk = true;
                    GameManager.Instance.OnEnterDunkAction(Catcher);
                }
            }
    }

    public bool IsBallCatcher(Actor actor)
    {
        return actor == Catcher;
    }

    void Update()
    {
        // During a dunk the ball is pinned to the bone's origin, and the bounds, dunk and blink
        // checks are skipped.
        if (Catcher && Catcher.MoveType == E_MoveType.Dunk)
        {
            transform.localPosition = Vector3.zero;
            return;
        }
        UpdateSize();
        UpdateDunk();

        UpdateBlink();


        if (Catcher)
        {
            if (transform.parent != Catcher.basketballBone)
            {
                // The body is made kinematic before parenting so physics does not pull the ball
                // off the bone.
                if (cacheRigidbody.isKinematic == false)
                {
                    cacheRigidbody.velocity = Vector3.zero;
                    cacheRigidbody.isKinematic = true;
                }
                transform.parent = Catcher.basketballBone;
                transform.localPosition = Vector3.zero;
            }
            else
            {
                if (transform.localPosition != Vector3.zero)
                {
                    transform.localPosition = Vector3.zero;
                }
            }
        }
        else
        {
            if (transform.parent)
            {
                transform.parent = null;
                cacheRigidbody.isKinematic = false;
                cacheRigidbody.velocity = Vector3.zero;
                cacheRigidbody.angularVelocity = Vector3.zero;
            }
        }
    }

    public void Reset()
    {
        HideTrail();
        transform.position = Vector3.up * 10;
        Catcher = null;
        isDunk = false;
        transform.parent = null;
        cacheRigidbody.isKinematic = false;
        cacheRigidbody.velocity = Vector3.zero;
        cacheRigidbody.angularVelocity = Vector3.zero;
        // The trail comes back 1 s later through a by-name Invoke, so it is not drawn across the
        // jump to the reset position.
        Invoke("SetTrail", 1);
    }

    void HideTrail()
    {
        if (QualityManager.isShowFx())
        {
            for (int i = 0; i < trail.Length; ++i)
            {
                trail[i].enabled = false;
            }
            fxObj.SetActive(false);
        }
    }

    void SetTrail()
    {
        if (QualityManager.isShowFx())
        {
            fxObj.SetActive(true);
            for (int i = 0; i < trail.Length; ++i)
            {
                trail[i].enabled = true;
            }
        }
    }

    public void ResetDunk(E_TeamType type)
    {
        transform.parent = null;
        cacheRigidbody.isKinematic = false;
        // The ball is detached and sent straight down at 250 units per second for the slam.
        cacheRigidbody.velocity = Vector3.down * 250;
    }

    public void ResetResult()
    {
        HideTrail();
        // The ball is parked below the court as a kinematic body, so it neither falls nor
        // collides.
        transform.position = Vector3.up * (-10);
        Catcher = null;
        transform.parent = null;
        cacheRigidbody.isKinematic = true;
    }
}
