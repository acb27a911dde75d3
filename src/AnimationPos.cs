using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;

/// <summary>
/// The dunk's path: a jump from the start to the rim, highest at the high point, a short hang
/// on the rim, then the drop to the ground by the end of the clip.
/// </summary>
public class AnimationPos : MonoBehaviour
{
    public static AnimationPos Instance;
    private DunkCsv dunk;
    private float highTime;
    private Vector3 startPos;
    private Vector3 targetPos;

    void Awake()
    {
        Instance = this;
    }

    public void InitDunk(int dunkId)
    {
        dunk = CsvUtils.GetDunk(dunkId);
    }

    public void SetScaleAndDir(int index, float highPointTime, Vector3 start, Vector3 target)
    {
        highTime = highPointTime;
        startPos = start;
        targetPos = target;
    }

    public Vector3 GetDunkPos(int index, float t)
    {
        if (t < highTime)
        {
            float k = t / highTime;
            Vector3 pos = Vector3.Lerp(startPos, targetPos, k);
            pos.y = dunk.jumpHeight * (1 - (1 - k) * (1 - k));
            return pos;
        }
        // The hang lasts half of the time left after the high point; the drop lands a little
        // before the clip ends.
        float landTime = dunk.dunkActFrame / 30f - 0.1f;
        float hangEnd = (highTime + landTime) / 2;
        Vector3 end = targetPos;
        end.y = dunk.jumpHeight;
        if (t > hangEnd)
        {
            float d = Mathf.Min((t - hangEnd) / (landTime - hangEnd), 1);
            end.y *= 1 - d * d;
        }
        return end;
    }

    public void TestAction(int index)
    {
        Debug.Log("TestAction " + index);
    }
}
