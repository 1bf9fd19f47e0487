/*
 * Runs the rendered image through a material as a full-screen pass, also in edit mode; with no
 * material assigned it disables itself in Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PostProcessExample : MonoBehaviour {


    public Material PostProcessMat;

	// Use this for initialization
	void Awake () {

        if (PostProcessMat == null)
        {
            enabled = false;
            return;
        }

        PostProcessMat.mainTexture = PostProcessMat.mainTexture;

    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, PostProcessMat);
    }
}
