/*
 * Gives an actor its hand bone and three hidden children loaded from Resources: a run effect, a
 * line effect and a shadow. It then turns them on or off. The effects appear only when
 * QualityManager allows effects. The blob shadow is shown only when QualityManager does not show
 * shadows and outlines.
 */
using UnityEngine;

/// <summary>
/// One player on the court. Its fx and blob shadow are children made once and switched on and off.
/// </summary>
public class Actor : MonoBehaviour
{
    public E_TeamType teamType;
    public E_ActorType actorType;
    public E_MoveType MoveType = E_MoveType.Idle;
    public int dunkId;
    public int basketId;
    public Transform basketballBone;
    public RoleAttri roleAttri = new RoleAttri();
    public BumpController bumpController;
    private GameObject runFx;
    private GameObject lineFx;
    private GameObject shadowObj;

    void Awake()
    {
        // The hand is found by its bone name even under inactive children; the ball attaches to
        // it.
        basketballBone = HelpUtil.FindHideChildGameObject(transform, "Bip001 R Hand");
        runFx = AddChild("Fx/RunFx");
        lineFx = AddChild("Fx/LineFx");
        shadowObj = AddChild("Misc/RoleShadow");
        ShowShadow();
    }

    GameObject AddChild(string path)
    {
        // Each child is instantiated from Resources, placed at the actor's origin and left
        // inactive until a Set or Show call turns it on.
        GameObject go = Instantiate(Resources.Load(path)) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.SetActive(false);
        return go;
    }

    public void SetRunFx()
    {
        runFx.SetActive(QualityManager.isShowFx());
    }

    public void SetLineFx()
    {
        lineFx.SetActive(QualityManager.isShowFx());
    }

    public void HideLineFx()
    {
        lineFx.SetActive(false);
    }

    public void HideAllFx()
    {
        runFx.SetActive(false);
        lineFx.SetActive(false);
    }

    public void ShowShadow()
    {
        shadowObj.SetActive(!QualityManager.isShowShadowAndOutline());
    }

    public void HideShadow()
    {
        shadowObj.SetActive(false);
    }
}
