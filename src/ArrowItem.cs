/*
 * Draws on-screen guides for the ball in an NGUI layer. During normal play an edge arrow points
 * toward the ball when it is off screen, and tutorial markers show the next action. Start builds a
 * virtual UI space that keeps one side at 720 or 1280 and stretches the other to the screen's
 * aspect. Each frame UpdateArrow and UpdateTutor call ConvertObjToViewPos, which maps a world
 * point into that space, clamps it near the edges and sets the shared isInScreen and screenIndex
 * fields that callers read immediately afterward. Off-screen targets get the edge-bound marker
 * turned toward that edge, and on-screen targets get the tutor marker placed at the point.
 */
using UnityEngine;
using _Scripts.CsvDataUtil;

public class ArrowItem : MonoBehaviour
{
    public GameObject ballArrow;
    public GameObject tutorArrow;
    public GameObject tutorBoundArrow;
    public UITexture tutorTex0;
    public UITexture tutorTex1;
    public UILabel bundLabel0;
    public UILabel bundLabel1;
    public Texture2D dunkBg;
    public Texture2D pickBg;
    public Texture2D strikeBg;
    public Texture2D protectBg;
    public Texture2D pickUpTex;
    public Texture2D strikeTex;
    public Texture2D protectTex;
    public float uiHeight;
    public float uiWidth;
    private UISprite sprite;

    void Start()
    {
        // The aspect is measured against 9:16. For a 1080x1920 screen it is 1. For 1080x2400 it is
        // 0.8, which takes the taller branch: uiHeight = 1280 / 0.8 = 1600 and uiWidth = 720.
        float aspectRate = Screen.width / (0.5625f * Screen.height);
        float inversAspectRate = 1 / aspectRate;
        if ((float)Screen.height / Screen.width > 1.777777777f)
        {
            uiHeight = inversAspectRate * 1280;
            uiWidth = 720;
        }
        else
        {
            uiHeight = 1280;
            uiWidth = 720 * aspectRate;
        }
        // The arrows' parent is shifted by half the UI size, so the 0..uiWidth and 0..uiHeight
        // positions from ConvertObjToViewPos are measured from the bottom-left corner.
        ballArrow.transform.parent.localPosition = new Vector3(-uiWidth / 2, -uiHeight / 2, 0);
        sprite = ballArrow.GetComponent<UISprite>();
    }

    void Update()
    {
        UpdateArrow();
        UpdateTutor();
    }

    private void HideTutor()
    {
        if (tutorArrow.activeSelf)
        {
            tutorArrow.SetActive(false);
        }
    }

    /// <summary>
    /// Position is set only when the marker is first shown, and callers then ease it toward the
    /// target. Index 0 shows pick up, 1 shows strike, and any other value shows protect.
    /// </summary>
    public void ShowTutor(Vector3 pos, int index)
    {
        if (!tutorArrow.activeSelf)
        {
            tutorArrow.transform.localPosition = pos;
            tutorArrow.SetActive(true);
        }
        switch (index)
        {
            case 0:
                tutorTex0.mainTexture = pickUpTex;
                break;
            case 1:
                tutorTex0.mainTexture = strikeTex;
                break;
            default:
                tutorTex0.mainTexture = protectTex;
                break;
        }
    }

    private void HideBunder()
    {
        if (tutorBoundArrow.activeSelf)
        {
            tutorBoundArrow.SetActive(false);
        }
    }

    /// <summary>
    /// Index 0 selects the pick background, 1 dunk, 2 strike, and any other value protect.
    /// </summary>
    public void ShowBunder(Vector3 pos, int index)
    {
        if (!tutorBoundArrow.activeSelf)
        {
            tutorBoundArrow.transform.localPosition = pos;
            tutorBoundArrow.SetActive(true);
        }
        switch (index)
        {
            case 0:
                tutorTex1.mainTexture = pickBg;
                break;
            case 1:
                tutorTex1.mainTexture = dunkBg;
                break;
            case 2:
                tutorTex1.mainTexture = strikeBg;
                break;
            default:
                tutorTex1.mainTexture = protectBg;
                break;

        }
    }

