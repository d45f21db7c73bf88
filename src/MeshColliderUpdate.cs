using UnityEngine;

/// <summary>
/// Bakes the current pose of this object's SkinnedMeshRenderer into its MeshCollider, so a ray can
/// test the body's shape.
/// </summary>
public class MeshColliderUpdate : MonoBehaviour
{
    public void UpdateCollider()
    {
        Mesh mesh = new Mesh();
        GetComponent<SkinnedMeshRenderer>().BakeMesh(mesh);
        MeshCollider meshCollider = GetComponent<MeshCollider>();
        meshCollider.sharedMesh = null;
        meshCollider.sharedMesh = mesh;
    }
}
