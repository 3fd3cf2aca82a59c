/*
 * Drives the whale's talk animation and an optional button animator from one isTalking flag, which
 * SwitchTalk toggles. Once Manager reports a win, it plays the laugh animation and shifts the main
 * texture offset on every whale renderer.
 */
using UnityEngine;

public class Whale : MonoBehaviour
{
    private bool isTalking = true;

    public Canvas activeCanvas;
    public Animator buttonAnimator;
    public Animator whaleAnimator;

    private Manager _manager;

    public SkinnedMeshRenderer[] whaleRenderers;

    // Start is called before the first frame update
    void Start()
    {
        if (activeCanvas)
        {
            activeCanvas.worldCamera = Camera.main;
        }
        _manager = Manager.GetManager();
        // Without a button animator the whale starts silent.
        if (buttonAnimator)
        {
            isTalking = true;
        }
        else
        {
            isTalking = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (buttonAnimator)
        {
            buttonAnimator.SetBool("IsTalking", isTalking);
        }
        whaleAnimator.SetBool("Talk", isTalking);
        if (_manager.win)
        {
            whaleAnimator.SetBool("Laugh", true);
            foreach (var renderer in whaleRenderers)
            {
                // Runs every frame after the win, setting _MainTex_ST to scale 1,1 and offset
                // 0.5,0.
                MaterialPropertyBlock block = new MaterialPropertyBlock();
                renderer.GetPropertyBlock(block);
                block.SetVector("_MainTex_ST", new Vector4(1, 1, 0.5f, 0));
                renderer.SetPropertyBlock(block);
            }
        }
    }

    public void SwitchTalk()
    {
        isTalking = !isTalking;
    }
}
