using UnityEngine;

/// <summary>
/// The arenas, one a scene id; each has a basket at either end that plays the dunk's animation.
/// </summary>
public class BgManager : MonoBehaviour
{
    public static BgManager Instance;
    public GameObject[] scenes;

    void Awake()
    {
        Instance = this;
    }

    public void Show(int sceneId)
    {
        for (int i = 0; i < scenes.Length; i++)
        {
            scenes[i].SetActive(i == sceneId);
        }
    }

    public void PlayAnim(int basketActId, int sceneId, bool isPlayer)
    {
        Transform basket = scenes[sceneId].transform.Find(isPlayer ? "BasketPlayer" : "BasketEnemy");
        basket.GetComponentInChildren<Animator>().Play("Basket" + basketActId.ToString("00"));
    }
}
