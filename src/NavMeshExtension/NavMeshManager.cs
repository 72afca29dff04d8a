/*
 * Stores a mesh material and a renderer toggle flag that is hidden in the Inspector.
 */
using UnityEngine;

namespace NavMeshExtension
{
    public class NavMeshManager : MonoBehaviour
    {

        public Material meshMaterial;
        [HideInInspector]
        public bool rendererToggle = true;
    }
}
