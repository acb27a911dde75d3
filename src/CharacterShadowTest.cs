/*
 * Show turns this component on, and nothing here turns it off.
 */
using UnityEngine;

public class CharacterShadowTest : MonoBehaviour
{
    public void Show()
    {
        enabled = true;
    }
}
