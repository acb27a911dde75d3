/*
 * An empty MonoBehaviour offered in the NGUI Interaction component menu.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Widget Container")]
public class UIWidgetContainer : MonoBehaviour
{
}
