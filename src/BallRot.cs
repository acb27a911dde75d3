/*
 * Spins a display ball slowly about a random axis that changes every 3 seconds, and pauses while
 * the shell UI reports the ball pressed. An inactive shadow is switched on first, skipping
 * rotation on that frame.
 */
using UnityEngine;

public class BallRot : MonoBehaviour {
    [System.NonSerialized]
    public GameObject shadow;
    Vector3 dir = Vector3.zero;
    float speed = 50;
    /// <summary>
    /// Starting above 3 makes the first spinning frame pick a direction right away.
    /// </summary>
    float fTime = 6;

	void Update () {
        if (!shadow.activeSelf)
        {
            shadow.SetActive(true);
            return;
        }
        if (_Scripts.UI._UIBase.ShellManager.Instance.isBallPress == false)
        {
            fTime += Time.deltaTime;
            if (fTime > 3)
            {
                fTime = 0;

                dir.x = Random.Range(-1, 1f);

                dir.y = Random.Range(-1, 1f);
                dir.z = Random.Range(-1, 1f);
                dir = dir.normalized;
            }
            transform.Rotate(dir * Time.deltaTime * speed);
        }
	}
}
