/*
 * Shatters a crate once bullet damage brings its health to zero or below. OnBulletHit subtracts
 * the damage and starts the SplitMesh coroutine. SplitMesh copies every triangle of the object's
 * mesh into its own physics-driven GameObject, throws the pieces outward, hides the original
 * renderer and, after one second, destroys the crate when asked. Collision is switched off first,
 * so the crate stops blocking the fragments and takes no further hits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrateExploder : MonoBehaviour
{
    /// <summary>
    /// Remaining hit points, lowered by each OnBulletHit; for example, 30 with 10-damage bullets
    /// goes 20, 10, 0 and splits on the third hit.
    /// </summary>
    public int crateHealth;

    public void OnBulletHit(int damageAmount)
    {
        crateHealth -= damageAmount;
        if (crateHealth == 0 || crateHealth < 0)
        {
            StartCoroutine(SplitMesh(true));
        }
    }

    public IEnumerator SplitMesh(bool destroy)
    {

        // Objects with neither mesh source end the coroutine here, with nothing hidden, disabled
        // or destroyed.
        if (GetComponent<MeshFilter>() == null && GetComponent<SkinnedMeshRenderer>() == null)
        {
            // No mesh to render
            yield break;
        }

        //Disable collisions
        if (GetComponent<Collider>())
            GetComponent<Collider>().enabled = false;

        Mesh M = new Mesh();

        if (GetComponent<MeshFilter>())
        {
            M = GetComponent<MeshFilter>().mesh;
        }
        else if (GetComponent<SkinnedMeshRenderer>())
        {
            M = GetComponent<SkinnedMeshRenderer>().sharedMesh;
        }

        Material[] materials = new Material[0];

        if (GetComponent<MeshRenderer>())
        {
            materials = GetComponent<MeshRenderer>().materials;
        }
        else if (GetComponent<SkinnedMeshRenderer>())
        {
            materials = GetComponent<SkinnedMeshRenderer>().materials;
        }

        Vector3[] verts = M.vertices;
        Vector3[] normals = M.normals;
        Vector2[] uvs = M.uv;

        // Each submesh takes the material at the same index, so the material array is expected to
        // hold at least subMeshCount entries.
        for (int submesh = 0; submesh < M.subMeshCount; submesh++)
        {
            int[] indices = M.GetTriangles(submesh);

            // Indices come in triples: a cube of 12 triangles has 36 indices, so i runs 0, 3, ...
            // 33 and makes objects named Triangle 0 to Triangle 11, with numbering restarting for
            // each submesh.
            for (int i = 0; i < indices.Length; i += 3)
            {
                Vector3[] newVerts = new Vector3[3];
                Vector3[] newNormals = new Vector3[3];
                Vector2[] newUvs = new Vector2[3];
                for (int n = 0; n < 3; n++)
                {
                    int index = indices[i + n];
                    newVerts[n] = verts[index];
                    newUvs[n] = uvs[index];
                    newNormals[n] = normals[index];
                }

                Mesh mesh = new Mesh();
                mesh.vertices = newVerts;
                mesh.normals = newNormals;
                mesh.uv = newUvs;

                // Listing the triangle in both windings makes it render from either side, since a
                // lone triangle has no closed shape to hide its back.
                mesh.triangles = new int[] { 0, 1, 2, 2, 1, 0 };

                GameObject GO = new GameObject("Triangle " + (i / 3));

                //New Game Object
                GO.transform.position = transform.position;
                GO.transform.rotation = transform.rotation;


                GO.AddComponent<MeshRenderer>().material = materials[submesh];
                GO.AddComponent<MeshFilter>().mesh = mesh;
                GO.AddComponent<BoxCollider>(); //For some reason a mesh collider doesn't give you a hypoteneus

                // A random point up to half a unit from the crate horizontally and up to half a
                // unit above its centre, so each piece is pushed in a slightly different
                // direction.
                Vector3 explosionPos = new Vector3(transform.position.x + Random.Range(-0.5f, 0.5f), transform.position.y + Random.Range(0, 0.5f), transform.position.z + Random.Range(-0.5f, 0.5f));
                // The force is 300 to 500 within radius 5, and the piece is destroyed after 5 to
                // 10 seconds.
                GO.AddComponent<Rigidbody>().AddExplosionForce(Random.Range(300, 500), explosionPos, 5);


                // Cleanup Stage
                Destroy(GO, 5f + Random.Range(0.0f, 5.0f));

            }
        }

        //Disable the mesh
        GetComponent<Renderer>().enabled = false;
        // The one-second wait lets the fragments start flying before the crate is removed; with
        // destroy false, the hidden crate with no collider stays in the scene.
        yield return new WaitForSeconds(1);

        if (destroy)
            Destroy(gameObject);
    }
}
