using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Skinned mesh combiner : 
/// Combines all the meshes attached as children of this gameobject, and combines into
/// one & deletes the children. Note that all the meshes need to have skinned material,
/// this can be used to combine the skinned meshes of the ragdoll parts (head, torso, arms, etc.) 
/// </summary>
public class SkinnedMeshCombiner : MonoBehaviour {

    void Start(){
        //Get all the skinned mesh renderer attached as child
		SkinnedMeshRenderer[] meshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        List<Transform> combineBones  = new List<Transform>();
        List<BoneWeight> combineWeights = new List<BoneWeight>();
        List<CombineInstance> combineInstances = new List<CombineInstance>();
        List<Texture2D> textures = new List<Texture2D>();
		//Get total subMesh count
        int totalSubMeshs = 0;
        foreach(SkinnedMeshRenderer meshRenderer in meshRenderers){
            totalSubMeshs += meshRenderer.sharedMesh.subMeshCount;
        }    
        
		//Get list of vertices
		int[] vertices_length_per_object = new int[totalSubMeshs];
        int boneOffset = 0;
        for (int i = 0; i < meshRenderers.Length; i++) {
            SkinnedMeshRenderer meshRenderer = meshRenderers[i];
            BoneWeight[] boneWeights = meshRenderer.sharedMesh.boneWeights;
            foreach (BoneWeight meshRendererWeight in boneWeights) {
                BoneWeight weight = meshRendererWeight;
                // Bone indices are shifted by the bone count of earlier renderers, so they match
                // the merged bone list.
                weight.boneIndex0 += boneOffset;
                weight.boneIndex1 += boneOffset;
                weight.boneIndex2 += boneOffset;
                weight.boneIndex3 += boneOffset;
                combineWeights.Add(weight);
            }
            // The offset must move forward by this renderer's bone count, the same bones appended
            // just below.
            boneOffset += meshRenderer.bones.Length;
            
			Transform[] bones = meshRenderer.bones;
            foreach (Transform bone in bones) {
                combineBones.Add(bone);
            }
			//get the textures
            // A part without a texture gets a blank one, so there is still one rectangle per mesh.
            if(meshRenderer.material.mainTexture != null)
               textures.Add(meshRenderer.renderer.material.mainTexture as Texture2D);
            else
               textures.Add(new Texture2D(1, 1));
            CombineInstance combineInstance = new CombineInstance();
            combineInstance.mesh = meshRenderer.sharedMesh;
			// Vertex counts are stored per renderer but indexed as submeshes, so this assumes each
			// mesh has a single submesh.
			vertices_length_per_object[i] = combineInstance.mesh.vertexCount;// to make UV of each object to match new texture
            // Vertices are moved into this object's local space, the space of the bind poses below.
            combineInstance.transform = transform.worldToLocalMatrix * meshRenderer.transform.localToWorldMatrix;
            combineInstances.Add(combineInstance);
            // The child is destroyed after its data is copied; Destroy takes effect at the end of
            // the frame, so its mesh stays usable here.
            Destroy(meshRenderer.gameObject);
        }
        
        List<Matrix4x4> bindPoses = new List<Matrix4x4>();
        
        for (int i = 0; i < combineBones.Count; i++) {
            // Each bind pose is the bone's world-to-local matrix times this object's
            // local-to-world matrix, in the same order as the merged bones.
            bindPoses.Add(combineBones[i].worldToLocalMatrix * transform.localToWorldMatrix);
        }
        
        //Create new renderer and combine the meshes
        SkinnedMeshRenderer newSkinnedMeshRenderer = gameObject.AddComponent<SkinnedMeshRenderer>();
        newSkinnedMeshRenderer.sharedMesh = new Mesh();
        // Merging into one submesh and using the stored matrices puts all parts into one vertex
        // list, in renderer order.
        newSkinnedMeshRenderer.sharedMesh.CombineMeshes(combineInstances.ToArray(), true, true);
        
        //combine texturemap for the skinned mesh
        Texture2D packedTexture = new Texture2D(128, 128);
        // PackTextures returns one rectangle per texture, in normalized UV space.
        Rect[] rectangles = packedTexture.PackTextures(textures.ToArray(), 0);

        Vector2[] originalUVs = newSkinnedMeshRenderer.sharedMesh.uv;
        
        //Scaling UV of each object to match new texture
        Vector2[] scaledUV = new Vector2[originalUVs.Length];
        int currVerticesLength = 0, currVerticesOffset = 0;
        for (int j = 0; j < scaledUV.Length; j++)
        {
            // Once j reaches the end of the current mesh's vertex range, this and later vertices
            // use the next rectangle.
            if (j >= vertices_length_per_object[currVerticesOffset] + currVerticesLength)
            {
                currVerticesLength += vertices_length_per_object[currVerticesOffset];
                currVerticesOffset++;
            }
            // Each UV is remapped into its source texture's rectangle; a UV of 0.5 in a rectangle
            // from 0.5 to 1 becomes 0.75.
            scaledUV[j].x = Mathf.Lerp(rectangles[currVerticesOffset].xMin, rectangles[currVerticesOffset].xMax, originalUVs[j].x);
            scaledUV[j].y = Mathf.Lerp(rectangles[currVerticesOffset].yMin, rectangles[currVerticesOffset].yMax, originalUVs[j].y);
        }

		//Create new material for the texturemap
		Material combinedMaterial = new Material(Shader.Find("Marmoset/Transparent/Cutout/Diffuse IBL"));
		combinedMaterial.mainTexture = packedTexture;

		//Add all the bone information to the new skinned mesh renderer
        newSkinnedMeshRenderer.sharedMesh.uv = scaledUV;
        newSkinnedMeshRenderer.sharedMaterial = combinedMaterial;
        // Bones, weights and bind poses must all use the same merged bone order.
        newSkinnedMeshRenderer.bones = combineBones.ToArray();
        newSkinnedMeshRenderer.sharedMesh.boneWeights = combineWeights.ToArray();
        newSkinnedMeshRenderer.sharedMesh.bindposes = bindPoses.ToArray();
        newSkinnedMeshRenderer.sharedMesh.RecalculateBounds();
        // Updating when offscreen keeps ragdoll parts visible after they move beyond the bounds
        // set above.
        newSkinnedMeshRenderer.updateWhenOffscreen = true;      
    }
}
