/*
 * A singleton that tracks whether the game is in play, at halftime or in menus, and holds the
 * current ball and two actors. GenBall and GenTeams destroy the old objects and make new ones from
 * saved inventory ids and Resources. Dunk callbacks turn into sound, score and the move to Half,
 * which the mode manager then handles. Other components reach the sibling managers through
 * Instance.
 */
using System;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;

/// <summary>
/// Holds the game's state, makes the ball and the two actors, and passes the dunk's moments on
/// to the mode.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum E_State
    {
        GAME,
        Half,
        UI
    }

    public static GameManager Instance;
    /// <summary>
    /// Play starts in the UI state, so BumpController keeps actors still until State becomes GAME.
    /// </summary>
    public E_State State = E_State.UI;
    public Action<Actor> OnEnterDunkAction;
    public E_TeamType lastWinTeamType;
    public List<Actor> actorList = new List<Actor>();
    public int skinIdPlayer;
    public int skinIdEnemy;
    public bool isTest;
    public int dunkId = 1;
    public float adTime = 5;
    public bool watchAdInTimeMode;
    public Transform shopRoot;
    public CharacterShadowTest shadow;
    public FxManager fxManager;
    public ModeStateManager modeManager;
    public FakeRankManager fakeRankManager;
    public StatusManager statusManager;

    void Awake()
    {
        Instance = this;
        modeManager = GetComponent<ModeStateManager>();
        statusManager = GetComponent<StatusManager>();
        fakeRankManager = GetComponent<FakeRankManager>();
        fxManager = GetComponent<FxManager>();
    }

    /// <summary>
    /// At the dunk's highest moment, the sound plays and the actor's team scores.
    /// </summary>
    public void OnHighestAction(Actor actor)
    {
        AudioManager.Instance.PlaySound(SoundIds.Game_dunk);
        modeManager.AddScore(actor.teamType);
    }

    public void OnExitDunkAction(Actor actor)
    {
        lastWinTeamType = actor.teamType;
        // Leaving GAME stops BumpController movement until the mode sets the state again.
        State = E_State.Half;
        modeManager.OnDunkEnd();
    }

    public void GenBall()
    {
        // Any existing ball is destroyed first, so only one exists at a time.
        if (Ball.Instance)
        {
            Destroy(Ball.Instance.gameObject);
        }
        int ballId = LocalDataManager.GetInventoryId(E_InventoryType.Ball);
        // The ball id comes from the saved inventory; Ball is added to the instantiated prefab and
        // then initialised and reset in that order.
        GameObject go = Instantiate(Resources.Load("Ball/" + CsvUtils.GetBall(ballId).resource)) as GameObject;
        Ball ball = go.AddComponent<Ball>();
        ball.Init(ballId);
        ball.Reset();
    }

    public void GenTeams()
    {
        foreach (Actor actor in actorList)
        {
            Destroy(actor.gameObject);
        }
        actorList.Clear();
        // The old actors' AnimatorControllers leave the dunk event with them.
        OnEnterDunkAction = null;
        skinIdPlayer = LocalDataManager.GetInventoryId(E_InventoryType.Role);
        List<int> roles = CsvUtils.GetInventoryKey(E_InventoryType.Role);
        // The opponent's skin is any role picked at random and may match the player's; Range with
        // int bounds never returns Count.
        skinIdEnemy = roles[UnityEngine.Random.Range(0, roles.Count)];
        // The player is created first, so the player is index 0 and the opponent index 1, which
        // ResetActors relies on.
        GenActor(skinIdPlayer, E_TeamType.Player, E_ActorType.MyPlayer);
        GenActor(skinIdEnemy, E_TeamType.Enmey, E_ActorType.Ai);
        ResetActors();
    }

    void GenActor(int roleId, E_TeamType teamType, E_ActorType actorType)
    {
        RoleCsv role = CsvUtils.GetRole(roleId);
        GameObject go = Instantiate(Resources.Load("Actor/" + role.resource)) as GameObject;
        go.transform.localScale = HelpUtil.GetActorScale(role.modelType);
        // Actor is added before BumpController, whose Awake reads it with GetComponent and builds
        // its states from it.
        Actor actor = go.AddComponent<Actor>();
        actor.teamType = teamType;
        actor.actorType = actorType;
        actor.bumpController = go.AddComponent<BumpController>();
        go.AddComponent<AnimatorController>();
        SetActorSkin(go, false);
        actorList.Add(actor);
    }

    /// <summary>
    /// The player stands at -z facing the +z basket, the opponent at +z facing -z.
    /// </summary>
    public void ResetActors()
    {
        for (int i = 0; i < actorList.Count; i++)
        {
            // Index 0 stands at z = -20 facing 0°, and the other at z = 20 facing 180°.
            actorList[i].transform.position = new Vector3(0, 0, i == 0 ? -20 : 20);
            actorList[i].transform.rotation = Quaternion.Euler(0, i == 0 ? 0 : 180, 0);
            actorList[i].MoveType = E_MoveType.Idle;
        }
    }

    public void HideAllActor()
    {
        foreach (Actor actor in actorList)
        {
            actor.gameObject.SetActive(false);
        }
    }

    public void SetActorSkin(GameObject go, bool isDunk)
    {
        // Only when outlines are shown, every renderer's _Outline is set to 1, or to 0 during a
        // dunk.
        if (QualityManager.isShowShadowAndOutline())
        {
            foreach (Renderer rd in go.GetComponentsInChildren<Renderer>())
            {
                rd.material.SetFloat("_Outline", isDunk ? 0 : 1);
            }
        }
    }

    public void SetSkinInDunk(bool isDunk)
    {
        foreach (Actor actor in actorList)
        {
            SetActorSkin(actor.gameObject, isDunk);
        }
    }
}
