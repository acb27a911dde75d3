/*
 * Loads one fire effect under this object at Awake and hides it; HideFire hides it again.
 */
using UnityEngine;

public class FxManager : MonoBehaviour
{
    private GameObject fire;

    void Awake()
    {
        fire = Instantiate(Resources.Load("Fx/Fire")) as GameObject;
        fire.transform.parent = transform;
        fire.SetActive(false);
    }

    public void HideFire()
    {
        fire.SetActive(false);
    }
}