    /// <summary>
    /// Moves the edge marker a fraction 10·deltaTime of the remaining distance each frame. The text
    /// goes on one of two labels by edge, and the marker rotates by screenIndex: 0 gives -180°, 1
    /// gives 0°, 2 or 5 give -90°, and 3 gives 90°.
    /// </summary>
    void SetArrowBounder(Vector3 pos, string str)
    {
        tutorBoundArrow.transform.localPosition = Vector3.Lerp(tutorBoundArrow.transform.localPosition, pos, Time.deltaTime * 10);
        bundLabel0.gameObject.SetActive(false);
        bundLabel1.gameObject.SetActive(false);
        // Only the left edge (index 0) uses the second label. Every other edge uses the first.
        if (screenIndex == 0)
        {
            bundLabel1.gameObject.SetActive(true);
            bundLabel1.text = str;
        }
        else
        {
            bundLabel0.gameObject.SetActive(true);
            bundLabel0.text = str;
        }


        if (screenIndex == 0)
        {
            tutorBoundArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -180));
        }
        else if (screenIndex == 1)
        {
            tutorBoundArrow.transform.localRotation = Quaternion.identity;
        }
        else if (screenIndex == 2 || screenIndex == 5)
        {
            tutorBoundArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
        }
        else
        {
            tutorBoundArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }
    }

    /// <summary>
    /// A scratch position shared by the tutor and arrow methods and overwritten by each conversion.
    /// </summary>
    Vector3 pos;
    void TutorBallInAir()
    {
        // The conversion must run before isInScreen is read below, because it sets that flag.
        pos = ConvertObjToViewPos(Ball.Instance.transform.position);
        TutorMananger.Instance.HideStep();

        if (Ball.Instance != null)
        {
            Ball.Instance.StartBlink();
        }

        if (isInScreen)
        {
            ShowTutor(pos, 0);
            HideBunder();
            tutorArrow.transform.localPosition = Vector3.Lerp(tutorArrow.transform.localPosition, pos, Time.deltaTime * 10);
        }
        else
        {
            ShowBunder(pos, 0);
            HideTutor();
            SetArrowBounder(pos, "Pick Up");
        }
    }

    /// <summary>
    /// The dunk hint points 40 units back along z from the player's basket, and a step guide runs
    /// from the first actor to that point. When the point is on screen, both markers are hidden and
    /// only the step guide remains.
    /// </summary>
    void TutorDunk()
    {
        if (Ball.Instance != null)
        {
            Ball.Instance.StopBlink();
        }
        Vector3 oriPos = HelpUtil.defPlayerPos;
        oriPos.z -= 40;
        TutorMananger.Instance.ShowStep(GameManager.Instance.actorList[0].transform.position, oriPos);
        pos = ConvertObjToViewPos(oriPos);
        if (isInScreen)
        {
            HideBunder();

            HideTutor();
        }
        else
        {
            HideTutor();
            ShowBunder(pos, 1);
            SetArrowBounder(pos, "Dunk");
        }
    }

    void TutorStrike()
    {
        TutorMananger.Instance.HideStep();
        pos = ConvertObjToViewPos(Ball.Instance.transform.position);
        if (Ball.Instance != null)
        {
            Ball.Instance.StopBlink();
        }

        if (isInScreen)
        {
            ShowTutor(pos, 1);
            HideBunder();
            tutorArrow.transform.localPosition = Vector3.Lerp(tutorArrow.transform.localPosition, pos, Time.deltaTime * 10);
        }
        else
        {
            ShowBunder(pos, 2);
            HideTutor();
            SetArrowBounder(pos, "Strike");
        }
    }

    void TutorProtect()
    {
        pos = ConvertObjToViewPos(Ball.Instance.transform.position);
        if (isInScreen)
        {
            ShowTutor(pos, 2);
            HideBunder();
            tutorArrow.transform.localPosition = Vector3.Lerp(tutorArrow.transform.localPosition, pos, Time.deltaTime * 10);
        }
        else
        {
            ShowBunder(pos, 3);
            HideTutor();
            SetArrowBounder(pos, "Protect");
        }
    }

    void HideTutorAll()
    {
        TutorMananger.Instance.HideStep();
        HideBunder();
        HideTutor();
    }

    /// <summary>
    /// Every guide is hidden while there is no ball or a dunk is running. Tutorial step 0 shows
    /// only pick up and dunk, and later steps add strike while the other team holds the ball.
    /// Outside the tutorial, the protect hint appears only while stored Exp is 0 and the local
    /// player holds the ball.
    /// </summary>
    void UpdateTutor()
    {
        if (Ball.Instance == null || Ball.Instance.isDunk == true)
        {
            HideTutorAll();
            return;
        }

        if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
        {
            if (GameManager.Instance.modeManager.tutorNum == 0)
            {
                if (Ball.Instance.Catcher == null)
                {
                    TutorBallInAir();
                }
                else
                {
                    TutorDunk();
                }
            }
            else
            {
                if (Ball.Instance.Catcher == null)
                {
                    TutorBallInAir();
                }
                else if (Ball.Instance.Catcher.teamType == E_TeamType.Player)
                {
                    TutorDunk();
                }
                else
                {
                    TutorStrike();
                }
            }

        }
        else
        {
            if (LocalDataManager.GetLocalData(LocalDataType.Exp, 0) == 0)
            {
                if (Ball.Instance != null && Ball.Instance.Catcher != null && Ball.Instance.Catcher.teamType == E_TeamType.Player && Ball.Instance.Catcher.actorType == E_ActorType.MyPlayer)
                {
                    TutorProtect();
                }
                else
                {
                    HideTutorAll();
                }
            }
            else
            {
                HideTutorAll();
            }

        }
    }

    /// <summary>
    /// The ball arrow appears only in the GAME state outside the tutorial, and only while the ball
    /// is off screen.
    /// </summary>
    void UpdateArrow()
    {
        if (Ball.Instance == null || Ball.Instance.isDunk == true || GameManager.Instance.State != GameManager.E_State.GAME || GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
        {
            HideArrow();
            return;
        }
        pos = ConvertObjToViewPos(Ball.Instance.transform.position);
        if (isInScreen)
        {
            HideArrow();
        }
        else
        {
            ShowArrow(pos);
            ballArrow.transform.localPosition = Vector3.Lerp(ballArrow.transform.localPosition, pos, Time.deltaTime * 10);
            // The sprite changes with the holder: one for a loose ball, one for the player team
            // and one for any other team.
            if (Ball.Instance.Catcher == null)
            {
                sprite.spriteName = "zhandou qiu";
            }
            else if (Ball.Instance.Catcher.teamType == E_TeamType.Player)
            {
                sprite.spriteName = "lvqiu";
            }
            else
            {
                sprite.spriteName = "hongqiu";
            }
        }

    }

    private void HideArrow()
    {
        if (ballArrow.activeSelf)
        {
            ballArrow.SetActive(false);
        }
        arrowTime = 0;
    }

    private float arrowTime;
    private void ShowArrow(Vector3 pos)
    {
        if (!ballArrow.activeSelf)
        {
            ballArrow.transform.localPosition = pos;
            ballArrow.SetActive(true);
        }
    }

    float xPos;
    float yPos;
    bool isInScreen;
    int screenIndex;
    private float inScreenTime;
    /// <summary>
    /// Maps a world point to UI coordinates. x is kept 52 units inside either side edge. y is left
    /// as is on screen and pinned 52 inside when the point passes the bottom or top. With a uiWidth
    /// of 720 and a viewport x of 0.05, 36 &lt; 52 gives xPos 52, screenIndex 0 and off-screen. A y
    /// check that fails afterward overwrites screenIndex.
    /// </summary>
    public Vector3 ConvertObjToViewPos(Vector3 obj)
    {
        isInScreen = true;
        Vector3 normalizedPos = GameCamera.Instance.MainCamera.WorldToViewportPoint(obj);
        int boundX = 52;
        int boundY = 52;
        // A positive z means the point is in front of the camera.
        if (normalizedPos.z > 0)
        {
            if ((normalizedPos.x) * uiWidth < boundX)
            {
                xPos = boundX;
                screenIndex = 0;
                isInScreen = false;
            }
            else if (uiWidth - (normalizedPos.x) * uiWidth < boundX)
            {
                xPos = uiWidth - boundX;
                screenIndex = 1;
                isInScreen = false;
            }
            else
            {
                xPos = (normalizedPos.x) * uiWidth;
            }

            if ((normalizedPos.y) * uiHeight < 0)
            {
                yPos = boundY;
                screenIndex = 2;
                isInScreen = false;
            }
            else if (uiHeight * (1 - (normalizedPos.y)) < 0)
            {
                yPos = uiHeight - boundY;
                screenIndex = 3;
                isInScreen = false;
            }
            else
            {
                yPos = (normalizedPos.y) * uiHeight;
            }
            // When y has been placed at 0 or below, x is pushed to whichever side margin is
            // nearer.
            if (yPos <= 0)
            {
                if (xPos < uiWidth / 2)
                {
                    xPos = boundX;
                }
                else
                {
                    xPos = uiWidth - boundX;
                }
            }
            return new Vector3(xPos, yPos, 0);
        }
        else
        {
            // Behind the camera the viewport x is mirrored, so it is negated. A positive x goes to
            // the left margin, x below -1 goes to the right margin, values in between map to
            // -x·uiWidth, and y is pinned at the bottom margin.
            screenIndex = 5;
            isInScreen = false;
            if (-(normalizedPos.x) * uiWidth < 0)
            {
                xPos = boundX;
            }
            else if (uiWidth + (normalizedPos.x) * uiWidth < 0)
            {
                xPos = uiWidth - boundX;
            }
            else
            {
                xPos = -(normalizedPos.x) * uiWidth;
            }
            yPos = boundY;
            return new Vector3(xPos, yPos, 0);
        }
    }
}
