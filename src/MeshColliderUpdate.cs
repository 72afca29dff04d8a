using UnityEngine;

/// <summary>
/// Bakes the current skinned pose into the collider's mesh, so hits match the animated
/// body.
/// </summary>
public class MeshColliderUpdate : MonoBehaviour
{
    private SkinnedMeshRenderer meshRenderer;
    private MeshCollider collider;
    private Mesh mesh;

    private void FixedUpdate()
    {
    }

    private void Awake()
    {
        meshRenderer = gameObject.GetComponent<SkinnedMeshRenderer>();
        collider = gameObject.GetComponent<MeshCollider>();
    }

    public void UpdateCollider()
    {
        if (mesh == null)
        {
            mesh = new Mesh();
        }
        meshRenderer.BakeMesh(mesh);
        // Setting the mesh to null first makes the collider rebuild even if the same mesh is
        // assigned.
        collider.sharedMesh = null;
        collider.sharedMesh = mesh;
    }
} 
