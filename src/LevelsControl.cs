/*
 * An empty component type with no members or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using NavMeshExtension;

public class LevelsControl : MonoBehaviour
{
}
