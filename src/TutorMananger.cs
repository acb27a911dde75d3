/*
 * A scene singleton that clones five Misc/TutorStep prefabs at Start, keeps them hidden, and on
 * request spreads them evenly on the ground between two points. Instance is set in Awake, but the
 * steps exist only after Start, so ShowStep and HideStep must wait until then.
 */
using UnityEngine;

/// <summary>
/// Footsteps on the ground that show the tutorial's way to the dunk line.
/// </summary>
public class TutorMananger : MonoBehaviour
{
    public static TutorMananger Instance;
    private GameObject[] steps = new GameObject[5];

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GameObject asset = Resources.Load("Misc/TutorStep") as GameObject;
        for (int i = 0; i < steps.Length; i++)
        {
            steps[i] = Instantiate(asset);
            steps[i].SetActive(false);
        }
    }

    public void ShowStep(Vector3 from, Vector3 to)
    {
        from.y = 0;
        to.y = 0;
        for (int i = 0; i < steps.Length; i++)
        {
            // With five steps the fractions are 1/6 to 5/6, so no step sits on either end point.
            steps[i].transform.position = Vector3.Lerp(from, to, (i + 1f) / (steps.Length + 1));
            steps[i].SetActive(true);
        }
    }

    public void HideStep()
    {
        for (int i = 0; i < steps.Length; i++)
        {
            steps[i].SetActive(false);
        }
    }
}
