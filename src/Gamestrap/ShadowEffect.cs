/*
 * Exposes Unity's UI Shadow effect, unchanged, under a Gamestrap menu entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gamestrap
{
    [AddComponentMenu("UI/Gamestrap UI/Shadow")]
    public class ShadowEffect : Shadow
    {
    }
}
